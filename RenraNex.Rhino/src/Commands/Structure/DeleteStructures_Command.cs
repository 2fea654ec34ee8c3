/*
 * Removes whole structures: the user picks any member of each structure to delete, and the
 * distinct owning structures are gathered into one RemoveStructures command. A failed or cancelled
 * selection returns its result with no command.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Rhino.Data;
using RenraNex.Structures;
using System.Linq;

namespace RenraNex.Rhino.Commands.Structure
{
    public class DeleteStructures_Command : RenraNexRhinoCommand
    {
        public DeleteStructures_Command() => Instance = this;

        public static DeleteStructures_Command Instance { get; private set; }


        /// <summary>
        /// Resolves to "SFDeleteStructures".
        /// </summary>
        public override string EnglishName => "SF" + nameof(DeleteStructures_Command).Replace("_Command", string.Empty);
    
        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            string prompt = "Select at least one member from each structure to delete";

            var getObjectResult = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0,
                out var objects);
                
            if (getObjectResult != Result.Success)
                return getObjectResult;

            // Distinct keeps one entry per structure, so picking several members of one structure
            // still removes it once.
            var structures = objects.Select(m => m.RenraNexObject.Structure)
                .Distinct()
                .Select(s => s.Id);

            command = new RemoveStructures(structures.ToList() );

            return Result.Success;
        }
    }
}
