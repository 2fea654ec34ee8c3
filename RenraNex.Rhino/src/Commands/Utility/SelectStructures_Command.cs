/*
 * Command that selects every structure holding at least one picked member. It collects the
 * members' structure ids, removes repeats, looks each one up in the view model's active project,
 * selects them in the view and redraws.
 */
using Rhino;
using Rhino.Commands;
using RenraNex.Rhino.Data;
using System.Linq;

namespace RenraNex.Rhino.Commands.Utility
{
  public class SelectStructures_Command : Command
  {
    public SelectStructures_Command()
    {
      Instance = this;
    }

    public static SelectStructures_Command Instance { get; private set; }

    public override string EnglishName => "SFSelStructures";

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      var prompt = "Select at least one member from each structure to select";

      var result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var members);

      if (result != Result.Success)
        return result;

      var structureIds = members.Select(m => m.RenraNexObject.StructureId).Distinct();
      var vm = RenraNexRhinoPlugIn.RhinoViewModel;

      // LINQ Select is deferred, so these lookups run only when the sequence is enumerated.
      var structures = structureIds.Select(id => vm.ActiveProject.Structures[id]);
      vm.SelectRenraNexObjectsInView(structures);

      RhinoDoc.ActiveDoc.Views.Redraw();
      return Result.Success;
    }
  }
}
