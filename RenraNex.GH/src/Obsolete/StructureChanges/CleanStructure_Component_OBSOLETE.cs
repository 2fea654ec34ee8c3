/*
 * Returns a CleanStructure change whose options decide whether unused member types and unused
 * connection types are removed. Both flags default to true and are optional.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Changes.Abstractions;
using RenraNex.Changes.Structures;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using System;
using System.Drawing;

namespace RenraNex.GH.Obsolete.StructureChanges
{
    public class CleanStructure_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public override Guid ComponentGuid => new Guid("e3ea9a15-97cc-41ce-bcab-fb6d19c2cea0");

        public CleanStructure_Component_OBSOLETE() : base("Clean Structure", "Clean", "Clean unused or invalid parts of a structure", "RenraNex", "05_Structures")
        {
            ShouldRegenerate = false;
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            // The parameter default and the local initial value are both true, so an unconnected
            // input keeps the removal on.
            pManager.AddBooleanParameter("Remove Unused Member Types", "MT", "If true, removes member types that are not used in the structure", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Remove Unused Connection Types", "CT", "If true, removes connection types that are not used in the structure", GH_ParamAccess.item, true);
            pManager[InOffset + 0].Optional = true;
            pManager[InOffset + 1].Optional = true;
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            bool removeUnusedMemberTypes = true;
            bool removeUnusedConnectionTypes = true;

            // The results are ignored, because a failed read leaves the true initial values in
            // place.
            DA.GetData(InOffset + 0, ref removeUnusedMemberTypes);
            DA.GetData(InOffset + 1, ref removeUnusedConnectionTypes);

            // The object initializer runs after the constructor, so the two input flags override
            // whatever the constructor set for those two properties; the two true constructor
            // arguments are kept as given.
            return new CleanStructure(
                new CleanStructureOptions(true, true)
                {
                    RemoveUnusedMemberTypes = removeUnusedMemberTypes,
                    RemoveUnusedConnectionTypes = removeUnusedConnectionTypes,
                });
        }
    }
}
