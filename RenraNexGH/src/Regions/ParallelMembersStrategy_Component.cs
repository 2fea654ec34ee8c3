/*
 * Builds a ParallelMemberSeries fill strategy from spacing, a 2D direction, a member type and
 * several optional settings: alignment, first offset, last clearance, origin and priority.
 * Spacing, direction and member type are required. The other inputs keep their registered defaults
 * when not connected. Unset direction and origin are mapped to the X axis and null. Only the
 * member type's Id reaches the series. The finished series is output wrapped as a region strategy.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Core.Helpers;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.FillStrategies;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Regions
{
    public class ParallelMembersStrategy_Component : STUDIOLicensedComponent
    {
        public ParallelMembersStrategy_Component() : base("Parallel Members Strategy",
                                          "Parallel Members",
                                          "Create a parallel member series region strategy",
                                          "RenraNex",
                                          "04_Regions")



        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The default spacing of 16 differs from the operation series default of 36.
            pManager.AddNumberParameter("Spacing", "S", "Spacing between members.", GH_ParamAccess.item, 16);
            // Direction has no registered default, so the read below fails when it is unconnected
            // and the component gives no output.
            pManager.AddVectorParameter("Direction", "D", "Direction of members relative to the region plane (2D vector).", GH_ParamAccess.item);
            pManager.AddBooleanParameter("AlignLeft", "A", "True if series should start left and go right. False if series should start right and go left.", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("FirstOffset", "F", "Optional distinct value for the first offset", GH_ParamAccess.item, -1);
            // The clearance defaults to 0 here, while the operation series uses 12.
            pManager.AddNumberParameter("LastMinClearance", "L", "Optional minimum clearance that the last member should have from the far end of the region.", GH_ParamAccess.item, 0);
            pManager.AddPointParameter("Origin", "O", "Origin Point to start ", GH_ParamAccess.item, Point3d.Unset);
            // Priority defaults to -10 and is passed straight to the series' Priority property.
            pManager.AddIntegerParameter("Priority", "P", "Priority of members", GH_ParamAccess.item, -10);
            // Member type is registered last, so it is read at index 7 after the optional inputs.
            pManager.AddParameter(new MemberType_Param(), "Member Type", "MT", "Member Type for members", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double spc = 0;
            Vector3d direction = Vector3d.Unset;
            bool alignLeft = true;
            double firstOffset = -1;
            double lastMin = 0;
            Point3d origin = Point3d.Unset;
            int priority = -10;
            // The placeholder is replaced when the member type read succeeds. Otherwise the solve
            // returns before using it.
            GH_MemberType types = new GH_MemberType();


            if (!DA.GetData(0, ref spc))
                return;

            if (!DA.GetData(1, ref direction))
                return;

            // Return values of these optional reads are ignored. The locals start with the
            // registered defaults: true, -1, 0, Unset and -10.
            DA.GetData(2, ref alignLeft);
            DA.GetData(3, ref firstOffset);
            DA.GetData(4, ref lastMin);
            DA.GetData(5, ref origin);
            DA.GetData(6, ref priority);

            if (!DA.GetData(7, ref types))
                return;


            // An unset origin becomes null, and any other point is converted with ToTriple.
            var triOrigin = origin == Point3d.Unset ? null : origin.ToTriple();
            // Z is dropped because the direction lies in the region plane. For example, (2, 3, 1)
            // becomes (2, 3), and Unset becomes (1, 0).
            var dir = direction == Vector3d.Unset ? new STUDIO.Core.Geometry.Vector2d(1, 0) : new STUDIO.Core.Geometry.Vector2d(direction.X, direction.Y);

            // The series receives only types.Value.Id, not the member type object, followed by
            // spacing and direction.
            var series = new ParallelMemberSeries(types.Value.Id, spc, dir)
            {
                Origin = triOrigin,
                AlignLeft = alignLeft,
                MinLastClearance = lastMin,
                Priority = priority
            };

            // Only a positive value sets FirstOffset. The default of -1, or 0, leaves the series'
            // own first offset in place.
            if (firstOffset > 0)
                series.FirstOffset = firstOffset;

            DA.SetData(0, new GH_RegionStrategy(series));

        }



        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("41781F77-2BDF-4261-8A81-35403D990B85");
    }



}
