/*
 * Returns a fixed RegenerateStructure change with both constructor flags set to true; it declares
 * no inputs of its own, so only the inherited ones apply.
 */
using Grasshopper.Kernel;
using Rhino.Collections;
using System;
using System.Drawing;
using STUDIO.Core.Changes.Abstractions;
using RenraNex.Structures;
using RenraNex.Changes.Structures;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Obsolete.StructureChanges
{
  [Obsolete]
  public class RegenerateStructure_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
  {
    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    public override Guid ComponentGuid => new Guid("4FF1B1A8-671C-48D4-AC7E-2339933B1F20");

    public RegenerateStructure_Component_OBSOLETE() : base(
      "Regenerate Structure",
      "Regen",
      "Resove a structure and regenerate all details",
      "RenraNex",
      "05_Structures")
    {
      // ShouldRegenerate is turned off here, even though the returned change is itself a
      // RegenerateStructure.
      ShouldRegenerate = false;
    }

    protected override IChange<Structure> GetChange(IGH_DataAccess DA)
    {
      // The change does not depend on DA, so the same change is built on every solve.
      return new RegenerateStructure(true, true);
    }
  }
}
