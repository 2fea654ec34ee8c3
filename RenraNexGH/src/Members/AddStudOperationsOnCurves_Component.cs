/*
 * Adds punch operations to a member at the points where its analytical axis crosses input curves.
 * SolveInstance reads one member, a list of curves and one type string, and works on the member's
 * Duplicate(). It intersects each curve with the axis as a Rhino curve and turns every point hit
 * into a Machine1dPunch at that point's axis parameter. After all curves are processed, the member
 * type finalizes the member and the result is wrapped as GH_Member.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using Curve = Rhino.Geometry.Curve;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using GH_IO.Serialization;

namespace RenraNexGH.Members
{
    public class AddStudOperationsOnCurves_Component : STUDIOLicensedComponent
    {

        public AddStudOperationsOnCurves_Component() : base(
            name: "Add Stud Operations On Curves",
            nickname: "OpCrv",
            description: "Adds a stud operation to a member where it intersects any of the provided curves",
            category: "RenraNex",
            subcategory: "01_Members")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.Member_Param(), "Member", "M", "Member to add operations to", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curves", "C", "Curves used to generate operation locations", GH_ParamAccess.list);
            pManager.AddTextParameter("Type", "T", "Type of operation to be added", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.Member_Param(), "Member", "M", "Member with added operations", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            RenraNex.GH.Core.Params.GH_Member gH_MemberGoo = null;
            List<Curve> curves = new List<Curve>();
            string type = string.Empty;

            if (!DA.GetData(0, ref gH_MemberGoo)) return;
            // Curves use list access, so all of them arrive in one call while the member and the
            // type stay single items.
            if (!DA.GetDataList(1, curves)) return;
            if (!DA.GetData(2, ref type)) return;


            // Operations are added to this Duplicate() result, and that object, not
            // gH_MemberGoo.Value, is what gets wrapped and output.
            var member = gH_MemberGoo.Value.Duplicate();

            var absoluteTolerance = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            foreach (var curve in curves)
            {
                var axis = member.Axis.Analytical.ToRhinoCurve();
                // The model tolerance serves as both the intersection and the overlap tolerance.
                // Where(i => i.IsPoint) drops overlap events, so a stretch where a curve runs
                // along the axis yields no operation.
                var intersections = Rhino.Geometry.Intersect.Intersection.CurveCurve(curve, axis, absoluteTolerance, absoluteTolerance).Where(i => i.IsPoint);
                // PointA is the point on the input curve, the first argument to CurveCurve, and it
                // matches the axis point only within tolerance.
                var points = intersections.Select(i => i.PointA.ToStudioPoint3d());
                foreach (var point in points)
                {
                    // The axis parameter (0 to 1) locates the operation along the member, e.g. 0.25
                    // on a 2400 axis is 600 from its start.
                    var distance = member.Axis.ParameterAtPoint(point);
                    var newOperation = new RenraNex.Operations.Machine1dPunch(type, distance, RenraNex.Operations.OperationSource.User, Guid.Empty);
                    member.Operations.Add(newOperation);
                }
            }
            // FinalizeDetails runs only when MemberType is set, and it runs even if no curve hit
            // the axis.
            member.MemberType?.FinalizeDetails(member);

            var wrappedMember = new RenraNex.GH.Core.Params.GH_Member(member);
            DA.SetData(0, wrappedMember);
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.AddOperation;

        public override Guid ComponentGuid => new Guid("150B486E-946E-4971-98EB-DEFD2B182964");
    }
}
