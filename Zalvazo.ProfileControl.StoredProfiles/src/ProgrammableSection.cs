using System;

namespace Zalvazo.ProfileControl.StoredProfiles
{
    /// <summary>
    /// One programmable device section, holding the assigned command id and its flags.
    /// </summary>
    public sealed class ProgrammableSection
    {
        /// <summary>
        /// Represents an unassigned programmable section
        /// </summary>
        public const byte UNASSIGNED = 0xFF;

        /// <summary>
        /// Profile Section flags
        /// </summary>
        [Flags]
        public enum Flags : uint
        {
            None = 0x00,
            Latched = 0x00000001
        }

        /// <summary>
        /// Defines a programmable section
        /// </summary>
        public ProgrammableSection()
        {
            // A new section starts unassigned with no flags, the same state Clear produces.
            Clear();
        }

        /// <summary>
        /// Gets the command currently assigned to the device section
        /// </summary>
        public Guid Assignment
        {
            get;
            set;
        }

        /// <summary>
        /// Represents the section flags
        /// </summary>
        public Flags SectionFlags
        {
            get;
            set;
        }

        /// <summary>
        /// Returns true if the programmable section contains
        /// an assignment
        /// </summary>
        public bool IsAssigned
        {
            get
            {
                // Guid.Empty is the unassigned marker. Any other id counts as assigned, whether or
                // not a command with that id exists.
                return Assignment != Guid.Empty;
            }
        }

        /// <summary>
        /// Clear all data on the programmable section
        /// this returns it to the default state
        /// </summary>
        public void Clear()
        {
            Assignment = Guid.Empty;
            SectionFlags = Flags.None;
        }
    }
}
