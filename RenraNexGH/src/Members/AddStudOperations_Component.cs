/*
 * Adds punch operations to a member at given points, pairing each point with a type string.
 * SolveInstance reads one member plus lists of points and types, and works on the member's
 * Duplicate(). It adds one Machine1dPunch per pair at the point's axis parameter, then the member
 * type finalizes the member.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using Point3d = Rhino.Geometry.Point3d;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.Operations;
using System;
using GH_IO.Serialization;

namespace RenraNexGH.Members
{
    public class AddStudOperations_Component : STUDIOLicensedComponent
    {
        public AddStudOperations_Component() : base(
            name: "Add Stud Operations",
            nickname: "AddOp",
            description: "Add Stud operations to a member",
            category: "RenraNex",
            subcategory: "01_Members")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.Member_Param(), "Member", "M", "Member to add operations to", GH_ParamAccess.item);
            pManager.AddPointParameter("Points", "P", "Locations of operations to be added", GH_ParamAccess.list);
            pManager.AddTextParameter("Types", "T", "Types of operations to be added", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.Member_Param(), "Member", "M", "Member with added operations", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            RenraNex.GH.Core.Params.GH_Member gH_MemberGoo = null;
            var points = new System.Collections.Generic.List<Point3d>();
            var types = new System.Collections.Generic.List<string>();

            if (!DA.GetData(0, ref gH_MemberGoo)) return;
            if (!DA.GetDataList(1, points)) return;
            if (!DA.GetDataList(2, types)) return;

            var member = gH_MemberGoo.Value.Duplicate();

            // If either list is empty, nothing is added and FinalizeDetails is skipped, so the
            // duplicate is output unchanged.
            if (points.Count > 0 & types.Count > 0)
            {
                // This is longest-list matching: the loop runs to the longer count and each index
                // is clamped to its list's last element. For example, 3 points with 1 type use
                // types[0] three times, and 2 points with 4 types use points 0, 1, 1, 1.
                for (int i = 0; i < Math.Max(points.Count, types.Count); i++)
                {
                    var j = Math.Min(i, points.Count - 1);
                    var k = Math.Min(i, types.Count - 1);

                    var point = points[j];
                    // The point is converted to a STUDIO point and located on the axis by
                    // ParameterAtPoint. Nothing here checks that it actually lies on the axis.
                    var distance = member.Axis.ParameterAtPoint(point.ToStudioPoint3d());
                    var newOperation = new Machine1dPunch(types[k], distance, OperationSource.User, Guid.Empty);
                    member.Operations.Add(newOperation);
                }
                member.MemberType?.FinalizeDetails(member);
            }

            var wrappedMember = new RenraNex.GH.Core.Params.GH_Member(member);
            DA.SetData(0, wrappedMember);
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.AddOperation;

        public override Guid ComponentGuid => new Guid("1d5bc77a-4612-4c5a-8022-5452eb200550");
    }
}
