/*
 * Grasshopper component that builds a SetProperties change carrying an optional name and display
 * color for a RenraNex object. Both inputs are registered as optional, and GetChange passes
 * whatever was supplied, or null, into the change.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.Commands;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using RenraNex.Projects;
using RenraNex.Projects.Changes;
using STUDIO.Core.DataStructures.Attributes;
using System;
using System.Drawing;

namespace RenraNexGH.SFObjects.Changes
{
    public class SetObjectProperties_Component : RenraNexObjectChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        public override Guid ComponentGuid => new Guid("AEBAF15D-8A82-416E-BFE8-B63BAA1FF5D9");

        public SetObjectProperties_Component() : base("Set Properties", "SetProps", "Set properties of a RenraNex object", "RenraNex", "00_Params")
        {
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name for the object", GH_ParamAccess.item);
            pManager.AddColourParameter("Color", "C", "Display color for the object", GH_ParamAccess.item);
            // These offsets match the reads in GetChange. Marking them optional lets the component
            // run with either input or both unconnected.
            pManager[InOffset].Optional = true;
            pManager[InOffset + 1].Optional = true;
        }

        protected override IChange<IRenraNexObject> GetChange(IGH_DataAccess DA)
        {
            var name = (string)null;
            Color? color = null;

            // The GetData results are discarded, so an unconnected input leaves name or color
            // null. With only a color supplied, the change has Name null and Color set.
            _ = DA.GetData(InOffset, ref name);
            _ = DA.GetData(InOffset + 1, ref color);

            return new SetProperties()
            {
                Name = name,
                Color = color,
            };
        }
    }
}
