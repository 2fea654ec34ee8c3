/*
 * Combines an upstream ray generator over IBoundable2d geometry with a list of numeric spacing
 * values into an OffsetPattern generator. Both the generator and the list are required. A wrapper
 * whose value is null raises an error instead of building a generator. The list goes to
 * OffsetPattern unchanged, with no sorting, filtering or range checks here. The result is output
 * through the non-generic GH_RayGenerator wrapper, although the input is typed.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Rays;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.Generators.Geometry2d;
using STUDIO.Core.Geometry.Rays.Generators.Points;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Utility;
using System;
using System.Collections.Generic;

namespace RenraNexGH.Geometry.RayGenerators.Geometry2d
{
    public class OffsetPattern_Component : STUDIOLicensedComponent
    {
        public OffsetPattern_Component() : base("[Geometry2d] Offset Pattern", "Pattern", "Generates parallel rays that cover the extents of a 2d geometry object", "STUDIO", "Ray Generators") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The typed parameter accepts only generators whose target is IBoundable2d, which is
            // the type OffsetPattern's constructor takes here.
            pManager.AddParameter(new RayGenerator_Param<IBoundable2d>(), "Ray Generator", "G", "Ray generator", GH_ParamAccess.item);
            pManager.AddNumberParameter("Pattern", "P", "Spacing pattern between rays", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param(), "Ray Generator", "G", "Ray Generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RayGenerator<IBoundable2d> gBoundable = new GH_RayGenerator<IBoundable2d>();
            List<double> rayOffset = new List<double>();


            if (!DA.GetData(0, ref gBoundable)) { return; }
            if (!DA.GetDataList(1, rayOffset)) { return; }


            IRayGenerator<IBoundable2d> rayGenerator = gBoundable.Value;

            // A wrapper can be read successfully yet carry no generator, so the value is checked
            // separately before the generator is built.
            if (rayGenerator == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Ray generator is null.");
                return;
            }


            // The spacing values are passed in the order they were given; any interpretation of
            // their order, sign or zero entries happens inside OffsetPattern.
            STUDIO.Core.Geometry.Rays.Generators.Geometry2d.OffsetPattern offsetPattern = new STUDIO.Core.Geometry.Rays.Generators.Geometry2d.OffsetPattern(rayGenerator, rayOffset);

            DA.SetData(0, new GH_RayGenerator(offsetPattern));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("98846A11-F6D8-4C22-B9E4-4D7967236037");
    }
}
