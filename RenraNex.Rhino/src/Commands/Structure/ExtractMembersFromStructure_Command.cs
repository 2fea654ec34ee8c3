/*
 * Pulls the picked members out of their structures. After a successful selection, the members are
 * grouped by structure id, and each group gives one ExtractMembersFromStructure command with that
 * structure's member ids. All of these are wrapped in a single CompositeCommand. A failed or
 * cancelled selection returns its result and leaves the command null.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Members;
using RenraNex.Rhino.Data;
using RenraNex.Structures;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Rhino.Commands.Structure
{
    public class ExtractMembersFromStructure_Command : RenraNexRhinoCommand
    {
        public ExtractMembersFromStructure_Command() => Instance = this;

        public static ExtractMembersFromStructure_Command Instance { get; private set; }


        /// <summary>
        /// Resolves to "SFExtractMembersFromStructure": the class name without "_Command", prefixed
        /// with "SF".
        /// </summary>
        public override string EnglishName => "SF" + nameof(ExtractMembersFromStructure_Command).Replace("_Command", string.Empty);
    
        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            string prompt = "Select members to extract";

            var getObjectResult = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0,
                out var objects);
                
            if (getObjectResult != Result.Success)
                return getObjectResult;

            // Grouping ties each sub-command to exactly one structure id.
            var groupedMembers = objects.GroupBy(m => m.RenraNexObject.StructureId);

            var commands = new List<ICommand>();

            foreach (var structure in groupedMembers)
            {
                commands.Add(new ExtractMembersFromStructure(structure.Key, structure.Select(m => m.RenraNexObject.Id)));
            }

            command = new CompositeCommand(commands);


            return Result.Success;
        }
    }
}
