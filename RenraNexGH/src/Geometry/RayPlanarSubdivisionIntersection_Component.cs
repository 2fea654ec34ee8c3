/*
 * Intersects a ray with a planar subdivision and outputs the resulting segment as a Rhino line. An
 * integer input picks one of five ray-line strategies, which RayPlanarSubdivisionIntersection
 * applies through GetIntersectionLine. The result is mapped into 3D with the subdivision's
 * Plane3d. When no intersection comes back, the output is set to null.
 */
namespace RenraNexGH.Geometry
{
    using System;
    using STUDIO.Core.Geometry.Intersect;
    using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
    using STUDIO.Core.Geometry.Subdivision;
    using STUDIO.GH.Components;
    using STUDIO.RhinoCommon.Extensions;
    using System.Collections.Generic;
    using Params;

    public class RayPlanarSubdivisionIntersection_Component : STUDIOLicensedComponent
    {
        public RayPlanarSubdivisionIntersection_Component()
          : base("Ray - Planar Subdivision Intersection", "Ray-PS", "Intersect a ray with a planar intersection", "RenraNex", "08_Geometry")
        { }

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.primary;

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "PS", "Planar Subdivision to intersect", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new Ray_Param(), "Ray", "R", "Ray to intersect", Grasshopper.Kernel.GH_ParamAccess.item);
            // This is an index into the strategy list in SolveInstance, and 0 selects First
            // Positive Exclusive.
            pManager.AddIntegerParameter("IntersectionStrategy", "IS", "Intersection Strategy", Grasshopper.Kernel.GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("Result", "R", "Result of intersection", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            Params.GH_Ray rayParam = null;
            Params.GH_PlanarSubdivision pSubParam = null;
            int algoIndex = 0;

            // The ray (input 1) is read before the subdivision (input 0). If either is missing,
            // the solve ends with nothing set.
            if (!DA.GetData(1, ref rayParam)) return;
            if (!DA.GetData(0, ref pSubParam)) return;
            // The read result is ignored here. If no value arrives, algoIndex keeps 0, which
            // matches the parameter default, and the solve continues.
            DA.GetData(2, ref algoIndex);

            // Selection Algorithm -----------------------------------------
            //
            // Anonymous function
            Func<int, IRayLineStrategy> Algorithms = (index) =>
            {
                // Define algorithms
                var rayLineAlgorithms = new List<IRayLineStrategy>
                {
                    new FirstPositive(false),               // 0 - First Positive Exclusive
                    new FirstPositive(true),                // 1 - First Positive Inclusive
                    new SpanOrigin(),                       // 2 - Span Origin
                    new Complete(false),                    // 3 - All Intersection Exclusive
                    new Complete(true),                     // 4 - All Intersect Inclusive
                };

                // The position in the list is the value users enter, valid from 0 to 4. Inserting
                // or reordering entries changes what existing definitions select. For example,
                // index 3 returns Complete(false), all intersections exclusive. The list is
                // rebuilt on each call, so a new strategy object is created every solve.
                return rayLineAlgorithms[index];
            };
            //
            // Define Algorithm -> return indicated function
            var strategy = Algorithms(algoIndex);
            // ---------------------------------------------------------


            var rayInt = new RayPlanarSubdivisionIntersection(rayParam.Value, pSubParam.Value);
            // The chosen strategy decides which hits make up the line. A null return means there
            // is no intersection to output.
            var intersection = rayInt.GetIntersectionLine(strategy);

            if (intersection == null)
            {
                // When there is no intersection, the output is set to null and the method returns,
                // so ToRhinoLine is never called on a null result.
                DA.SetData(0, null);
                return;
            }


            // ToRhinoLine uses the subdivision's Plane3d to turn the core result into a Rhino line
            // placed in that plane.
            DA.SetData(0, intersection.ToRhinoLine(pSubParam.Plane3d));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("A3A6FB06-59EF-4847-ABB3-C1111F531114");
    }
}
