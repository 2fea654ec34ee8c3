using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Render;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Model;
using RenraNexRhino.Data;

namespace RenraNexRhino.Commands.Structure
{
    /// <summary>
    /// Turns a selection of members into one GenerateAssemblies command per structure, grouped into
    /// a single composite command.
    /// </summary>
    public class GenerateAssemblies_Command : RenraNexRhinoCommand
    {
        public GenerateAssemblies_Command()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a refence in a static property.
            Instance = this;
        }

        /// <summary>The only instance of this command.</summary>
        public static GenerateAssemblies_Command Instance
        {
            get; private set;
        }

        public override string EnglishName => "SFGenerateAssemblies";

        /// <summary> Get input and create command instance.  Override to create custom input logic. </summary>
        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            string prompt = "Select at least one member from each structure to generate assemblies";

            // At least one member must be picked; a cancelled or failed pick returns its result
            // unchanged and leaves command null.
            var result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var memberBindings);

            if (result != Result.Success)
                return result;

            // Distinct runs on the structure objects before taking Id, so picking several members
            // of one structure still yields one GenerateAssemblies for it.
            var structIDs = memberBindings.Select(m => m.RenraNexObject.Structure).Distinct().Select(s => s.Id);

            var commands = new List<ICommand>();

            foreach(var id in structIDs)
                commands.Add(new GenerateAssemblies(id));

            command = new CompositeCommand(commands);
            
            return Result.Success;
        }
    }
}
