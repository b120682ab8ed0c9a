using System.Collections.Generic;

namespace Zalvazo.ProfileControl.StoredProfiles
{
    /// <summary>
    /// The ordered actions that a command runs for one of its phases: Down, Up or Cancel.
    /// </summary>
    public sealed class ActionBlock
    {
        public enum Type
        {
            Down,
            Up,
            Cancel
        }

        private List<Action> m_children = new List<Action>();

        public ActionBlock(Type blockId)
        {
            BlockId = blockId;
            Children = m_children.AsReadOnly();
        }

        public Type BlockId
        {
            get;
            private set;
        }

        /// <summary>
        /// A live read-only view of the actions, in the order they were added.
        /// </summary>
        public IList<Action> Children
        {
            get;
            private set;
        }

        public int Count
        {
            get { return m_children.Count; }
        }

        /// <summary>
        /// Computed on every read from the block type and each action's fields in order, so the
        /// same actions in another order or another block give another hash.
        /// </summary>
        public ulong Hash
        {
            get
            {
                ulong hash = 1469598103934665603UL + (ulong)BlockId;
                foreach (Action action in m_children)
                {
                    foreach (ulong field in new ulong[] { (ulong)action.EndPoint, action.Page, action.Usage, (ulong)action.Value, action.Delay })
                        hash = (hash ^ field) * 1099511628211UL;
                }
                return hash;
            }
        }

        public void Add(Action action)
        {
            m_children.Add(action);
        }
    }
}
