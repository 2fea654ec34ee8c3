/*
 * Splits a Frame back into its name, member ids and plane, the same three values Create Frame
 * takes. Null propagation on the frame means an empty wrapper yields null outputs instead of
 * throwing. The component is hidden and placed in the secondary ribbon tier.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.GH.Utility;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Assemblies
{
    public class DeconstructFrame_Component : STUDIOLicensedComponent
    {
        public DeconstructFrame_Component() : base("Deconstruct Frame", "DeFrame", "Desconsctruct a frame", "RenraNex", "03_Assemblies")
        {
            Hidden = true;
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Frame_Param(), "Frame", "F", "Frame to deconstruct", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of the frame", GH_ParamAccess.item);
            pManager.AddParameter(new Guid_Param(), "Member IDs", "M", "IDs of members contained in the frame", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Plane", "P", "Frame plane", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The new GH_Frame is only a starting value; GetData replaces it with the incoming
            // wrapper.
            var ghFrame = new GH_Frame();
            if (!DA.GetData(0, ref ghFrame)) return;

            // If the wrapper or its Value is null, frame is null and each output below receives
            // null.
            var frame = ghFrame?.Value;

            DA.SetData(0, frame?.Name);
            DA.SetDataList(1, frame?.MemberIds);
            // The Studio plane is converted back to a Rhino plane for the plane output.
            DA.SetData(2, frame?.Plane.ToRhinoPlane());
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("cfef0f87-e294-494e-b4b9-ebf801340df2");
    }
}
