/*
 * Wraps an existing ray generator for 2D boundable geometry in an OffsetPattern driven by a list
 * of spacings. SolveInstance reads the generator and the spacing list and rejects a generator
 * whose inner value is null. It outputs the new pattern as an untyped GH_RayGenerator, so the
 * result can feed components that take any ray generator.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.Generators.Geometry2d;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using GH_IO.Serialization;

namespace RenraNexGH.Geometry.RayGenerators
{
    public class ParallelRays_Component : STUDIOLicensedComponent
    {
        public ParallelRays_Component()
            : base("[Geometry2d] Offset Pattern", "Pattern",
                "Generates parallel rays that cover the extents of a 2d geometry object",
                "STUDIO",
                "Ray Generators")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The input uses the IBoundable2d-typed param, while the output uses the untyped one.
            // The result therefore no longer carries that type argument.
            pManager.AddParameter(
                new RayGenerator_Param<IBoundable2d>(),
                "Ray Generator",
                "G",
                "Ray generator",
                GH_ParamAccess.item);
            pManager.AddNumberParameter(
                "Pattern",
                "P",
                "Spacing pattern between rays",
                GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(
                new RayGenerator_Param(),
                "Ray Generator",
                "G",
                "Ray Generator",
                GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The wrapper is created so GetData has an instance to fill. The wrapped Value is
            // still checked for null below.
            var generator = new GH_RayGenerator<IBoundable2d>();
            var spacings = new List<double>();
            
            if (!DA.GetData(0, ref generator)) return;
            // Both inputs must be read successfully, or the method returns without output.
            if (!DA.GetDataList(1, spacings)) return;
            
            var rawGenerator = generator.Value;
            if (rawGenerator == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Ray generator is null.");
                return;
            }
            
            // The spacing list is handed to OffsetPattern in input order, exactly as read.
            var result = new OffsetPattern(rawGenerator, spacings);
            DA.SetData(0, new GH_RayGenerator(result));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("98846A11-F6D8-4C22-B9E4-4D7967236037");
    }
}
