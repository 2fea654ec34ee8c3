/*
 * Builds an undoable command that adds one operation to a single member at a picked point. The
 * user selects a member, then picks a location on its control curve, and can switch between the
 * operation prototypes offered by the member's type through an option list. The picked point
 * becomes a point intersector. Paired with the chosen prototype, it forms the change that is
 * wrapped in an AddOperations command for the member's structure.
 */
using STUDIO.RhinoCommon.Extensions;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Operations;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using Curve = Rhino.Geometry.Curve;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Rhino.Data;

namespace RenraNex.Rhino.Commands.Member
{
  public class AddOperation_Command : RenraNexRhinoCommand
  {
    private static AddOperation_Command _instance;
    public AddOperation_Command()
    {
      _instance = this;
    }
    public static AddOperation_Command Instance
    {
      get { return _instance; }
    }
    public override string EnglishName => "SFAddOperation";
    protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
    {
      command = null;

      // Get the member
      string prompt = "Select a member to add an operation to";
      // The member chosen here supplies both the curve that constrains picking and the list of
      // prototypes.
      Result getResult = new GetMemberObject().GetRenraNexObjects(prompt, 1, 1, out List<RhinoControlBinding<RenraNex.Members.Member, CurveObject, MemberData>> members);

      if (getResult != Result.Success)
        return getResult;

      var binding = members.First();
      var member = binding.RenraNexObject;

      var prototypes = member.MemberType.GetOperationPrototypes();
      // Index 0 of the Type option list below matches this default, so the variable and the
      // displayed choice start out in agreement.
      var prototype = prototypes.FirstOrDefault();

      using (var go = new GetPoint())
      {
        // Point picking is constrained to the member's control curve, so the intersector's point
        // relates to that member.
        go.Constrain(binding.ControlObject.CurveGeometry, true);

        var typeOption = go.AddOptionList("Type", prototypes.Select(t => t.Name), 0);

        go.SetCommandPrompt("Please select the location for the new operation");
        while (true)
        {
          GetResult res = go.Get();
          // This is checked before the result kind, so a cancelled or failed pick returns its
          // result straight away.
          if (go.CommandResult() != Result.Success)
            return go.CommandResult();

          else if (res == GetResult.Point)
          {
            var intersector = new PointMemberIntersector(go.Point().ToStudioPoint3d());
            var intersectorChange = new Changes.Members.AddOperation(prototype, intersector);

            command = new AddOperations(member.StructureId, new List<Changes.Members.AddOperation>(1) { intersectorChange });

            break; //Success
          }
          else if (res == GetResult.Option)
          {
            // Choosing a Type only swaps the prototype; the loop then asks for the point again.
            var selectedType = go.Option().CurrentListOptionIndex;
            prototype = prototypes[selectedType];

            //Once a left click is hit restart
          }
          else
            break;
        }
      }


      // Any result other than a point or an option ends the loop with command still null, yet
      // Success is returned.
      return Result.Success;
    }
  }
}
