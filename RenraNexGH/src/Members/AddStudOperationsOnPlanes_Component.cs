/*
 * Adds punch operations to a member where its analytical axis crosses input planes. SolveInstance
 * reads one member, a list of planes and one type string, and works on the member's Duplicate().
 * It intersects the axis, as a Rhino curve, with each plane using the model tolerance, and each
 * point event becomes a Machine1dPunch at that point's axis parameter. After all planes are
 * processed, the member type finalizes the member before it is wrapped as GH_Member.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using STUDIO.Core.Geometry;
using Plane = Rhino.Geometry.Plane;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using GH_IO.Serialization;

namespace RenraNexGH.Members
{
    public class AddStudOperationsOnPlanes_Component : STUDIOLicensedComponent
    {

        public AddStudOperationsOnPlanes_Component() : base(
            name: "Add Stud Operations On Planes",
            nickname: "OpPln",
            description: "Adds a stud operation to a member where it intersects any of the provided planes",
            category: "RenraNex",
            subcategory: "01_Members")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.Member_Param(), "Member", "M", "Member to add operations to", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Planes", "P", "Planes used to generate operation locations", GH_ParamAccess.list);
            pManager.AddTextParameter("Type", "T", "Type of operation to be added", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.Member_Param(), "Member", "M", "Member with added operations", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            RenraNex.GH.Core.Params.GH_Member gH_MemberGoo = null;
            List<Plane> planes = new List<Plane>();
            string type = string.Empty;

            if (!DA.GetData(0, ref gH_MemberGoo)) return;
            // Planes use list access, so the whole list arrives in one call while the member and
            // the type are single items.
            if (!DA.GetDataList(1, planes)) return;
            if (!DA.GetData(2, ref type)) return;

            var member = gH_MemberGoo.Value.Duplicate();

            var absoluteTolerance = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            foreach (var plane in planes)
            {
                
                var collisions = Intersection.CurvePlane(member.Axis.Analytical.ToRhinoCurve(), plane, absoluteTolerance);
                // A null result is skipped, so the remaining planes are still processed.
                if (collisions == null) continue;
                // Only point events count. An axis lying in the plane gives an overlap event,
                // which is dropped and adds no operation.
                var points = collisions.Where(i => i.IsPoint).Select(i => i.PointA.ToStudioPoint3d());
                foreach (var point in points)
                {
                    // The axis parameter (0 to 1) locates the operation along the member, e.g. 0.5
                    // on a 3000 axis is 1500 from its start.
                    var distance = member.Axis.ParameterAtPoint(point);
                    var newOperation = new RenraNex.Operations.Machine1dPunch(type, distance, RenraNex.Operations.OperationSource.User, Guid.Empty);
                    member.Operations.Add(newOperation);
                }
            }
            // FinalizeDetails runs only when MemberType is set, and it runs even when no plane
            // produced an operation.
            member.MemberType?.FinalizeDetails(member);

            var wrappedMember = new RenraNex.GH.Core.Params.GH_Member(member);
            // The output holds the duplicated member with its new operations, not the input
            // member.
            DA.SetData(0, wrappedMember);
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.AddOperation;

        public override Guid ComponentGuid => new Guid("FE6C978D-65C0-4662-AE01-62CF81587E2E");
    }
}
