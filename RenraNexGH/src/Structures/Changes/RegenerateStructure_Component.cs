/*
 * Emits a new RegenerateStructure change on every solve. It registers no inputs of its own, so
 * GetChange reads nothing from DA.
 */
using Grasshopper.Kernel;
using RenraNex.Commands;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using System.Drawing;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Structures.Changes
{
    public class RegenerateStructure_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override System.Guid ComponentGuid => new System.Guid("4FF1B1A8-671C-48D4-AC7E-2339933B1F20");

        public RegenerateStructure_Component() : base("Regenerate Structure",
            "Regen",
            "Resove a structure and regenerate all details",
            "RenraNex",
            "05_Structures"
            )
        {
            // Sets the inherited ShouldRegenerate flag to false, as the order and
            // remove-operations components also do.
            ShouldRegenerate = false;
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            // A fresh instance is created on each call, so no change object is shared between
            // solves.
            return new RegenerateStructure();
        }
    }
}
