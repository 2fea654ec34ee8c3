/*
 * Creates a parallel operation series strategy and outputs it as a GH_RegionStrategy. Unlike the
 * face strategy components, it derives from STUDIOLicensedComponent and registers its own output.
 * SolveInstance requires the operation name, spacing and direction. It converts the origin and
 * direction to STUDIO geometry and builds a ParallelOperations with alignment and clearance set. A
 * positive first offset is applied afterwards.
 */
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions;
using RenraNex.Regions.Strategies.Modify;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Regions.Modify
{
    public class ParallelOperationsStrategy : STUDIOLicensedComponent
    {
        public ParallelOperationsStrategy() : base("Parallel Operations Strategy", "OpSeries", "Create a parallel operation series strategy", "RenraNex", "04_Regions") { }

        public override GH_Exposure Exposure => GH_Exposure.senary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Operation Name", "N", "Member Type for members", GH_ParamAccess.item);
            // The defaults differ from ParallelMembersStrategy. Spacing is 36 instead of 16,
            // AlignLeft is false instead of true, and the last clearance is 12 instead of 0.
            pManager.AddNumberParameter("Spacing", "S", "Spacing between members.", GH_ParamAccess.item, 36);
            // Direction defaults to Vector3d.Unset, which SolveInstance turns into (1, 0).
            pManager.AddVectorParameter("Direction", "D", "Direction of members relative to the region plane (2D vector).", GH_ParamAccess.item, Vector3d.Unset);
            pManager.AddBooleanParameter("AlignLeft", "A", "True if series should start left and go right. False if series should start right and go left.", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("FirstOffset", "F", "Optional distinct value for the first offset", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("LastMinClearance", "L", "Optional minimum clearance that the last member should have from the far end of the region.", GH_ParamAccess.item, 12);
            pManager.AddPointParameter("Origin", "O", "Origin Point to start ", GH_ParamAccess.item, Point3d.Unset);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }

        /// <summary>
        /// The local defaults repeat the parameter defaults, so a failed optional read still leaves
        /// the same values.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Input Variables
            string name = "";
            double spacing = 0;
            Vector3d direction = Vector3d.Unset;
            bool alignLeft = false;
            double firstOffset = -1;
            double minLastClearance = 12;
            Point3d origin = Point3d.Unset;

            // Name, spacing and direction abort the solution when they cannot be read, so no
            // strategy is output. The remaining reads ignore failure.
            if (!DA.GetData(0, ref name)) return;
            if (!DA.GetData(1, ref spacing)) return;
            if (!DA.GetData(2, ref direction)) return;
            DA.GetData(3, ref alignLeft);
            DA.GetData(4, ref firstOffset);
            DA.GetData(5, ref minLastClearance);
            DA.GetData(6, ref origin);

            var studiumOrigin = origin == Point3d.Unset ? null : origin.ToStudioPoint3d();
            // Only X and Y are kept. For example, (0, 2, 7) becomes (0, 2), and Unset becomes (1,
            // 0).
            var studiumDirection = direction == Vector3d.Unset ? new STUDIO.Core.Geometry.Vector2d(1, 0) : new STUDIO.Core.Geometry.Vector2d(direction.X, direction.Y);

            // Create Strategy
            var strategy = new ParallelOperations(name, studiumDirection, spacing)
            {
                Origin = studiumOrigin,
                AlignLeft = alignLeft,
                MinLastClearance = minLastClearance
            };
            // The default -1, or any value of 0 or less, leaves FirstOffset as ParallelOperations
            // sets it.
            if (firstOffset > 0) strategy.FirstOffset = firstOffset;

            DA.SetData(0, new GH_RegionStrategy(strategy));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("FD53C144-EB17-4795-B644-2AA52CFF3009");
    }
}
