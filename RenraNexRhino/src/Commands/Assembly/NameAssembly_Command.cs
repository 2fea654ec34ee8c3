using System.Linq;
using RenraNex.Commands;
using RenraNex.Commands.Assemblies;
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNexRhino.Data;

namespace RenraNexRhino.Commands.Assembly
{
    public class NameAssembly_Command : RenraNexRhinoCommand
    {
        public NameAssembly_Command()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a refence in a static property.
            Instance = this;
        }

        ///<summary>The only instance of this command.</summary>
        public static NameAssembly_Command Instance { get; private set; }

        ///<returns>The command name as it appears on the Rhino command line.</returns>
        public override string EnglishName => "SFNameAssembly";

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            // Stays null on every early return; a command is handed back only with Result.Success.
            command = null;

            var prompt = "Select at least one member from each assembly to name";
            var result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var memberControls);

            if (result != Result.Success)
                return result;

            var gs = new GetString();
            gs.SetCommandPrompt("Enter a name for the assembly");

            if (gs.Get() != GetResult.String)
            {
                RhinoApp.WriteLine("No string was entered.");
                return Result.Failure;
            }

            var name = gs.StringResult();

            // Assembly ids are paired with their structure, so members are grouped by structure
            // first.
            var grouping = memberControls.GroupBy(m => m.RenraNexObject.StructureId);

            var compositeCommand = new CompositeCommand();

            foreach (var group in grouping)
            {
                // One rename per assembly: three picked members of one assembly still add a single
                // ModifyName.
                foreach (var assemblyId in group.Select(m => m.RenraNexObject.AssemblyId).Distinct())
                {
                    compositeCommand.Add(new ModifyName(group.Key, assemblyId, name));
                }
            }

            // Set only after every rename is added, so all go back as one composite change.
            command = compositeCommand;

            return Result.Success;
        }
    }
}
