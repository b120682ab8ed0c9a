/*
 * Edits one profile's precision-aim setting: the button that triggers it and the DPI it uses.
 * LoadFromSettings copies the DPI from SettingReference into the w_precisionAim editor in mode 0x1
 * and the button from FeatureMapReference; SaveToSettings copies the DPI back. A button change is
 * written straight into the feature mapping, and a ReloadMappingData event from that mapping
 * rereads the button. SetFeaturePackets turns the stored DPI into one 6-byte packet.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using RATProS.Controller;
using Pr0fileEditorForms;
using Zalvazo.Devices;
using Zalvazo.Devices.Sensors;
using Zalvazo.RATPro;

namespace RATProS.Components {
	public partial class PrecisionAim : UserControl, IProfileSetting {
		public PrecisionAim() {
			InitializeComponent();
		}

		#region Public Properties

		public ButtonId ButtonId {
			get { return w_buttonSelection.ButtonId; }
			set { w_buttonSelection.ButtonId = value; }
		}

		[System.ComponentModel.Category("PrecsionAim")]
		public uint DpiMaximum {
			get { return w_precisionAim.DpiMaximum; }
			set { w_precisionAim.DpiMaximum = value; }
		}

		[System.ComponentModel.Category("PrecsionAim")]
		public uint DpiMinimum {
			get { return w_precisionAim.DpiMinimum; }
			set { w_precisionAim.DpiMinimum = value; }
		}

		[System.ComponentModel.Category("PrecsionAim")]
		public uint DpiStep {
			get { return w_precisionAim.DpiStep; }
			set { w_precisionAim.DpiStep = value; }
		}

		public int SensorDpiStep { get; set; }
		#endregion

		#region IProfileSetting Implementation

		public ButtonId DefaultButtonId { get; set; }

		public DpiValue Default { get; set; }

		public Zalvazo.Devices.Sensors.PrecisionAim SettingReference { get; set; }

		/// <summary>
		/// The old mapping is unsubscribed before the new one is subscribed, so a replaced mapping
		/// no longer reloads this control, and setting the same mapping twice leaves a single
		/// handler.
		/// </summary>
		public FeatureMapping FeatureMapReference {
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
			w_description.Text = Localize.PrecisionAimDpi_Description;
			w_reset.Content = Localize.ResetToDefaults.ToUpper();
			w_buttonSelection.ApplyLocalizationStrings();

		}

		public void Reset() {
			ButtonId = DefaultButtonId;
			// This changes only the editor and the button; SettingReference keeps its old value
			// until SaveToSettings runs.
			w_precisionAim.SetDpiValue(Default, 1);
		}

		public XmlNode Serialize(XmlDocument xmlDoc, XmlNode parent) {
			return SettingReference.Serialize(xmlDoc, parent);
		}

		public bool Deserialize(XmlNode parent) {
			// Looks up the child element named by XmlTag(); if it is missing, the XmlNode indexer
			// yields null and that null is passed on.
			return SettingReference.Deserialize(parent[SettingReference.XmlTag()]);
		}

		public List<byte[]> SetFeaturePackets() {
			List<byte[]> featureAssignments = new List<byte[]>();

			byte[] packet = new byte[6];
			packet[0] = 15;

			// A zero step means none was supplied, so the editor's DpiStep is used and kept for
			// later calls.
			if (SensorDpiStep == 0) {
				SensorDpiStep = (int)DpiStep;
			}

			// The value is written into the packet from offset 1, after the leading byte 15.
			SettingReference.Value.Serialize(ref packet, 1, SensorDpiStep);

			featureAssignments.Add(packet);

			return featureAssignments;

		}

		public void LoadFromSettings() {
			// Mode 0x1 is the same mode SaveToSettings reads back with GetDpiValue.
			w_precisionAim.DpiModes = 0x1;
			w_precisionAim.SetDpiValue(SettingReference.Value, 0x1);
			LoadFeatureMapFromSettings();
		}

		public void SaveToSettings() {
			// set/save DPI values
			SettingReference.Value = w_precisionAim.GetDpiValue(0x1);
		}
		#endregion

		#region Component Event Handlers

		void Event_ButtonSelect_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			if (w_buttonSelection.Image != null) {
				w_buttonSelection.SetImage(w_selectedButtonImage);
			}

			// If the unselected option is passed on, set the controls (DPI and reset) to disabled state
			if (w_buttonSelection.ButtonId == ButtonId.UnSelected) {
				w_precisionAim.IsEnabled = false;
				w_reset.IsEnabled = false;
			}
			else {
				w_precisionAim.IsEnabled = true;
				w_reset.IsEnabled = true;
			}

			// This also runs for UnSelected, so that choice is stored in the mapping as well.
			FeatureMapReference.SetFeatureAssignment((byte)w_buttonSelection.ButtonId, FeatureMapping.Id.PrecisionAim);
		}

		#endregion

		#region Private Methods and Event Handlers

		void LoadFeatureMapFromSettings() {
			byte buttonId;
			FeatureMapReference.GetFeatureAssignment(FeatureMapping.Id.PrecisionAim,
				out buttonId);
			// The stored byte is cast to ButtonId without a range check.
			w_buttonSelection.ButtonId = (ButtonId)buttonId;
		}

		void Event_ReloadMappingData(object sender, System.EventArgs e) {
			LoadFeatureMapFromSettings();
		}

		void Event_Reset_Click(object sender, RoutedEventArgs e) {
			Reset();
		}
		#endregion

		FeatureMapping m_featureMapping;
	}
}
