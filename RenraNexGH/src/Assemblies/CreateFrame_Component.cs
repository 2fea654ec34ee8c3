/*
 * Builds a single Frame from a name, a list of member IDs and a plane, then wraps it for
 * Grasshopper output. All three inputs are required. The Rhino plane is converted into the
 * library's plane type before it is stored on the frame.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Remoting;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNexGH.Assemblies
{
    public class CreateFrame_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public CreateFrame_Component() : base("Create Frame", "Frame", "Create a frame of coplanar members", "RenraNex", "03_Assemblies")
        {
            // Hidden switches off this component's viewport preview by default.
            this.Hidden = true;
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Frame name", GH_ParamAccess.item);
            pManager.AddParameter(new Guid_Param(), "Members/IDs", "M", "Members or IDs of members to be included in the frame.", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Plane", "P", "Frame Plane", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Frame_Param(), "Frame", "F", "Frame", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = string.Empty;
            List<Guid> memberIds = new List<Guid>();
            Plane plane = Plane.Unset;

            if (!DA.GetData(0, ref name)) return;
            // If any input cannot be read, the solve stops at that point and no frame is produced.
            if (!DA.GetDataList(1, memberIds)) return;
            if (!DA.GetData(2, ref plane)) return;

            Frame frame = new Frame()
            {
                Name = name,
                MemberIds = memberIds,
                Plane = plane != Plane.Unset ? plane.ToStudioPlane() : null
            };

            // The output is registered with list access but receives one frame, which Grasshopper
            // delivers as a one-item list.
            DA.SetData(0, new GH_Frame(frame));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("708CC789-EF66-48BB-8B93-98DB4BBBAE0C");
    }
}
