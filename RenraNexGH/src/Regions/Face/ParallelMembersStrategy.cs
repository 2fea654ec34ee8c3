/*
 * Builds a parallel member series strategy for a face from spacing, direction, alignment, offset,
 * clearance, origin and member setup inputs. Spacing and direction are read first and must
 * succeed, or CreateBase returns null. The other five inputs are optional and keep their local
 * defaults when absent. Rhino values are then converted to STUDIO geometry. Unset values become
 * null or fallback values before the ParallelMembers object is configured.
 */
using STUDIO.Core.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Regions.Face;
using RenraNex.Regions.Strategies.Face;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using Rhino.Geometry;
using Point3d = Rhino.Geometry.Point3d;
using Vector3d = Rhino.Geometry.Vector3d;

namespace RenraNexGH.Regions.Face
{
    /// <summary>
    /// A class representing a strategy for parallel members.
    /// </summary>
    public class ParallelMembersStrategy : FaceStrategyComponentBase
    {
        public ParallelMembersStrategy() : base("Parallel Members Strategy", "Parallel Members", "Create a parallel member series region strategy", "RenraNex", "04_Regions") { }

        /// <summary>
        /// Equals the seven inputs registered in RegisterInputParams, indices 0 to 6.
        /// </summary>
        protected override int BaseInputCount => 7;

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Spacing", "S", "Spacing between members.", GH_ParamAccess.item, 16);
            // Direction has no default and is not marked optional, so CreateBase stops when it is
            // missing.
            pManager.AddVectorParameter("Direction", "D", "Direction of members relative to the region plane (2D vector).", GH_ParamAccess.item);
            pManager.AddBooleanParameter("AlignLeft", "A", "True if series should start left and go right. False if series should start right and go left.", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("FirstOffset", "F", "Optional distinct value for the first offset", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("LastMinClearance", "L", "Optional minimum clearance that the last member should have from the far end of the region.", GH_ParamAccess.item, 0);
            pManager.AddPointParameter("Origin", "O", "Origin Point to start ", GH_ParamAccess.item, Point3d.Unset);
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member setup for members", GH_ParamAccess.item);

            // Only indices 2 to 6 are optional. Spacing and direction stay required.
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
        }

        protected override IFaceStrategy? CreateBase(IGH_DataAccess DA)
        {
            // Input Variables
            double spacing = 0;
            Vector3d direction = Vector3d.Unset;
            bool alignLeft = true;
            double firstOffset = -1;
            double minLastClearance = 0;
            Point3d origin = Point3d.Unset;
            // This starts as a fresh wrapper, but GetData can replace it with null. The null case
            // is handled where the setup is unwrapped.
            GH_MemberSetup? memberSetup = new GH_MemberSetup();

            // Spacing and direction are the only inputs whose failure aborts creation. Failures on
            // the later reads are ignored so the defaults above survive.
            if (!DA.GetData(0, ref spacing)) return null;
            if (!DA.GetData(1, ref direction)) return null;
            DA.GetData(2, ref alignLeft);
            DA.GetData(3, ref firstOffset);
            DA.GetData(4, ref minLastClearance);
            DA.GetData(5, ref origin);
            DA.GetData(6, ref memberSetup);

            // An unset origin is passed as null rather than converted, leaving the strategy
            // without an explicit origin.
            var studiumOrigin = origin == Point3d.Unset ? null : origin.ToStudioPoint3d();
            // Only X and Y of the 3D vector are used. For example, (3, 4, 5) becomes the 2D
            // direction (3, 4). Unset falls back to (1, 0).
            var studiumDirection = direction == Vector3d.Unset ? new STUDIO.Core.Geometry.Vector2d(1, 0) : new STUDIO.Core.Geometry.Vector2d(direction.X, direction.Y);
            // A missing wrapper or an empty value yields a default MemberSetup, so the constructor
            // always receives a non-null setup.
            var studiumMemberSetup = memberSetup?.Value ?? new RenraNex.Regions.Utility.MemberSetup();

            // Create Strategy
            var strategy = new ParallelMembers(studiumMemberSetup, spacing, studiumDirection)
            {
                Origin = studiumOrigin,
                AlignLeft = alignLeft,
                MinLastClearance = minLastClearance
            };

            // The default of -1, or any value of 0 or less, leaves FirstOffset at whatever
            // ParallelMembers sets. Only a positive value overrides it.
            if (firstOffset > 0) strategy.FirstOffset = firstOffset;


            return strategy;
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("41781F77-2BDF-4261-8A81-35403D990B85");
    }
}
