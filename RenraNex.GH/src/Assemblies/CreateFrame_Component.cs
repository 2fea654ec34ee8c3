/*
 * Packs a name, a list of member ids and a plane into a new Frame and outputs it wrapped as a
 * GH_Frame. All three inputs are required, and a missing one ends the solve with no output. The
 * component is hidden from preview and placed in the secondary ribbon tier. Deconstruct Frame
 * takes the same three values back out.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Components;
using STUDIO.GH.Utility;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenraNex.GH.Assemblies
{
    public class CreateFrame_Component : STUDIOLicensedComponent
    {
        public CreateFrame_Component() : base("Create Frame", "Frame", "Create a frame of coplanar members", "RenraNex", "03_Assemblies")
        {
            // Hidden switches off this component's viewport preview by default.
            Hidden = true;
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Frame name", GH_ParamAccess.item);
            // Values arrive as Guids through Guid_Param and are gathered into the List<Guid> given
            // to the frame.
            pManager.AddParameter(new Guid_Param(), "Members/IDs", "M", "Members or IDs of members to be included in the frame.", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Plane", "P", "Frame Plane", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Frame_Param(), "Frame", "F", "Frame", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var name = string.Empty;
            var members = new List<Guid>();
            var plane = Plane.Unset;

            // Inputs are read in order, and the first one that fails stops the solve, so a frame
            // is never built from partial inputs.
            if (!DA.GetData(0, ref name)) return;
            if (!DA.GetDataList(1, members)) return;
            if (!DA.GetData(2, ref plane)) return;

            var frame = new Frame
            {
                Name = name,
                MemberIds = members,
                Plane = plane != Plane.Unset ? plane.ToStudioPlane() : null
            };

            DA.SetData(0, new GH_Frame(frame));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("708CC789-EF66-48BB-8B93-98DB4BBBAE0C");
    }
}
