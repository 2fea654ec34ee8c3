/*
 * Builds one composite command that adds an operation to the selected members for each picked
 * planar surface. The members must share a machine, because the operation prototypes come from the
 * first member's type. Each picked surface that yields a plane becomes a plane intersector paired
 * with the currently chosen prototype. That list of changes is wrapped in one AddOperations
 * command per structure the members belong to, and the commands are combined into a
 * CompositeCommand.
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
using Curve = Rhino.Geometry.Curve;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Changes.Members;
using RenraNex.Rhino.Data;

namespace RenraNex.Rhino.Commands.Member
{
  public class AddOperationsOnPlanes_Command : RenraNexRhinoCommand
  {
    public AddOperationsOnPlanes_Command()
    {
      Instance = this;
    }

    public static AddOperationsOnPlanes_Command Instance { get; private set; }
    public override string EnglishName => "SFAddOperationsOnPlanes";
    protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
    {
      command = null;

      // Get the members
      string prompt = "Select members to add an operations to";
      Result getResult = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out List<RhinoControlBinding<RenraNex.Members.Member, CurveObject, MemberData>> members);

      if (getResult != Result.Success)
        return getResult;

      // For example, members on two different machines give a distinct count of 2, and the command
      // stops with Failure before any surface is asked for.
      if (members.Select(o => o.RenraNexObject.MemberType.Machine).Distinct().Count() > 1)
      {
        RhinoApp.WriteLine($"All members must share the same machine for command {EnglishName}.");
        return Result.Failure;
      }

      var prototypes = members.First().RenraNexObject.MemberType.GetOperationPrototypes();
      var prototype = prototypes.FirstOrDefault();

      using (var go = new GetObject())
      {
        // Unlike the curve variant, preselection stays enabled here; the Surface filter limits
        // which objects can be accepted.
        go.GeometryFilter = ObjectType.Surface;

        var typeOption = go.AddOptionList("Type", prototypes.Select(t => t.Name), 0);

        go.SetCommandPrompt("Please select planar surfaces for the new operations");

        while (true)
        {
          // At least one surface must be picked, and there is no upper limit.
          GetResult res = go.GetMultiple(1, 0);
          if (go.CommandResult() != Result.Success)
            return go.CommandResult();

          else if (res == GetResult.Object)
          {
            //Locate the base planes and intersectors
            ObjRef[] objs = go.Objects();
            var planeOperations = new List<AddOperation>();

            foreach (ObjRef obj in objs)
            {
              var surface = obj.Surface();
              // Only surfaces that TryGetPlane reports as planar become operations. Other
              // surfaces, and references with no surface, are skipped without a message, so
              // picking only curved surfaces gives an empty list that is still wrapped in
              // commands.
              if (surface != null && surface.TryGetPlane(out var plane))
              {
                var intersector = new PlaneMemberIntersector(plane.ToStudioPlane());
                var intersectorChange = new AddOperation(prototype, intersector);
                planeOperations.Add(intersectorChange);
              }
            }

            // One AddOperations command is created per structure, each receiving the same list of
            // plane operations. Members in structures A, A and B give two commands.
            var membersByStructure = members.GroupBy(m => m.RenraNexObject.StructureId);
            var commands = new List<ICommand>();
            foreach (var structureGroup in membersByStructure)
            {
              commands.Add(new AddOperations(structureGroup.Key, planeOperations));
            }

            command = new CompositeCommand(commands);

            break; //Success
          }
          else if (res == GetResult.Option)
          {
            var selectedType = go.Option().CurrentListOptionIndex;
            prototype = prototypes[selectedType];

            //Once a left click is hit restart
          }
          else
            break;
        }
      }


      // When the loop ends without an object result, command is still null.
      return Result.Success;
    }
  }
}
