using System;
using System.Linq;
using System.Collections.Generic;

namespace Zalvazo.ProfileControl.StoredProfiles
{
    /// <summary>
    /// A named set of commands plus a fixed number of programmable sections. Each section may point
    /// at a command by id.
    /// </summary>
    public sealed class Profile
    {       
        /// <summary>
        /// Used to indiate the hash has not be recalculated since the last change
        /// </summary>
        const ulong INVALID_HASH = 0xFFFFFFFFFFFFFFFF;

        /// <summary>
        /// Contains the profile hash, this is only recalculated when
        /// the profile is modified and someone requests the hash
        /// </summary>
        private ulong m_hash;

        /// <summary>
        /// Collection of commands available in this profile
        /// </summary>
        private List<Command> m_commands = new List<Command>();
      
        /// <summary>
        /// Profile constructor
        /// </summary>
        public Profile(int programmableSectionCount)
        {
            // The section count is fixed here. Every sectionId or id argument below must be under
            // it, or indexing throws.
            m_programmableSections = new ProgrammableSection[programmableSectionCount];
            // These wrappers are live views of the array and list. Callers see later changes but
            // cannot add or remove items through them.
            m_readOnlyprogrammableSections = new System.Collections.ObjectModel.ReadOnlyCollection<ProgrammableSection>(m_programmableSections);
            m_readOnlyCommands = new System.Collections.ObjectModel.ReadOnlyCollection<Command>(m_commands);

            for (int sectionId = 0; sectionId < m_programmableSections.Length; sectionId++)
                m_programmableSections[sectionId] = new ProgrammableSection();
            InvalidateHash();
        }
                
        /// <summary>
        /// Name of the profile
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// ID of the profile
        /// </summary>
        public Guid Id
        {
            get;
            set;
        }

        /// <summary>
        /// Array of programmable device sections
        /// </summary>
        private ProgrammableSection[] m_programmableSections;

        /// <summary>
        /// Read only wrapper for the m_programmableSections
        /// </summary>
        private System.Collections.ObjectModel.ReadOnlyCollection<ProgrammableSection> m_readOnlyprogrammableSections;
        public System.Collections.ObjectModel.ReadOnlyCollection<ProgrammableSection> ProgrammableSections
        {
            get
            {
                return m_readOnlyprogrammableSections;
            }
        }

        private System.Collections.ObjectModel.ReadOnlyCollection<Command> m_readOnlyCommands;
        public System.Collections.ObjectModel.ReadOnlyCollection<Command> Commands
        {
            get
            {
                return m_readOnlyCommands;
            }
        }

        /// <summary>
        /// Gets the last time this profile was modified
        /// </summary>
        public DateTime ModifiedTime
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the hash from the commands
        /// This method will recalculate the hash
        /// if m_hash is equal to INVALID_HASH.
        /// </summary>
        public ulong Hash
        {
            get
            {
                if (IsHashValid)
                    return m_hash;

                if (m_commands == null)
                    return 0;

                // Sums the id bytes from zero, then ANDs in each command's hash in list order.
                // The first null command ends the loop.
                byte[] bytes = Id.ToByteArray();
                m_hash = 0;
                foreach (byte idByte in bytes)
                    m_hash += idByte;

                for (int i = 0; i < m_commands.Count; i++)
                {
                    if (m_commands[i] == null)
                        break;
                    
                    m_hash &= m_commands[i].Hash;
                }
                return m_hash;
            }
        }

        /// <summary>
        /// Returns true if the hash has been recalculated
        /// since it was last modified
        /// </summary>
        private bool IsHashValid
        {
            get
            {
                return m_hash != INVALID_HASH;
            }
        }

        /// <summary>
        /// Assigns only a command id already in this profile. Otherwise the section is left
        /// unchanged and false is returned.
        /// </summary>
        public bool InsertProgrammingAssignment(byte sectionId, Guid command)
        {           
            bool success = IsCommandPresent(command);
            if(success)
                m_programmableSections[sectionId].Assignment = command;            

            return success;
        }

        /// <summary>
        /// Guid.Empty marks the section as unassigned, which is what IsAssigned checks.
        /// </summary>
        public void RemoveProgrammingAssignment(byte sectionId)
        {
            m_programmableSections[sectionId].Assignment = Guid.Empty;
        }

        /// <summary>
        /// Adds the command to the command list
        /// </summary>
        /// <param name="command"></param>
        /// <exception cref="InvalidOperationException">
        /// Thrown if the command already exists in the command list
        /// </exception>
        public void AddCommand(Command command)
        {
            // Command ids must be unique within a profile. A null command throws on this access.
            if(IsCommandPresent(command.Id))
                throw new InvalidOperationException("Command id already present");
            m_commands.Add(command);
            InvalidateHash();
        }

        /// <summary>
        /// Removes a command from the command list
        /// </summary>
        /// <param name="id"></param>
        public void RemoveCommand(Guid id)
        {
            // Removes only the first match, and an unknown id is ignored. Sections that still hold
            // this id keep it.
            Command command = null;
            foreach (Command cmd in m_commands)
            {
                if (cmd.Id == id)
                {
                    command = cmd;
                    break;
                }
            }
            if (command != null)
            {
                m_commands.Remove(command);
                InvalidateHash();
            }
        }

        /// <summary>
        /// Removes all commands from the command list
        /// </summary>
        public void ClearCommands()
        {
            m_commands.Clear();
            InvalidateHash();
        }

        public void SetProgrammableSectionFlag(int id, ProgrammableSection.Flags flags)
        {
            m_programmableSections[id].SectionFlags = flags;
        }

        /// <summary>
        /// Removes all profile data, this returns it 
        /// to the default state
        /// </summary>
        public void Clear()
        {
            // Sections are cleared in place rather than recreated, so the read-only wrapper keeps
            // showing the same objects.
            Name = String.Empty;
            Id = Guid.Empty;
            m_commands.Clear();
            for (int sectionIndex = 0; sectionIndex < m_programmableSections.Length; sectionIndex++)
                m_programmableSections[sectionIndex].Clear();
            InvalidateHash();
        }

        private bool IsCommandPresent(Guid id)
        {            
            bool exists = false;
            foreach (Command command in m_commands)
            {
                if (command.Id == id)
                {
                    exists = true;
                    break;
                }
            }
            return exists;
        }
        
        /// <summary>
        /// Reset m_hash to the default state, this method should be called
        /// by any operation that causes the hash calculation to return a
        /// different result
        /// </summary>
        private void InvalidateHash()
        {
            m_hash = INVALID_HASH;
        }
    }
}
