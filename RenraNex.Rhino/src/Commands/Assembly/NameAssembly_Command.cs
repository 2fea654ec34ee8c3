/*
 * Asks the user for members and then a name, and builds one ModifyName command per distinct
 * structure and assembly pair among the selected members. The commands are collected into a single
 * CompositeCommand, so every chosen assembly receives the same name.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Commands.Assemblies;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Rhino.Data;
using System;
using System.Linq;

namespace RenraNex.Rhino.Commands.Assembly
{
    public class NameAssembly_Command : RenraNexRhinoCommand
    {
        public NameAssembly_Command() { Instance = this; }
        public static NameAssembly_Command? Instance { get; private set; }

        public override string EnglishName => "SFNameAssembly";

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand? command) {
            command = null;

            var result = new GetMemberObject().
                GetRenraNexObjects("Select at least one member from each assembly to name",
                minimumNumber: 1,
                maximumNumer: 0,
                out var members);
            if (result is not Result.Success) return result;

            // Get a string from the user
            GetString gs = new GetString();
            gs.SetCommandPrompt("Enter a name for the assembly");
            // Any result other than an entered string, such as cancel, is reported and ends the
            // command as a Failure with no command built.
            if (gs.Get() != GetResult.String)
            {
                RhinoApp.WriteLine("No string was entered.");
                return Result.Failure;
            }
            var newName = gs.StringResult();

            var structureGroupings = members.GroupBy(m => m.RenraNexObject.StructureId);
            var composite = new CompositeCommand();
            foreach (var structureGrouping in structureGroupings)
            {
                // Two members of the same assembly give one rename; e.g. members in assemblies A,
                // A and B of one structure yield two ModifyName commands.
                var assemblyIds = structureGrouping.Select(m => m.RenraNexObject.AssemblyId).Distinct();
                foreach (var assemblyId in assemblyIds)
                {
                    composite.Add(new ModifyName(structureGrouping.Key, assemblyId, newName));

                }
            }
            command = composite;
            return Result.Success;

        }
    }
}
