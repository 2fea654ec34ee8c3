/*
 * Builds a Rhino command that adds one chosen operation to the selected members, with one
 * generator for each picked curve. All selected members must share one machine, because the
 * operation prototypes are read only from the first member's type. A curve prompt with a Type
 * option list then loops: an option switches the prototype, and a curve pick turns each curve into
 * a CurveMemberIntersector wrapped in an IntersectorOperationGenerator. The generators are
 * returned as one AddOperations command per structure, combined in a CompositeCommand so the
 * caller runs them together.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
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
    public class AddOperationsOnCurves_Command : RenraNexRhinoCommand
    {
        public AddOperationsOnCurves_Command()
        {
            // Instance returns the last constructed command object and stays null until the
            // constructor has run.
            Instance = this;
        }

        public static AddOperationsOnCurves_Command Instance { get; private set; }

        public override string EnglishName => "SFAddOperationsOnCurves";

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            // Object selection
            string prompt = "Select members to add an operations to";
            // Minimum 1 and maximum 0 request one or more members. A non-Success result returns
            // with command still null.
            var objectCreationResult = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var memberBindings);
            if (objectCreationResult != Result.Success)
                return objectCreationResult;

            // Check number of machines
            int machineCount = memberBindings.Select(o => o.RenraNexObject.MemberType.Machine).Distinct().Count();
            // Distinct uses the machines' default equality, so two members count as one machine
            // only when their Machine values compare equal.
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
                // Without this, an existing selection could be taken as the curve input instead of
                // waiting for a fresh pick.
                getter.DisablePreSelect();
                getter.GeometryFilter = ObjectType.Curve;

                // Populate list options
                getter.AddOptionList("Type", operations.Select(t => t.Name), 0);

                // Wait for curves, check for new selected operation
                getter.SetCommandPrompt("Please select the curve for the new operations");
                while (true)
                {
                    // GetMultiple(1, 0) accepts at least one curve with no upper limit.
                    var getResult = getter.GetMultiple(1, 0);
                    if (getter.CommandResult() != Result.Success)
                        return getter.CommandResult();

                    if (getResult == GetResult.Object)
                    {
                        // Create new operation on curves
                        var curves = getter.Objects().Select(obj => obj.Curve().ToStudioCurve());
                        List<IntersectorOperationGenerator> operationGenerators = new List<IntersectorOperationGenerator>();
                        foreach (var curve in curves)
                        {
                            CurveMemberIntersector intersector = new CurveMemberIntersector(curve);
                            // Every generator uses the same op, the prototype selected when the
                            // curves were picked.
                            IntersectorOperationGenerator opGenerator = new IntersectorOperationGenerator(op, intersector);
                            operationGenerators.Add(opGenerator);
                        }

                        // Members of the same structure share the same command
                        var memberBindingQuery = memberBindings.GroupBy(m => m.RenraNexObject.StructureId);
                        List<ICommand> commands = new List<ICommand>();
                        foreach (var structureGroup in memberBindingQuery)
                            commands.Add(new AddOperations(structureGroup.Key, operationGenerators));

                        command = new CompositeCommand(commands);
                        return Result.Success;
                    }
                    else if (getResult == GetResult.Option)
                    {
                        // Get selected operation
                        int currentListIndex = getter.Option().CurrentListOptionIndex;
                        // Updates the prototype and loops to ask for curves again.
                        op = operations[currentListIndex];
                    }
                    else
                        break;
                }
            }

            // Reached only when GetMultiple returns neither objects nor an option, so command is
            // still null.
            return Result.Success;
        }
    }
}
