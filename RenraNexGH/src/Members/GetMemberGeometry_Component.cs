/*
 * Takes one member and an integer detail level, and outputs the member's Brep geometry and its
 * curves, both built by RhinoMemberVisualizer. The integer goes straight to the visualizer's
 * detail-level enum; the input description lists the values 0 to 2.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;
using System;

namespace RenraNexGH.Members
{
    public class GetMemberGeometry_Component : STUDIOLicensedComponent
    {
        public GetMemberGeometry_Component()
          : base("Get Member Geometry", "MemGeo", "Get geometric represenation of a member", "RenraNex", "01_Members")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Member", "M", "Member to get Geometry", GH_ParamAccess.item);
            // The default of 0 lets the component solve with no detail input connected, giving the
            // level the description calls a plain extrusion.
            pManager.AddIntegerParameter("Detail Level", "D", "0 = Extrusion; 1 = Extrusion with detail; 2 = Thickened extrusion with detail", GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Member Brep", "B", "Member brep", GH_ParamAccess.list);
            pManager.AddCurveParameter("Member Curves", "C", "Member curves", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var ghMember = new GH_Member();
            var detailLevel = 0;
            // With no member, nothing is set and both outputs stay empty. The detail read's result
            // is ignored because its default already fills detailLevel.
            if (!DA.GetData(0, ref ghMember)) { return; }
            DA.GetData(1, ref detailLevel);

            var member = ghMember.Value;
            // The cast does no range check, so a value such as 5 is passed to GetBreps unchanged.
            var detail = (RenraNexRhinoCommon.Visualization.MemberMeshDetailLevel)detailLevel;

            var result = RenraNexRhinoCommon.Visualization.RhinoMemberVisualizer.GetBreps(member, detail);
            DA.SetDataList(0, result);

            // Curves come from the member alone; the detail level has no effect on this output.
            var curves = RenraNexRhinoCommon.Visualization.RhinoMemberVisualizer.GetCurves(member);
            DA.SetDataList(1, curves);
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.GetMemberGeometry;

        public override Guid ComponentGuid
        {
            get { return new Guid("e159ff55-e95e-4d49-b0be-7546c2272f9d"); }
        }
    }
}
