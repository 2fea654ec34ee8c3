/*
 * Command that asks the user to pick members, then selects in the view every assembly holding at
 * least one of them. Each picked member's structure id and assembly id are looked up in the active
 * project, repeats are dropped, and the views are redrawn.
 */
using Rhino;
using Rhino.Commands;
using RenraNex.Assemblies;
using RenraNex.Model;
using RenraNex.Projects;
using RenraNex.Rhino.Core;
using RenraNex.Rhino.Data;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Rhino.Commands.Utility
{
  public class SelectAssemblies_Command : Command
  {
    public SelectAssemblies_Command()
    {
      Instance = this;
    }

    public static SelectAssemblies_Command Instance { get; private set; }

    public override string EnglishName => "SFSelAssemblies";

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      var prompt = "Select at least one member from each assembly to select";

      var result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var members);

      if (result != Result.Success)
        return result;

      var assemblies = new List<IAssembly>();

      foreach (var memberBinding in members)
      {
        var assembly = RenraNexProject.ActiveProject.Structures[memberBinding.RenraNexObject.StructureId]
          .Assemblies[memberBinding.RenraNexObject.AssemblyId];

        assemblies.Add(assembly);
      }

      // Distinct collapses assemblies reached through several picked members, so three picks from
      // one assembly select it once.
      RenraNexRhinoPlugIn.RhinoViewModel.SelectRenraNexObjectsInView(assemblies.Distinct());
      RhinoDoc.ActiveDoc.Views.Redraw();

      return Result.Success;
    }
  }
}
