/*
 * The abstract base for a sensor profile's settings. It stores button-to-feature assignments in a
 * FeatureMapping keyed by button id byte. Every ButtonId other than UnSelected is given an entry
 * at construction and again after Deserialize. Assignment keeps each feature on at most one
 * button, and ToFeatureBlock turns the map's firmware data into report buffers with a fixed
 * three-byte prefix.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Zalvazo.Devices;
using Zalvazo.Devices.Sensors;
using Zalvazo.RATPro;

namespace RATProS
{
    public abstract class SensorProfileSettings
    {
        public const int DPI_MODES = 3;

        public SensorProfileSettings()
        {
            FeatureMap = new FeatureMapping();
            AddMissingFeatureMapData();
        }

        #region Properties

        public Controller.ButtonId PrecisionAimButtonId
        {
            // Returns UnSelected when the map reports no button holding the feature.
            get { return GetFeatureAssignment(FeatureMapping.Id.PrecisionAim); }
            set { SetFeatureAssignment(value, FeatureMapping.Id.PrecisionAim); }
        }

        public Controller.ButtonId DpiCycleButtonId
        {
            get { return GetFeatureAssignment(FeatureMapping.Id.DPICycle); }
            set { SetFeatureAssignment(value, FeatureMapping.Id.DPICycle); }
        }

        public Controller.ButtonId DpiUpButtonId
        {
            get { return GetFeatureAssignment(FeatureMapping.Id.DPIUp); }
            set { SetFeatureAssignment(value, FeatureMapping.Id.DPIUp); }
        }

        public Controller.ButtonId DpiDownButtonId
        {
            get { return GetFeatureAssignment(FeatureMapping.Id.DPIDown); }
            set { SetFeatureAssignment(value, FeatureMapping.Id.DPIDown); }
        }

        internal FeatureMapping FeatureMap { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// By default, DPI cycle and precision aim go to their dedicated buttons and DPI up/down
        /// are left unassigned.
        /// </summary>
        public virtual void ResetToDefaults()
        {
            DpiCycleButtonId = Controller.ButtonId.DpiCycleButton;
            DpiUpButtonId = Controller.ButtonId.UnSelected;
            DpiDownButtonId = Controller.ButtonId.UnSelected;
            PrecisionAimButtonId = Controller.ButtonId.PrecisionAimButton;
        }

        /// <summary>
        /// Empties the target, then adds a Clone of each source entry in order; an empty source
        /// leaves the target empty.
        /// </summary>
        public void CopyDpiValues(DpiValue[] from, DpiValues to)
        {
            to.Clear();
            for (int dpiCount = 0; dpiCount < from.Length; ++dpiCount)
                to.Add(from[dpiCount].Clone());
        }

        public virtual bool Serialize(XmlDocument xmlDoc, XmlNode parent)
        {
            FeatureMap.Serialize(xmlDoc, parent);
            return true;
        }

        public virtual bool Deserialize(XmlNode parent)
        {
            // After reading the FeatureMapping child element, any button not present in the XML is
            // added back with 0, so every button has an entry whatever the XML held.
            bool result = FeatureMap.Deserialize(parent["FeatureMapping"]);
            AddMissingFeatureMapData();
            return result;
        }

        /// <summary>
        /// Each firmware chunk is copied after the bytes 0x01, 0x06, 0x01. For example, a 4-byte
        /// chunk becomes a 7-byte buffer, with data at indices 3 to 6.
        /// </summary>
        public virtual List<byte[]> ToFeatureBlock()
        {
            List<byte[]> result = new List<byte[]>();

            foreach (byte[] data in FeatureMap.GetFirmwareData())
            {
                byte[] featureData = new byte[data.Length + 3];
                featureData[0] = 0x01;
                featureData[1] = 0x06;
                featureData[2] = 0x01;

                for (int i = 0; i < data.Length; ++i)
                    featureData[3 + i] = data[i];

                result.Add(featureData);
            }

            return result;
        }

        #endregion

        #region Private Methods

        private Controller.ButtonId GetFeatureAssignment(FeatureMapping.Id featureId)
        {
            Controller.ButtonId result = Controller.ButtonId.UnSelected;
            byte mapValue;

            if (FeatureMap.GetFeatureAssignment(featureId, out mapValue))
            {
                // The map value is the button id byte, so it converts directly to ButtonId.
                result = (Controller.ButtonId)mapValue;
            }

            return result;
        }

        /// <summary>
        /// Example: PrecisionAim is on button A and is set to button B. A is reset to 0, then B is
        /// mapped to PrecisionAim. Passing UnSelected only clears the feature. Keys are gathered
        /// first, so the map is not changed while it is being enumerated.
        /// </summary>
        private void SetFeatureAssignment(Controller.ButtonId buttonId, FeatureMapping.Id featureId)
        {
            // First, blank every button that currently holds this feature
            List<byte> featureIdsToDeassign = new List<byte>();
            foreach (KeyValuePair<byte, FeatureMapping.Id> pair in FeatureMap)
            {
                if (pair.Value == featureId)
                    featureIdsToDeassign.Add(pair.Key);
            }

            foreach (byte featureIdToDeassign in featureIdsToDeassign)
                FeatureMap[featureIdToDeassign] = 0x0000;

            // Second, set the new feature assignment
            if (buttonId != Controller.ButtonId.UnSelected)
                FeatureMap[(byte)buttonId] = featureId;
        }

        /// <summary>
        /// Only missing keys are added with 0; existing assignments are left as they are.
        /// </summary>
        private void AddMissingFeatureMapData()
        {
            foreach (Controller.ButtonId id in Enum.GetValues(typeof(Controller.ButtonId)))
            {
                if (id != Controller.ButtonId.UnSelected && !FeatureMap.ContainsKey((byte)id))
                    FeatureMap.Add((byte)id, 0x0000);
            }
        }

        #endregion
    }
}
