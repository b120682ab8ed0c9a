/*
 * Tests for the stored-profile model. A Command holds Down, Up and Cancel action blocks, and
 * CompleteCommand appends releases for presses still held at the end. The tests also check that
 * command and profile hashes track their contents, and how a Profile assigns known commands to its
 * programmable sections and clears them. The helpers build key actions on page 7 by default: value
 * 1 is a press and 0 a release. Describe renders a block as "page:usage=value" so whole blocks can
 * be compared as text.
 */
using System;
using System.Linq;
using Xunit;
using Zalvazo.ProfileControl.StoredProfiles;
using StoredAction = Zalvazo.ProfileControl.StoredProfiles.Action;

namespace Tests
{
    public class StoredProfilesTests
    {
        /// <summary>
        /// One fixed id is shared by several commands. This lets the tests show that a duplicate id
        /// is rejected and that two commands with different names can hash alike.
        /// </summary>
        private static readonly Guid s_commandId = new Guid("11111111-2222-3333-4444-555555555555");

        private static ActionBlock Block(ActionBlock.Type type, params StoredAction[] actions)
        {
            ActionBlock block = new ActionBlock(type);
            foreach (StoredAction action in actions)
                block.Add(action);
            return block;
        }

        /// <summary>
        /// The first constructor argument is what EndPoint later reports: the cancel test reads
        /// back 2 and 3 from actions built with 2 and 3.
        /// </summary>
        private static StoredAction Key(uint usage, int value, byte page = 7)
        {
            return new StoredAction(2, page, usage, value, 5);
        }

        private static string Describe(Command command, ActionBlock.Type type)
        {
            return string.Join(" ", command.GetActionBlock(type).Children.Select(a => a.Page + ":" + a.Usage + "=" + a.Value));
        }

        [Fact]
        public void CompleteCommand_ReleasesHeldPressesInUpAndCancel()
        {
            Command command = new Command(s_commandId, "test");
            command.SetActionBlock(Block(ActionBlock.Type.Down, Key(4, 1)));
            Assert.True(command.IsSimpleCommand);

            // Setting a Down block again replaces the earlier one; the Describe result shows only
            // these three actions.
            command.SetActionBlock(Block(ActionBlock.Type.Down, Key(4, 1), Key(5, 1), Key(5, 0)));
            command.SetActionBlock(Block(ActionBlock.Type.Up, Key(6, 1)));
            command.SetActionBlock(Block(ActionBlock.Type.Cancel, Key(7, 1)));
            // Trace: in Down, 4 is pressed and never released, while 5 is pressed and then
            // released. Up holds 6, and Cancel holds 7. So Up gains 6=0, and Cancel gains 7=0 for
            // its own press and then 4=0 for the held Down press. Down itself is unchanged.
            command.CompleteCommand();

            // A held Up press is released in Up; held Cancel, then held Down presses, in Cancel.
            Assert.Equal("7:4=1 7:5=1 7:5=0", Describe(command, ActionBlock.Type.Down));
            Assert.Equal("7:6=1 7:6=0", Describe(command, ActionBlock.Type.Up));
            Assert.Equal("7:7=1 7:7=0 7:4=0", Describe(command, ActionBlock.Type.Cancel));
            Assert.False(command.IsSimpleCommand);
        }

        [Fact]
        public void CompleteCommand_PairsPressesByPageUsageAndEndPoint()
        {
            Command command = new Command(s_commandId, "test");
            // Page 1 is ignored, a repeated press is held once, a released press is not held, and
            // other values neither add nor remove.
            command.SetActionBlock(Block(ActionBlock.Type.Down,
                Key(4, 1, 1), Key(4, 1), Key(4, 1), Key(5, 1), Key(5, 2), Key(5, 0), Key(6, 2),
                new StoredAction(3, 7, 4, 1, 0)));
            // Trace: the page 1 press is skipped, and the two 7:4 presses on end point 2 count as
            // one. The 5 press is undone by 5=0, and value 2 changes nothing. The end-point-3
            // press is held separately. That leaves exactly two 4=0 releases in Cancel, for end
            // points 2 and 3.
            command.CompleteCommand();

            Assert.Equal("7:4=0 7:4=0", Describe(command, ActionBlock.Type.Cancel));
            Assert.Equal(new[] { 2, 3 }, command.GetActionBlock(ActionBlock.Type.Cancel).Children.Select(a => a.EndPoint));
        }

        [Fact]
        public void CommandHash_FollowsItsBlocks()
        {
            Command command = new Command(s_commandId, "test");
            Command twin = new Command(s_commandId, "twin");
            ulong empty = command.Hash;

            command.SetActionBlock(Block(ActionBlock.Type.Down, Key(4, 1)));
            ulong pressed = command.Hash;
            Assert.NotEqual(empty, pressed);

            // Completing appends releases to the blocks, so the hash changes as well.
            command.CompleteCommand();
            Assert.NotEqual(pressed, command.Hash);

            // The twin has the same id and blocks but another name, and its hash equals the first
            // command's, so the name played no part in this hash.
            twin.SetActionBlock(Block(ActionBlock.Type.Down, Key(4, 1)));
            twin.CompleteCommand();
            Assert.Equal(command.Hash, twin.Hash);

            // The same actions in another block give another hash.
            Command other = new Command(s_commandId, "other");
            other.SetActionBlock(Block(ActionBlock.Type.Up, Key(4, 1)));
            Assert.NotEqual(pressed, other.Hash);
        }

        [Fact]
        public void Profile_HoldsCommandsAndAssignsKnownOnesToSections()
        {
            // The profile is created with three programmable sections, numbered 0 to 2.
            Profile profile = new Profile(3);
            Command command = new Command(s_commandId, "test");
            profile.AddCommand(command);

            // A second command with an id already present throws, and the profile still holds just
            // the first command.
            Assert.Throws<InvalidOperationException>(() => profile.AddCommand(new Command(s_commandId, "again")));
            Assert.Single(profile.Commands);

            Assert.True(profile.InsertProgrammingAssignment(0, s_commandId));
            // An id with no matching command is refused, and the section stays unassigned.
            Assert.False(profile.InsertProgrammingAssignment(1, Guid.NewGuid()));
            Assert.Equal(s_commandId, profile.ProgrammableSections[0].Assignment);
            Assert.False(profile.ProgrammableSections[1].IsAssigned);

            profile.SetProgrammableSectionFlag(2, ProgrammableSection.Flags.Latched);
            Assert.Equal(ProgrammableSection.Flags.Latched, profile.ProgrammableSections[2].SectionFlags);

            profile.RemoveProgrammingAssignment(0);
            Assert.False(profile.ProgrammableSections[0].IsAssigned);

            profile.RemoveCommand(s_commandId);
            Assert.Empty(profile.Commands);
            // After its command is removed, the same id can no longer be assigned.
            Assert.False(profile.InsertProgrammingAssignment(0, s_commandId));
        }

        [Fact]
        public void ProfileClear_EmptiesTheSameSections()
        {
            Profile profile = new Profile(2) { Name = "p", Id = Guid.NewGuid() };
            profile.AddCommand(new Command(s_commandId, "test"));
            profile.InsertProgrammingAssignment(1, s_commandId);
            profile.SetProgrammableSectionFlag(1, ProgrammableSection.Flags.Latched);
            ProgrammableSection section = profile.ProgrammableSections[1];

            // Clear keeps the same section objects but empties each one. It also removes the
            // commands and resets Id to Guid.Empty.
            profile.Clear();

            Assert.Same(section, profile.ProgrammableSections[1]);
            Assert.False(section.IsAssigned);
            Assert.Equal(ProgrammableSection.Flags.None, section.SectionFlags);
            Assert.Empty(profile.Commands);
            Assert.Equal(Guid.Empty, profile.Id);
        }

        [Fact]
        public void ProfileHash_FollowsItsCommands()
        {
            Profile profile = new Profile(1) { Id = new Guid("000000ff-0000-0000-0000-000000000000") };
            ulong empty = profile.Hash;
            // Even a profile with no commands has a nonzero hash here.
            Assert.NotEqual(0UL, empty);

            Command command = new Command(s_commandId, "test");
            command.SetActionBlock(Block(ActionBlock.Type.Down, Key(4, 1)));
            profile.AddCommand(command);
            ulong withCommand = profile.Hash;
            Assert.NotEqual(empty, withCommand);

            profile.RemoveCommand(s_commandId);
            // Removing the command restores exactly the earlier hash, and adding it again restores
            // the earlier value too. The hash therefore depends only on the current commands, not
            // on the order of changes.
            Assert.Equal(empty, profile.Hash);

            profile.AddCommand(command);
            Assert.Equal(withCommand, profile.Hash);
            profile.ClearCommands();
            Assert.Equal(empty, profile.Hash);
        }
    }
}
