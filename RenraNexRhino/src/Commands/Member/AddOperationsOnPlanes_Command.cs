/*
 * Builds a Rhino command that adds one chosen operation to the selected members, with one
 * generator for each picked planar surface. All selected members must share one machine, because
 * the prototypes are read from the first member's type. A surface prompt with a Type option list
 * then loops: an option switches the prototype, and a pick turns each planar surface into a
 * PlaneMemberIntersector wrapped in an IntersectorOperationGenerator. The generators are returned
 * as one AddOperations command per structure, combined in a CompositeCommand.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Commands.Members;
using RenraNex.Commands.Structures;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Operations;
using STUDIO.RhinoCommon.Extensions;
using RenraNexRhino.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexRhino.Commands.Member
{
    public class AddOperationsOnPlanes_Command : RenraNexRhinoCommand
    {
        public AddOperationsOnPlanes_Command()
        {
            // Instance returns the last constructed command object and is null until the
            // constructor has run.
            Instance = this;
        }

        public static AddOperationsOnPlanes_Command Instance { get; private set; }

        public override string EnglishName => "SFAddOperationsOnPlanes";

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            // Object selection
            string prompt = "Select members to add an operations to";
            // Requests one or more members. A non-Success result returns immediately with command
            // still null.
            var objectCreationResult = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var memberBindings);
            if (objectCreationResult != Result.Success)
                return objectCreationResult;

            // Check number of machines
            int machineCount = memberBindings.Select(o => o.RenraNexObject.MemberType.Machine).Distinct().Count();
            // Distinct counts machines by their default equality, so members whose Machine values
            // differ end the command with Result.Failure.
            if (machineCount > 1)
            {
                RhinoApp.WriteLine($"All members must share the same machine for command {EnglishName}.");
                return Result.Failure;
            }

            // Get initial operation list from member type machine, arbitrary count from member[0]
            List<IOperation> operations = memberBindings.First().RenraNexObject.MemberType.GetOperationPrototypes();
            IOperation op = operations.FirstOrDefault();

            using (GetObject getter = new GetObject())
            {
                // Pre-selection is not disabled here, unlike the curve variant.
                getter.GeometryFilter = ObjectType.Surface;

                // Populate list options
                getter.AddOptionList("Type", operations.Select(t => t.Name), 0);

                // Wait for surfaces, check for new selected operation
                getter.SetCommandPrompt("Please select planar surfaces for the new operations");
                while (true)
                {
                    // At least one surface, with no upper limit.
                    var getResult = getter.GetMultiple(1, 0);
                    if (getter.CommandResult() != Result.Success)
                        return getter.CommandResult();

                    if (getResult == GetResult.Object)
                    {
                        var objRefs = getter.Objects();

                        // Create new operation on planes

                        List<IntersectorOperationGenerator> operationGenerators = new List<IntersectorOperationGenerator>();
                        foreach(var obj in objRefs)
                        {
                            var surf = obj.Surface();
                            // Null surfaces and surfaces that TryGetPlane cannot fit to a plane
                            // are skipped without a message. If every pick fails this test, each
                            // structure gets an empty generator list.
                            if (surf is not null && surf.TryGetPlane(out Plane plane))
                            {
                                // The Rhino plane is converted to the core library's plane type
                                // before the intersector is built.
                                PlaneMemberIntersector intersector = new PlaneMemberIntersector(plane.ToStudioPlane());
                                IntersectorOperationGenerator opGenerator = new IntersectorOperationGenerator(op, intersector);
                                operationGenerators.Add(opGenerator);
                            }
                        }

                        // Members of the same structure share the same command
                        var memberBindingQuery = memberBindings.GroupBy(m => m.RenraNexObject.StructureId);
                        List<ICommand> commands = new List<ICommand>();
                        foreach (var structureGroup in memberBindingQuery)
                            commands.Add(new AddOperations(structureGroup.Key, operationGenerators));

                        // The commands are wrapped so the caller runs them together.
                        command = new CompositeCommand(commands);
                        return Result.Success;
                    }
                    else if (getResult == GetResult.Option)
                    {
                        // Get selected operation
                        int currentListIndex = getter.Option().CurrentListOptionIndex;
                        // Switches the prototype and loops to ask for surfaces again.
                        op = operations[currentListIndex];
                    }
                    else
                        break;
                }
            }

            // Reached only when GetMultiple returns neither objects nor an option, leaving command
            // null.
            return Result.Success;
        }
    }
}
