namespace Zalvazo.ProfileControl.StoredProfiles
{
    /// <summary>
    /// One step of a command: a HID usage on a page, sent to an endpoint with a value (1 press,
    /// 0 release) after a delay.
    /// </summary>
    public sealed class Action
    {
        public Action(int endPoint, byte page, uint usage, int value, uint delay)
        {
            EndPoint = endPoint;
            Page = page;
            Usage = usage;
            Value = value;
            Delay = delay;
        }

        public int EndPoint
        {
            get;
            private set;
        }

        public byte Page
        {
            get;
            private set;
        }

        public uint Usage
        {
            get;
            private set;
        }

        public int Value
        {
            get;
            private set;
        }

        public uint Delay
        {
            get;
            private set;
        }
    }
}
