/*
 * Lets the user pick members and builds one composite command that removes every assembly those
 * members belong to. Picks are grouped by structure, and each structure gets its own
 * RemoveAssemblies entry.
 */
using Rhino;
using RenraNex.Commands;
using RenraNex.Commands.Assemblies;
using RenraNex.Rhino.Data;
using System.Linq;

namespace RenraNex.Rhino.Commands.Assembly
{
    public class DeleteAssemblies_Command : RenraNexRhinoCommand
    {
        public DeleteAssemblies_Command()
        {
            Instance = this;
        }

        public static DeleteAssemblies_Command Instance { get; private set; }

        public override string EnglishName => "SFDeleteAssemblies";

        protected override global::Rhino.Commands.Result CreateCommand(RhinoDoc doc, global::Rhino.Commands.RunMode mode, out ICommand command)
        {
            command = null;

            // 1. Get Member(s)
            var prompt = "Select at least one member from each assembly to delete";
            var result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var members);

            // On a cancelled or failed pick the result is returned with command still null.
            if (result != global::Rhino.Commands.Result.Success) return result;


            // Delete Assemblys
            var categorizedIds = members.GroupBy(m => m.RenraNexObject.StructureId);
            CompositeCommand compositeCommand = new CompositeCommand();

            foreach (var group in categorizedIds)
            {
                // Several picked members of one assembly collapse to a single id: members A1, A2
                // and B1 of one structure give one entry with ids [A, B].
                var assemblyIds = group.
                    Select(m => m.RenraNexObject.AssemblyId).
                    Distinct().ToList();

                compositeCommand.Add(new RemoveAssemblies(group.Key, assemblyIds));
            }
            command = compositeCommand;

            return global::Rhino.Commands.Result.Success;
        }
    }
}
