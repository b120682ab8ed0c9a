/*
 * Fills each ActionBlock with actions, sets it on a Command, then completes the command and adds
 * it to the profile. Sections then refer to the commands by their Guid. The output ends with the
 * sections' state, each completed command's blocks and hash, and the profile's hash.
 */
using System;
using Zalvazo.ProfileControl.StoredProfiles;
using StoredAction = Zalvazo.ProfileControl.StoredProfiles.Action;

namespace Zalvazo.ProfileControl.StoredProfiles.Example
{
    /// <summary>
    /// Builds a profile with two commands, completes them, assigns them to sections and prints
    /// what the library computed.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            Profile profile = new Profile(4) { Name = "Example", Id = Guid.NewGuid() };

            // A single press of the letter A (keyboard page 7, usage 4) on endpoint 2.
            Command press = new Command(Guid.NewGuid(), "Press A");
            ActionBlock down = new ActionBlock(ActionBlock.Type.Down);
            down.Add(new StoredAction(2, 7, 4, 1, 0));
            press.SetActionBlock(down);

            // Shift held down with B pressed and released: shift is never released.
            Command shifted = new Command(Guid.NewGuid(), "Shift+B");
            ActionBlock shiftDown = new ActionBlock(ActionBlock.Type.Down);
            // 0xE1 on keyboard page 7 is Left Shift in the HID usage tables, and usage 5 is B.
            shiftDown.Add(new StoredAction(2, 7, 0xE1, 1, 0));
            shiftDown.Add(new StoredAction(2, 7, 5, 1, 10));
            // The release follows the press, and ActionBlock.Hash folds each action's fields in
            // order, so swapping these two lines would give the block another hash.
            shiftDown.Add(new StoredAction(2, 7, 5, 0, 10));
            shifted.SetActionBlock(shiftDown);

            foreach (Command command in new[] { press, shifted })
            {
                // Printed before CompleteCommand, so the line shows the value the command had
                // before completion.
                Console.WriteLine("'{0}' is a simple command before completion: {1}", command.Name, command.IsSimpleCommand);
                command.CompleteCommand();
                profile.AddCommand(command);
            }

            Console.WriteLine("Assign '{0}' to section 0: {1}", press.Name, profile.InsertProgrammingAssignment(0, press.Id));
            Console.WriteLine("Assign '{0}' to section 1: {1}", shifted.Name, profile.InsertProgrammingAssignment(1, shifted.Id));
            // This Guid belongs to no command in the profile, so the printed result shows how the
            // profile answers an unknown id.
            Console.WriteLine("Assign an unknown command to section 2: {0}", profile.InsertProgrammingAssignment(2, Guid.NewGuid()));
            profile.SetProgrammableSectionFlag(1, ProgrammableSection.Flags.Latched);

            for (int section = 0; section < profile.ProgrammableSections.Count; section++)
            {
                ProgrammableSection programmable = profile.ProgrammableSections[section];
                Console.WriteLine("Section {0}: assigned {1}, flags {2}", section, programmable.IsAssigned, programmable.SectionFlags);
            }

            foreach (Command command in profile.Commands)
            {
                Console.WriteLine("Command '{0}' completed, hash {1:X16}", command.Name, command.Hash);
                // Enum.GetValues yields Down, Up and Cancel in value order, and Children gives
                // each block's actions in the order they were added.
                foreach (ActionBlock.Type type in Enum.GetValues(typeof(ActionBlock.Type)))
                {
                    foreach (StoredAction action in command.GetActionBlock(type).Children)
                        Console.WriteLine("  {0,-6} page {1} usage 0x{2:X2} value {3} delay {4}", type, action.Page, action.Usage, action.Value, action.Delay);
                }
            }

            Console.WriteLine("Profile hash: {0:X16}", profile.Hash);
        }
    }
}
