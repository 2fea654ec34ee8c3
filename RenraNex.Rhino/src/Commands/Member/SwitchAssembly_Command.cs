/*
 * Moves picked members into the assembly of another picked member. A first pick gathers the
 * members to move, and a second pick supplies one member whose AssemblyId becomes the target. The
 * moves are then grouped by structure into SwitchAssembly entries inside one composite command.
 */
using Rhino;
using RenraNex.Commands;
using RenraNex.Commands.Members;
using RenraNex.Projects;
using RenraNex.Rhino.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Rhino.Commands.Member
{
    public class SwitchAssembly_Command : RenraNexRhinoCommand
    {
        public SwitchAssembly_Command()
        {
            Instance = this;
        }

        public static SwitchAssembly_Command Instance { get; private set; }

        public override string EnglishName => "SFSwitchMemberAssembly";

        protected override global::Rhino.Commands.Result CreateCommand(RhinoDoc doc, global::Rhino.Commands.RunMode mode, out ICommand command)
        {
            command = null;

            var prompt = "Select members to switch assembly";
            var result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var members);

            // The first picks are deselected before the result is checked, so the second pick
            // starts with them unselected.
            foreach (var member in members)
                member.ControlObject.Select(false);

            if (result != global::Rhino.Commands.Result.Success) return result;


            var assemblyPrompt = "Select an existing member of the assembly to switch to" ;
            var assemblyResult = new GetMemberObject().GetRenraNexObjects(assemblyPrompt, 1, 1, out var newAssemblyMember);

            if (assemblyResult != global::Rhino.Commands.Result.Success) return assemblyResult;

            // Only the first returned member is read, and its AssemblyId is the target for every
            // group.
            var newAssemblyId = newAssemblyMember.First().RenraNexObject.AssemblyId;

            var categorizedIds = members.GroupBy(m => m.RenraNexObject.StructureId);

            List<ICommand> commands = new List<ICommand>();

            foreach (var group in categorizedIds)
            {
                List<Guid> memberIds = group.Select(m => m.RenraNexObject.Id).ToList();
                

                commands.Add(new SwitchAssembly(group.Key, memberIds, newAssemblyId));
            }

            command = new CompositeCommand(commands);

            return global::Rhino.Commands.Result.Success;
        }
    }
}
