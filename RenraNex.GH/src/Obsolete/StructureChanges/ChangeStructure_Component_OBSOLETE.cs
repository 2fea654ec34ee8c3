/*
 * Passes the structure change connected to its single input straight through as this component's
 * change. If the goo that GetData produced is null, null is returned; otherwise its Value is
 * returned.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using System;
using System.Drawing;

namespace RenraNex.GH.Obsolete.StructureChanges
{
    public class ChangeStructure_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public override Guid ComponentGuid => new Guid("10B1C56C-5979-4D14-9919-ACCC894DE1B0");

        public ChangeStructure_Component_OBSOLETE() : base("Change Structure", "Change", "Apply a change to a structure", "RenraNex", "05_Structures")
        {

        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            // This is a required input; it is the only one this component adds.
            pManager.AddParameter(new Change_Param<Structure>(), "Change", "C", "Change", GH_ParamAccess.item);
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            var c = new GH_Change<Structure>();
            // The result is not checked, so an unconnected input leaves c as a fresh
            // GH_Change<Structure>.
            DA.GetData(InOffset + 0, ref c);

            // The null test guards the Value read in case GetData assigned a null goo.
            return c == null ? null : c.Value;
        }
    }
}
