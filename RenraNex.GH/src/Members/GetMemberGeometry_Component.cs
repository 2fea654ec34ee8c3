/*
 * Produces display geometry for a member: breps at a chosen detail level and a set of curves.
 * SolveInstance reads the member and the optional detail code, casts the code to
 * MemberMeshDetailLevel, and passes the work to RhinoMemberVisualizer. The brep output depends on
 * the detail level, while the curve output does not.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Rhino.Core.Visualization;
using STUDIO.GH.Components;

namespace RenraNex.GH.Members
{
    public class GetMemberGeometry_Component : STUDIOLicensedComponent
    {
        public GetMemberGeometry_Component()
          : base("Get Member Geometry", "MemGeo", "Get geometric represenation of a member", "RenraNex", "01_Members") { }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Member", "M", "Member to get Geometry", GH_ParamAccess.item);
            // The default of 0 is the plain extrusion listed in the description, used when the
            // input is left unconnected.
            pManager.AddIntegerParameter("Detail Level", "D", "0 = Extrusion; 1 = Extrusion with detail; 2 = Thickened extrusion with detail", GH_ParamAccess.item, 0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Member Brep", "B", "Member brep", GH_ParamAccess.list);
            pManager.AddCurveParameter("Member Curves", "C", "Member curves", GH_ParamAccess.list);
        }

        /// <summary>
        /// Stops without output when no member can be read; the detail level is optional.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Member grasshopperMember = new GH_Member();
            int detailLevel = 0;

            if (!DA.GetData(0, ref grasshopperMember))
                return;

            DA.GetData(1, ref detailLevel);

            Member member = grasshopperMember.Value;
            // The integer is cast directly to the enum, so 2 selects the thickened extrusion with
            // detail, following the input description.
            MemberMeshDetailLevel meshLevel = (MemberMeshDetailLevel) detailLevel;

            var breps = RhinoMemberVisualizer.GetBreps(member, meshLevel);
            DA.SetDataList(0, breps);
            
            // Curves are requested separately and do not take the detail level into account.
            var curves = RhinoMemberVisualizer.GetCurves(member);
            DA.SetDataList(1, curves);
        }
        protected override Bitmap Icon => RenraNexGHResources.GetMemberGeometry;
        public override Guid ComponentGuid => new Guid("e159ff55-e95e-4d49-b0be-7546c2272f9d");
    }
}
