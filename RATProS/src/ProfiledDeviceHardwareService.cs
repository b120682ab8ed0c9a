using System;

using Zalvazo.Devices;

namespace RATProS
{
    /// <summary>
    /// The view models' view of the connected mouse.
    /// </summary>
    public class ProfiledDeviceHardwareService
    {
        public ProfiledDeviceHardwareService()
        {
            RatProSInterface.Instance.ProfileDeviceUpdated += Event_ProfileDeviceUpdated;
        }

        /// <summary>
        /// Raised whenever the mouse arrives or leaves.
        /// </summary>
        public event EventHandler HardwareChanged;

        /// <summary>
        /// The connected mouse; null while none is.
        /// </summary>
        public ProfileDevice Device
        {
            get { return RatProSInterface.Instance.ProfileDevice; }
        }

        private void Event_ProfileDeviceUpdated(object sender, EventArgs e)
        {
            EventHandler handler = HardwareChanged;
            if (handler != null)
                handler(this, e);
        }
    }
}
