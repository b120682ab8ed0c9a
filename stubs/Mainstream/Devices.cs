// Stand-in for the mouse (Zalvazo.Devices.ProfileDevice) and for the vendor's sensor library
// (Zalvazo.Devices.Sensors). The mouse keeps the last feature report written under each report
// id and gives it back; it runs no firmware.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Zalvazo.Devices
{
    public class ProfileDevice
    {
        public const int REPORT_LENGTH = 64;

        private readonly Dictionary<byte, byte[]> m_reports = new Dictionary<byte, byte[]>();

        /// <summary>
        /// Keeps a copy of the report under its id, byte 0.
        /// </summary>
        public void SetFeature(byte[] data)
        {
            lock (m_reports)
                m_reports[data[0]] = (byte[])data.Clone();
        }

        /// <summary>
        /// A copy of the last report written under the id, or a zeroed report with that id.
        /// </summary>
        public byte[] GetFeature(byte reportId)
        {
            byte[] report;
            lock (m_reports)
            {
                if (m_reports.TryGetValue(reportId, out report))
                    return (byte[])report.Clone();
            }
            report = new byte[REPORT_LENGTH];
            report[0] = reportId;
            return report;
        }
    }
}

namespace Zalvazo.Devices.Sensors
{
    /// <summary>
    /// The PMW3310's lift detection: a command report carries LiftDetectionValue and then the
    /// command; the status report carries the value and then the status.
    /// </summary>
    public class PMW3310
    {
        public enum LiftDetectionStatus : byte
        {
            Off,
            Calibrating,
            On,
            CalibrationFailed
        }

        public enum LiftDetectionCommands : byte
        {
            Auto,
            Calibrate
        }

        public byte LiftDetectionValue { get; set; }

        public int LiftDetectionSize
        {
            get { return 2; }
        }

        public void SetLiftDetectionCommandFirmwareValues(ref byte[] data, int offset, LiftDetectionCommands command)
        {
            data[offset] = LiftDetectionValue;
            data[offset + 1] = (byte)command;
        }
    }

    public class DpiValue
    {
        public DpiValue(uint dpi)
        {
            Dpi = dpi;
        }

        public uint Dpi { get; private set; }

        public DpiValue Clone()
        {
            return new DpiValue(Dpi);
        }

        /// <summary>
        /// Writes the DPI as a count of steps, 16 bits little-endian, at offset.
        /// </summary>
        public void Serialize(ref byte[] data, int offset, int step)
        {
            uint steps = Dpi / (uint)step;
            data[offset] = (byte)steps;
            data[offset + 1] = (byte)(steps >> 8);
        }
    }

    public class DpiValues : List<DpiValue>
    {
    }

    /// <summary>
    /// Which feature each button (by its id) holds.
    /// </summary>
    public class FeatureMapping : Dictionary<byte, FeatureMapping.Id>
    {
        /// <summary>
        /// Button/feature pairs in one firmware chunk.
        /// </summary>
        public const int PAIRS_PER_CHUNK = 30;

        public enum Id : byte
        {
            None = 0,
            PrecisionAim,
            DPICycle,
            DPIUp,
            DPIDown
        }

        /// <summary>
        /// Raised when Deserialize has replaced the map.
        /// </summary>
        public event EventHandler ReloadMappingData;

        /// <summary>
        /// The first button holding the feature; false and 0 when none does.
        /// </summary>
        public bool GetFeatureAssignment(Id featureId, out byte buttonId)
        {
            foreach (KeyValuePair<byte, Id> pair in this)
            {
                if (pair.Value == featureId)
                {
                    buttonId = pair.Key;
                    return true;
                }
            }
            buttonId = 0;
            return false;
        }

        /// <summary>
        /// Takes the feature from every button that holds it, then gives it to the button; button 0
        /// only takes it away.
        /// </summary>
        public void SetFeatureAssignment(byte buttonId, Id featureId)
        {
            foreach (byte holder in Keys.Where(key => this[key] == featureId).ToList())
                this[holder] = Id.None;
            if (buttonId != 0)
                this[buttonId] = featureId;
        }

        public void Serialize(XmlDocument xmlDoc, XmlNode parent)
        {
            XmlElement mapping = xmlDoc.CreateElement("FeatureMapping");
            foreach (KeyValuePair<byte, Id> pair in this)
            {
                XmlElement button = xmlDoc.CreateElement("Button");
                button.SetAttribute("Id", pair.Key.ToString());
                button.SetAttribute("Feature", pair.Value.ToString());
                mapping.AppendChild(button);
            }
            parent.AppendChild(mapping);
        }

        /// <summary>
        /// Replaces the map with the node's buttons. A null node leaves the map as it is.
        /// </summary>
        public bool Deserialize(XmlNode node)
        {
            if (node == null)
                return false;
            Clear();
            foreach (XmlElement button in node.SelectNodes("Button"))
                this[byte.Parse(button.GetAttribute("Id"))] = (Id)Enum.Parse(typeof(Id), button.GetAttribute("Feature"));
            if (ReloadMappingData != null)
                ReloadMappingData(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// The map as (button, feature) byte pairs in button order, PAIRS_PER_CHUNK pairs a chunk.
        /// </summary>
        public List<byte[]> GetFirmwareData()
        {
            byte[] pairs = this.OrderBy(pair => pair.Key).SelectMany(pair => new[] { pair.Key, (byte)pair.Value }).ToArray();
            List<byte[]> chunks = new List<byte[]>();
            for (int start = 0; start < pairs.Length; start += 2 * PAIRS_PER_CHUNK)
                chunks.Add(pairs.Skip(start).Take(2 * PAIRS_PER_CHUNK).ToArray());
            return chunks;
        }
    }

    public class PrecisionAim
    {
        public DpiValue Value { get; set; }

        public string XmlTag()
        {
            return "PrecisionAim";
        }

        public XmlNode Serialize(XmlDocument xmlDoc, XmlNode parent)
        {
            XmlElement element = xmlDoc.CreateElement(XmlTag());
            element.SetAttribute("Dpi", Value.Dpi.ToString());
            return parent.AppendChild(element);
        }

        public bool Deserialize(XmlNode node)
        {
            if (node == null)
                return false;
            Value = new DpiValue(uint.Parse(node.Attributes["Dpi"].Value));
            return true;
        }
    }

    public class PollRate
    {
        public enum Hz
        {
            Hz125,
            Hz250,
            Hz500,
            Hz1000
        }

        public Hz Value { get; set; } = Hz.Hz1000;
    }

    public class AngleSnap
    {
        public bool Value { get; set; }
    }

    public class SensorData
    {
        public DpiValues DpiValues { get; } = new DpiValues();

        public PollRate PollRate { get; } = new PollRate();

        public AngleSnap AngleSnap { get; } = new AngleSnap();
    }
}
