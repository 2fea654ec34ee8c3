/*
 * Builds one composite command that adds an operation to the selected members for each picked
 * curve. After the members are chosen and checked to share a single machine, the operation
 * prototypes come from the first member's type. The user picks one or more curves, optionally
 * switching prototype first, and each curve becomes a curve intersector paired with the current
 * prototype. The same list of changes is then wrapped in one AddOperations command per structure
 * the members belong to, and these are combined into a CompositeCommand.
 */
using STUDIO.RhinoCommon.Extensions;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Commands.Members;
using RenraNex.Commands.Structures;
using RenraNex.Operations;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using Curve = STUDIO.Core.Geometry.Curve;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Changes.Members;
using RenraNex.Rhino.Data;

namespace RenraNex.Rhino.Commands.Member
{
  public class AddOperationsOnCurves_Command : RenraNexRhinoCommand
  {
    public AddOperationsOnCurves_Command()
    {
      Instance = this;
    }

    public static AddOperationsOnCurves_Command Instance { get; private set; }
    public override string EnglishName => "SFAddOperationsOnCurves";
    protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
    {
      command = null;

      // Get the members
      string prompt = "Select members to add an operations to";
      Result getResult = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out List<RhinoControlBinding<RenraNex.Members.Member, CurveObject, MemberData>> members);

      if (getResult != Result.Success)
        return getResult;

      // Prototypes are read from the first member alone, so all members must share a machine.
      // Members on two different machines give a distinct count of 2, and the command fails.
      if (members.Select(o => o.RenraNexObject.MemberType.Machine).Distinct().Count() > 1)
      {
        RhinoApp.WriteLine($"All members must share the same machine for command {EnglishName}.");
        return Result.Failure;
      }

      var prototypes = members.First().RenraNexObject.MemberType.GetOperationPrototypes();
      var prototype = prototypes.FirstOrDefault();

      using (GetObject go = new GetObject())
      {
        // With preselection disabled, the user must pick the curves fresh rather than reusing
        // objects already selected, such as the members just chosen.
        go.DisablePreSelect();
        go.GeometryFilter = ObjectType.Curve;

        var typeOption = go.AddOptionList("Type", prototypes.Select(t => t.Name), 0);

        go.SetCommandPrompt("Please select the curve for the new operations");

        while (true)
        {
          // A minimum of 1 and a maximum of 0 means at least one curve, with no upper limit.
          GetResult res = go.GetMultiple(1, 0);
          if (go.CommandResult() != Result.Success)
            return go.CommandResult();

          else if (res == GetResult.Object)
          {
            //Locate the base curves and intersectors
            var curves = go.Objects().Select(obj => obj.Curve().ToStudioCurve());
            var curveOperations = new List<AddOperation>();
            foreach (Curve curve in curves)
            {
              var intersector = new CurveMemberIntersector(curve);
              var intersectorChange = new AddOperation(prototype, intersector);

              curveOperations.Add(intersectorChange);
            }
            // Only the structure id reaches AddOperations, so the operations are added per
            // structure. Members in structures A, A and B give two commands, both holding the same
            // list of curve operations.
            var membersByStructure = members.GroupBy(m => m.RenraNexObject.StructureId);
            var commands = new List<ICommand>();
            foreach (var structureGroup in membersByStructure)
            {
              commands.Add(new AddOperations(structureGroup.Key, curveOperations));
            }
              
            command = new CompositeCommand(commands);

            break; //Success
          }
          else if (res == GetResult.Option)
          {
            var selectedType = go.Option().CurrentListOptionIndex;
            // Switching prototype after some curves have been highlighted restarts the pick;
            // curves already converted are not affected, because conversion happens only on the
            // Object result.
            prototype = prototypes[selectedType];

            //Once a left click is hit restart
          }
          else
            break;
        }
      }


      // If the loop ends without curves being picked, command stays null here.
      return Result.Success;
    }
  }
}
