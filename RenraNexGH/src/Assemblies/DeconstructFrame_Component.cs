/*
 * Splits a Frame back into its name, member IDs and plane, reversing frame creation. The stored
 * plane is converted back into a Rhino plane for output.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using System.Runtime.Remoting;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNexGH.Assemblies
{
    public class DeconstructFrame_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public DeconstructFrame_Component() : base("Deconstruct Frame", "DeFrame", "Desconsctruct a frame", "RenraNex", "03_Assemblies")
        {
            this.Hidden = true;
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
            // The null-conditional reads below let a wrapper with no inner frame yield null
            // outputs instead of throwing.
            GH_Frame goo = new GH_Frame();

            if (!DA.GetData(0, ref goo)) return;

            Frame frame = goo?.Value;

            DA.SetData(0, frame?.Name);
            DA.SetDataList(1, frame?.MemberIds);
            // When the frame is null the whole chain short-circuits to null, so the plane output
            // stays empty.
            DA.SetData(2, frame?.Plane.ToRhinoPlane());
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("cfef0f87-e294-494e-b4b9-ebf801340df2");
    }
}
