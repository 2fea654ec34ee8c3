/*
 * Builds a Rhino command that adds one operation to a member picked by the user. CreateCommand
 * takes the first selected member, then loops on a point prompt constrained to that member's
 * control curve, while the Type option list switches the operation prototype. A picked point
 * becomes a PointMemberIntersector inside an IntersectorOperationGenerator. The result is returned
 * as an AddOperations command for the member's structure rather than applied here.
 */
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators;
using RenraNex.Members.DetailGenerators.Intersectors;
using STUDIO.RhinoCommon.Extensions;
using RenraNexRhino.Data;
using System.Linq;

namespace RenraNexRhino.Commands.Member
{
    public class AddOperation_Command : RenraNexRhinoCommand
    {
        #region Statics
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed command object
        /// and is null before any has been built.
        /// </summary>
        private static AddOperation_Command _instance;
        #endregion

        public AddOperation_Command()
        {
            _instance = this;
        }

        public static AddOperation_Command Instance => _instance;

        public override string EnglishName => "SFAddOperation";

        protected override Result CreateCommand(Rhino.RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            // Object selection
            string prompt = "Select a member to add an operation to";
            // Any result other than Success is passed straight back with command still null.
            var objectCreationResult = new GetMemberObject().GetRenraNexObjects(prompt, 1, 1, out var memberBindings);
            if (objectCreationResult != Result.Success)
                return objectCreationResult;

            // Only the first binding is used: its curve constrains the pick, and its member
            // supplies the prototypes and structure id.
            RhinoControlBinding<RenraNex.Members.Member, CurveObject, MemberData> selectedMember = memberBindings.First();
            RenraNex.Members.Member member = selectedMember.RenraNexObject;

            // Get initial operation list from member type machine
            var operations = member.MemberType.GetOperationPrototypes();
            // Matches the option list's default index 0, and is null when the member type offers
            // no prototypes.
            var op = operations.FirstOrDefault();

            using (GetPoint getter = new GetPoint())
            {
                // Constrain 
                getter.Constrain(selectedMember.ControlObject.CurveGeometry, true);

                // Populate list options
                getter.AddOptionList("Type", operations.Select(t => t.Name), 0);

                // Wait for point, check for new selected operation
                getter.SetCommandPrompt("Please select the location for the new operation");
                // Choosing an option re-prompts with the new prototype. The loop ends on a point,
                // a non-Success command result such as Escape, or any other get result.
                while (true)
                {
                    var getResult = getter.Get();
                    if(getter.CommandResult() != Result.Success)
                        return getter.CommandResult();

                    if (getResult == GetResult.Point)
                    {
                        // Create new operation in selected point
                        PointMemberIntersector intersector = new PointMemberIntersector(getter.Point().ToStudioPoint3d());
                        IntersectorOperationGenerator opGenerator = new IntersectorOperationGenerator(op, intersector);
                        
                        // The command is keyed by structure id, not member id, and the single
                        // generator carries the picked point.
                        command = new AddOperations(member.StructureId, [opGenerator]);
                        return Result.Success;
                    }
                    else if (getResult == GetResult.Option)
                    {
                        // Get selected operation
                        int currentListIndex = getter.Option().CurrentListOptionIndex;
                        // Option indices follow the order of operations, so index 2 selects the
                        // third prototype.
                        op = operations[currentListIndex];
                    }
                    else
                        break;
                }
            }

            // Reached only when Get returns neither a point nor an option, so command is still
            // null.
            return Result.Success;
        }
    }
}
