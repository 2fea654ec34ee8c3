/*
 * Lets the user pick members in Rhino, reduces them to the distinct structures they belong to, and
 * returns one CombineStructures command over those structure ids with the name "CombinedS". A
 * failed or cancelled selection returns its result with no command.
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
    public class CombineStructures_Command : RenraNexRhinoCommand
    {
        public CombineStructures_Command() => Instance = this;

        public static CombineStructures_Command Instance { get; private set; }


        /// <summary>
        /// Resolves to "SFCombineStructures": the "_Command" suffix is stripped from the class name
        /// and "SF" is prefixed.
        /// </summary>
        public override string EnglishName => "SF" + nameof(CombineStructures_Command).Replace("_Command", string.Empty);
    
        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            string prompt = "Select at least one member from each structure to combine";

            var getObjectResult = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0,
                out var objects);
                
            if (getObjectResult != Result.Success)
                return getObjectResult;

            // Picked members of one structure collapse to a single id here, so picking three
            // members from two structures yields two ids.
            var structures = objects.Select(m => m.RenraNexObject.Structure)
                .Distinct()
                .Select(s => s.Id);

            command = new CombineStructures(structures.ToList(), "CombinedS");

            return Result.Success;
        }
    }
}
