/*
 * Builds a MembersInALine member transform from a plane and a gap between members, and outputs it
 * wrapped as a GH_MemberTransform for later application to members.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Members.Transforms;
using System;
using RenraNex.Members;

namespace RenraNexGH.Members.Transform
{
    public class MembersInALine_Component : STUDIOLicensedComponent
    {
        public MembersInALine_Component()
          : base("Members In a Line", "InLine", "Create a members in a line member transform", "RenraNex", "01_Members")
        { }

        public override GH_Exposure Exposure => GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "Location of member array", GH_ParamAccess.item);
            // The default of 0 lets the component solve with no gap connected.
            pManager.AddNumberParameter("Gap", "G", "Gap between members", GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberTransform_Param(), "Member Transform", "T", "Member Transform", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var rhinoPlane = Rhino.Geometry.Plane.Unset;
            var gap = 0.0;

            if (!DA.GetData(0, ref rhinoPlane)) { return; }
            // Either failed read stops the solve with no output. Because the gap has a default,
            // the component proceeds when only the plane is supplied.
            if (!DA.GetData(1, ref gap)) { return; }

            // The plane is converted to the STUDIO type the transform constructor takes; the gap
            // is passed unchanged.
            var memberInALine = new MembersInALine(rhinoPlane.ToStudioPlane(), gap);
            DA.SetData(0, new GH_MemberTransform(memberInALine));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid
        {
            get { return new Guid("8B8E74F2-7DF6-4590-81AD-42B96AD26F75"); }
        }
    }
}
