/*
 * Turns a list of line or polyline curves into a PSub (planar subdivision) and outputs it wrapped
 * in a GH_PSub together with a 3D plane. SolveInstance breaks each curve into straight segments
 * and skips non-polyline curves with a warning. It then picks a plane, either the input plane or
 * one fitted to the segment endpoints by GetFitPlane. It projects every segment into that plane's
 * 2D frame and builds the PSub from those 2D lines. The plane is stored with the PSub so later
 * components can map 2D results back into 3D.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Geometry.PSubs
{
    public class CreatePSub_Component : STUDIOLicensedComponent
    {
        public CreatePSub_Component() : base("Create PSub", "PSub", "Create a PSub (planar subdivision)", "STUDIO", "PSub")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Lines", "L", "Network of lines or polylines to subdivide plane", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Plane", "P", "Plane to subdivide", GH_ParamAccess.item);
            // When no plane is connected, plane keeps its Plane.Unset value, and SolveInstance
            // then fits a plane to the curves instead.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "PS", "PSub", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Curve> curves = new List<Curve>();
            Plane plane = Plane.Unset;

            // Without at least a curve list nothing is output.
            if (!DA.GetDataList(0, curves))
                return;

            DA.GetData(1, ref plane);

            List<STUDIO.Core.Geometry.Line> lines = new List<STUDIO.Core.Geometry.Line>();

            foreach (Curve c in curves)
            {
                // TryGetPolyline succeeds for lines and polylines. Any other curve is skipped and
                // adds this same warning.
                if (!c.TryGetPolyline(out Polyline polyline))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Non line/polyline curves skipped.");
                    continue;
                }

                // A polyline with n points adds n-1 segments; for example, a closed square stored
                // as 5 points adds 4 segments.
                lines.AddRange(polyline.ToStudioPolyline().Segments);
            }

            // Comparing against Plane.Unset is how a missing plane input is detected.
            STUDIO.Core.Geometry.Plane withinPlane = plane == Plane.Unset ? GetFitPlane(lines) : plane.ToStudioPlane();

            var psub = PSub.FromLines(lines.Select(l => l.To2d(withinPlane)));

            DA.SetData(0, new GH_PSub(psub, withinPlane.ToRhinoPlane()));
        }

        /// <summary>
        /// Fits a plane to both endpoints of every segment, so shared endpoints are counted once
        /// per segment. The origin is then moved to the centre of the points' bounding box,
        /// measured in the fitted plane's own frame.
        /// </summary>
        private STUDIO.Core.Geometry.Plane GetFitPlane(List<STUDIO.Core.Geometry.Line> lines)
        {
            var ctrlPoints = lines.SelectMany(l => new[]
            {
                l.Start.ToRhinoPoint3d(),
                l.End.ToRhinoPoint3d()
            });

            Plane.FitPlaneToPoints(ctrlPoints, out Plane plane);

            // ctrlPoints is a lazy LINQ query, so it is enumerated again here. The box is aligned
            // to the fitted plane, so its centre lies within the spread of the points in that
            // plane.
            var bbox = new Box(plane, ctrlPoints);

            Point3d center = bbox.Center;

            // The Plane(point, normal) constructor rebuilds the X and Y axes from the normal
            // alone, so the fitted plane's own axes are dropped before AlignToWorld is applied.
            return new Plane(center, plane.Normal).ToStudioPlane().AlignToWorld();
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper identifies this component in saved files by this Guid, so changing it breaks
        /// existing definitions.
        /// </summary>
        public override Guid ComponentGuid => new Guid("D9E6E060-C13E-45E0-ABE6-F22E3D9B2D6D");
    }
}
