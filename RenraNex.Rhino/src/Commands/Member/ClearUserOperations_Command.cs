/*
 * Builds a composite command that clears user operations from the selected members. It creates one
 * ClearUserOperations command per structure, holding the ids of that structure's selected members.
 */
using Rhino.Commands;
using Rhino.DocObjects;
using RenraNex.Commands;
using RenraNex.Commands.Members;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using Curve = Rhino.Geometry.Curve;
using RenraNex.Rhino.Data;
using Rhino;

namespace RenraNex.Rhino.Commands.Member
{
  public class ClearUserOperations_Command : RenraNexRhinoCommand
  {
    public ClearUserOperations_Command()
    {
      Instance = this;
    }

    public static ClearUserOperations_Command Instance { get; private set; }
    public override string EnglishName => "SFClearUserOperations";
    protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
    {
      command = null;

      // Get the member
      string prompt = "Select members to clear user operations";
      Result getResult = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out List<RhinoControlBinding<RenraNex.Members.Member, CurveObject, MemberData>> members);

      if (getResult != Result.Success)
        return getResult;

      // For example, members m1 and m2 in structure S1 and m3 in structure S2 give two commands:
      // S1 with [m1, m2] and S2 with [m3].
      var structures = members.GroupBy(m => m.RenraNexObject.StructureId);

      List<ICommand> commands = new List<ICommand>();
      foreach (var structure in structures)
      {
        commands.Add(new ClearUserOperations(structure.Key, structure.Select(m => m.RenraNexObject.Id).ToList()));
      }

      // Undo and redo act on the combined set of per-structure clears through this single command.
      command = new CompositeCommand(commands);

      return Result.Success;
    }
  }
}
