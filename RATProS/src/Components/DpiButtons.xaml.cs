using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Pr0fileEditorForms;
using RATProS.Controller;
using Zalvazo.Devices.Sensors;

namespace RATProS.Components {
	/// <summary>
	/// The DPI switch tab: which buttons cycle the DPI modes and step them up and down. A button
	/// chosen in one box is cleared from the others.
	/// </summary>
	public partial class DpiButtons : UserControl, IProfileSetting {
		public DpiButtons() {
			InitializeComponent();
			m_buttons = new List<ButtonComboBox> { w_dpiCycle, w_dpiUp, w_dpiDown };
		}

		#region IProfileSetting Implementation

		public ButtonId DpiCycleDefault { get; set; }

		public ButtonId DpiUpDefault { get; set; }

		public ButtonId DpiDownDefault { get; set; }

		/// <summary>
		/// Unhooks the previous mapping before replacing it, as PrecisionAim's FeatureMapReference
		/// does.
		/// </summary>
		public FeatureMapping SettingReference {
			get { return m_featureMapping; }
			set {
				if (m_featureMapping != null) {
					m_featureMapping.ReloadMappingData -= Event_ReloadMappingData;
				}

				m_featureMapping = value;

				if (m_featureMapping != null) {
					m_featureMapping.ReloadMappingData += Event_ReloadMappingData;
				}
			}
		}

		public void ApplyLocalizationStrings() {
			w_description.Text = Localize.DpiSwitch_Description;
			w_dpiCycleLabel.Text = Localize.DpiCycle;
			w_dpiUpLabel.Text = Localize.DpiUp;
			w_dpiDownLabel.Text = Localize.DpiDown;
			foreach (ButtonComboBox button in m_buttons) {
				button.ApplyLocalizationStrings();
			}
		}

		public void LoadFromSettings() {
			w_dpiCycle.ButtonId = GetAssignment(FeatureMapping.Id.DPICycle);
			w_dpiUp.ButtonId = GetAssignment(FeatureMapping.Id.DPIUp);
			w_dpiDown.ButtonId = GetAssignment(FeatureMapping.Id.DPIDown);
		}

		/// <summary>
		/// Writes the three assignments into the mapping; an UnSelected box only clears its feature.
		/// </summary>
		public void SaveToSettings() {
			SettingReference.SetFeatureAssignment((byte)w_dpiCycle.ButtonId, FeatureMapping.Id.DPICycle);
			SettingReference.SetFeatureAssignment((byte)w_dpiUp.ButtonId, FeatureMapping.Id.DPIUp);
			SettingReference.SetFeatureAssignment((byte)w_dpiDown.ButtonId, FeatureMapping.Id.DPIDown);
		}

		public void Reset() {
			w_dpiCycle.ButtonId = DpiCycleDefault;
			w_dpiUp.ButtonId = DpiUpDefault;
			w_dpiDown.ButtonId = DpiDownDefault;
		}

		#endregion

		#region Private Methods and Event Handlers

		ButtonId GetAssignment(FeatureMapping.Id featureId) {
			byte buttonId;
			SettingReference.GetFeatureAssignment(featureId, out buttonId);
			return (ButtonId)buttonId;
		}

		void Event_Button_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			ProfileSettings.UnassignDuplicateFeatureAssignments(m_buttons, sender as ButtonComboBox);
		}

		void Event_ReloadMappingData(object sender, EventArgs e) {
			LoadFromSettings();
		}

		#endregion

		readonly List<ButtonComboBox> m_buttons;
		FeatureMapping m_featureMapping;
	}
}
