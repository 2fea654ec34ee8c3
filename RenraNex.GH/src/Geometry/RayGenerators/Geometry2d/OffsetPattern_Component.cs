/*
 * Wraps an existing ray generator over IBoundable2d geometry together with a list of spacing
 * values, producing an OffsetPattern generator. Both inputs are required, and the wrapped
 * generator's Value is checked for null before use. The result is passed on as an untyped ray
 * generator.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.Generators.Geometry2d;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Collections.Generic;

namespace RenraNex.GH.Geometry.RayGenerators.Geometry2d
{
    public class OffsetPattern_Component : STUDIOLicensedComponent
    {
        public OffsetPattern_Component() : base("[Geometry2d] Offset Pattern", "Pattern", "Generates parallel rays that cover the extents of a 2d geometry object", "STUDIO", "Ray Generators") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The input is typed to generators of IBoundable2d, while the output uses the untyped
            // generator param.
            pManager.AddParameter(new RayGenerator_Param<IBoundable2d>(), "Ray Generator", "G", "Ray generator", GH_ParamAccess.item);
            pManager.AddNumberParameter("Pattern", "P", "Spacing pattern between rays", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param(), "Ray Generator", "G", "Ray Generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RayGenerator<IBoundable2d> gh_generator = new GH_RayGenerator<IBoundable2d>();
            List<double> patternOffsets = new List<double>();

            // A missing generator or spacing list ends the solve with no output.
            if (!DA.GetData(0, ref gh_generator)) return;
            if (!DA.GetDataList(1, patternOffsets)) return;

            var generator = gh_generator.Value;
            // The goo wrapper can be present while its Value is null, so this is reported as an
            // error rather than handed to OffsetPattern.
            if (generator == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Ray generator is null.");
                return;
            }

            // Spacing values reach OffsetPattern unchanged; this component does not filter empty,
            // zero or negative entries, and it keeps their order.
            OffsetPattern pattern = new OffsetPattern(generator, patternOffsets);
            DA.SetData(0, new GH_RayGenerator(pattern));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("98846A11-F6D8-4C22-B9E4-4D7967236037");
    }
}
