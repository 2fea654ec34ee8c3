/*
 * Reads a required list of assemblies and returns a RegenerateAssemblies change for them, or null
 * when the list cannot be read.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Collections;
using System;
using System.Collections.Generic;
using System.Drawing;
using STUDIO.Core.Changes.Abstractions;
using RenraNex.Changes;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Changes.Structures;
using System.Linq;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Assemblies;

namespace RenraNex.GH.Obsolete.StructureChanges
{
  [Obsolete]
  public class RegenerateAssemblies_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
  {
    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    public override Guid ComponentGuid => new Guid("F17F08E6-FF52-4299-919B-F9DFCA9C7264");

    public RegenerateAssemblies_Component_OBSOLETE() : base(
      "Regenerate Assemblies",
      "GenAssemblies",
      "Regenerate the assemblies in a structure",
      "RenraNex",
      "05_Structures")
    { }

    protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Assembly_Param(), "Assemblies", "A", "Assemblies", GH_ParamAccess.list);
    }

    protected override IChange<Structure> GetChange(IGH_DataAccess DA)
    {
      List<GH_Assembly> assemblies = new List<GH_Assembly>();
      // Without assemblies no change is built, and null is returned in place of a change.
      if (!DA.GetDataList(InOffset, assemblies)) return null;

      // OfType drops null values and any value that is not an IAssembly, so [a, null, b] becomes
      // [a, b]. The sequence is lazy and is evaluated only when it is enumerated.
      return new RegenerateAssemblies(assemblies.Select(a => a.Value).OfType<IAssembly>());
    }
  }
}
