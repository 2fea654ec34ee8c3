/*
 * Removes the picked members from their structures. Members are grouped by structure id, and one
 * RemoveMembers command per structure, carrying that structure's member ids, is added to a
 * CompositeCommand that is returned as the result.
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
using System.Linq;

namespace RenraNex.Rhino.Commands.Structure
{
    public class DeleteMembers_Command : RenraNexRhinoCommand
    {
        public DeleteMembers_Command() => Instance = this;

        public static DeleteMembers_Command Instance { get; private set; }


        public override string EnglishName => "SF" + nameof(DeleteMembers_Command).Replace("_Command", string.Empty);

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            string prompt = "Select members to delete";

            var getObjectResult = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0,
                out var objects);
                
            if (getObjectResult != Result.Success)
                return getObjectResult;

            // Example: two members of S1 and one of S2 produce two RemoveMembers commands, holding
            // two ids and one id.
            var groupedMembers = objects.GroupBy(m => m.RenraNexObject.StructureId);

            var composite = new CompositeCommand();

            foreach (var structure in groupedMembers)
            {
                composite.Add(new RemoveMembers
                    (
                        structure.Key,
                        structure.Select(m => m.RenraNexObject.Id).ToList()
                    ));
            }

            command = composite;

            return Result.Success;
        }
    }
}
