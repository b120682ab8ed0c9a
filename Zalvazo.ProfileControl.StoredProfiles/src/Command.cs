/*
 * Holds a named command as Down, Up and Cancel action blocks and derives a 64-bit hash from those
 * blocks and the Id. The hash is cached in m_hash, where zero means stale; each mutating method
 * calls InvalidateHash so the next Hash read recalculates it. CompleteCommand finds Value 1
 * actions with no later Value 0 match and appends a copy with two zero arguments for each.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvazo.ProfileControl.StoredProfiles
{
    public sealed class Command
    {
        private ulong m_hash;
        private Dictionary<ActionBlock.Type, ActionBlock> m_blocks = new Dictionary<ActionBlock.Type, ActionBlock>();

        public Command(Guid id, string name)
        {
            Id = id;
            Name = name;
            // Every instance starts with all three block types, and keys are never removed, so the
            // direct indexing in IsSimpleCommand and CompleteCommand always finds them.
            m_blocks.Add(ActionBlock.Type.Down, new ActionBlock(ActionBlock.Type.Down));
            m_blocks.Add(ActionBlock.Type.Up, new ActionBlock(ActionBlock.Type.Up));
            m_blocks.Add(ActionBlock.Type.Cancel, new ActionBlock(ActionBlock.Type.Cancel));
            InvalidateHash();
        }       

        public string Name
        {
            get;set;
        }

        public Guid Id
        {
            get;
            private set;
        }

        public ulong Hash
        {
            get
            {
                if (IsHashValid)
                    return m_hash;
                else
                {
                    m_hash = RecalculateHash();
                    return m_hash;
                }
            }
        }

        public bool IsSimpleCommand
        {
            get
            {
                return m_blocks[ActionBlock.Type.Down].Count == 1 &&
                    m_blocks[ActionBlock.Type.Up].Count == 0 &&
                    m_blocks[ActionBlock.Type.Cancel].Count == 0;
            }
        }

        private bool IsHashValid
        {
            get
            {
                return m_hash != 0;
            }
        }
        
        public ActionBlock GetActionBlock(ActionBlock.Type type)
        {
            if (m_blocks.ContainsKey(type))
                return m_blocks[type];
            else
                return null;
        }

        public void SetActionBlock(ActionBlock actionBlock)
        {
            // The block is stored under its own BlockId, so it replaces any existing block of that
            // type.
            m_blocks[actionBlock.BlockId] = actionBlock;
            InvalidateHash();
        }

        public void CompleteCommand()
        {
            // All three snapshots are taken before any Add, so the actions appended below are
            // never rescanned.
            Action[] queuedDownActions = GetUnpairedActions(m_blocks[ActionBlock.Type.Down]);
            Action[] queuedUpActions = GetUnpairedActions(m_blocks[ActionBlock.Type.Up]);
            Action[] queuedCancelActions = GetUnpairedActions(m_blocks[ActionBlock.Type.Cancel]);

            foreach (Action unpairedUp in queuedUpActions)
                m_blocks[ActionBlock.Type.Up].Add(new Action(unpairedUp.EndPoint, unpairedUp.Page, unpairedUp.Usage, 0, 0));

            foreach (Action unpairedCancel in queuedCancelActions)
                m_blocks[ActionBlock.Type.Cancel].Add(new Action(unpairedCancel.EndPoint, unpairedCancel.Page, unpairedCancel.Usage, 0, 0));

            // Down actions left open get their counterpart in the Cancel block, not the Down
            // block.
            foreach (Action unpairedDown in queuedDownActions)
                m_blocks[ActionBlock.Type.Cancel].Add(new Action(unpairedDown.EndPoint, unpairedDown.Page, unpairedDown.Usage, 0, 0));

            InvalidateHash();
        }

        private static Action[] GetUnpairedActions(ActionBlock block)
        {
            uint actionId;
            Dictionary<uint, Action> queuedActions = new Dictionary<uint, Action>();

            foreach (Action action in block.Children)
            {
                // Page 1 actions never take part in pairing and are never reported as unpaired.
                if(action.Page != 1)
                {
                    actionId = MakeActionId(action);
                    // A repeated Value 1 for an id already queued is ignored, keeping the first
                    // action. Value 0 removes the queued match, and any other Value is ignored.
                    if(action.Value != 1 || !queuedActions.ContainsKey(actionId))
                    {
                        if(action.Value == 1)
                            queuedActions.Add(actionId, action);
                        if(action.Value == 0 && queuedActions.ContainsKey(actionId))
                            queuedActions.Remove(actionId);
                    }
                }
            }
            return queuedActions.Values.ToArray();
        }

        private static uint MakeActionId(Action action)
        {
            // Page goes in the top byte, Usage starts at bit 8, and the low byte of EndPoint is
            // the bottom byte. For example, Page 2, Usage 0x30 and EndPoint 5 give 0x02003005.
            int actionId = 0;
            actionId += action.Page << 24;
            actionId += (int)action.Usage << 8;
            actionId += (byte)action.EndPoint;
            return (uint)actionId;
        }

        private ulong RecalculateHash()
        {
            ulong hash = 0;
            ActionBlock block;
            foreach (ActionBlock.Type type in Enum.GetValues(typeof(ActionBlock.Type)))
            {
                block= GetActionBlock(type);
                if (block != null)
                    hash += block.Hash;                
            }


            // Guid.ToByteArray returns 16 bytes. The first eight are shifted in, most significant
            // first, to form uniqueKey, and the last eight form lastHalf. Their AND is then ORed
            // over the summed block hashes.
            byte[] idBytes = Id.ToByteArray();
            ulong uniqueKey = 0;
            ulong lastHalf = 0;
            for (int keyByte = 0; keyByte < idBytes.Length; keyByte++)
            {
                if (keyByte < 8)
                {
                    uniqueKey <<= 8;
                    uniqueKey += idBytes[keyByte];
                }
                else
                {
                    lastHalf <<= 8;
                    lastHalf += idBytes[keyByte];
                }
            }
            uniqueKey &= lastHalf;
            hash |= uniqueKey;
            return hash;
        }

        private void InvalidateHash()
        {
            m_hash = 0;
        }
    }
}
