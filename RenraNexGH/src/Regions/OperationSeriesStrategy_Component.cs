/*
 * Builds a ParallelOperationSeries from an operation name, spacing and 2D direction, plus optional
 * alignment, first offset, last-member clearance and origin. Unset values act as markers for "not
 * given": an unset direction becomes the X axis and an unset origin becomes null. The first offset
 * is applied only when positive, so the default of -1 leaves it unset. The result is output as a
 * region strategy.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.ModificationStrategies;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Regions
{
    public class OperationSeriesStrategy_Component : STUDIOLicensedComponent
    {
        public OperationSeriesStrategy_Component() : base("Operation Series Strategy",
                                          "OpSeries",
                                          "Create an operation series strategy",
                                          "RenraNex",
                                          "04_Regions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Operation Name", "N", "Member Type for members", GH_ParamAccess.item);
            pManager.AddNumberParameter("Spacing", "S", "Spacing between members.", GH_ParamAccess.item, 36);
            // Vector3d.Unset as default lets SolveInstance tell "no direction" apart from any real
            // vector.
            pManager.AddVectorParameter("Direction", "D", "Direction of members relative to the region plane (2D vector).", GH_ParamAccess.item, Vector3d.Unset);
            pManager.AddBooleanParameter("AlignLeft", "A", "True if series should start left and go right. False if series should start right and go left.", GH_ParamAccess.item, false);
            // -1 is a marker value; only positive values reach the series.
            pManager.AddNumberParameter("FirstOffset", "F", "Optional distinct value for the first offset", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("LastMinClearance", "L", "Optional minimum clearance that the last member should have from the far end of the region.", GH_ParamAccess.item, 12);
            pManager.AddPointParameter("Origin", "O", "Origin Point to start ", GH_ParamAccess.item, Point3d.Unset);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            double spc = 0;
            Vector3d direction = Vector3d.Unset;
            bool alignLeft = false;
            double firstOffset = -1;
            double lastMin = 12;
            Point3d origin = Point3d.Unset;

            // Name, spacing and direction must all be read, or the solve returns with no output.
            if (!DA.GetData(0, ref name))
                return;

            if (!DA.GetData(1, ref spc))
                return;

            if (!DA.GetData(2, ref direction))
                return;

            // Results of these optional reads are ignored. The locals start with the same values
            // as the registered defaults: false, -1, 12 and Unset.
            DA.GetData(3, ref alignLeft);
            DA.GetData(4, ref firstOffset);
            DA.GetData(5, ref lastMin);
            DA.GetData(6, ref origin);

            // An unset origin becomes null; any other point is converted to a triple with
            // ToTriple.
            var triOrigin = origin == Point3d.Unset ? null : origin.ToTriple();

            // Only X and Y are kept, because the direction is relative to the region plane. For
            // example, (0, 1, 5) becomes (0, 1), and Unset becomes (1, 0).
            var dir = direction == Vector3d.Unset ? new STUDIO.Core.Geometry.Vector2d(1, 0) : new STUDIO.Core.Geometry.Vector2d(direction.X, direction.Y);

            // This constructor takes name, direction, spacing in that order, unlike
            // ParallelMemberSeries, which takes id, spacing, direction.
            var series = new ParallelOperationSeries(name, dir, spc)
            {
                Origin = triOrigin,
                AlignLeft = alignLeft,
                MinLastClearance = lastMin
            };

            // Zero and negative offsets leave FirstOffset at the series' own value. For example,
            // -1 is skipped, while 8 sets FirstOffset to 8.
            if (firstOffset > 0)
                series.FirstOffset = firstOffset;

            DA.SetData(0, new GH_RegionStrategy(series));


        }



        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("FD53C144-EB17-4795-B644-2AA52CFF3009");
    }




}
