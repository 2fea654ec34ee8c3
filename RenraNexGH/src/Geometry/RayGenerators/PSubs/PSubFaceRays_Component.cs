/*
 * Wraps a ray generator that works on a single Face2d into a PSubFaceRays generator that works on
 * a whole PSub. A Face2d condition, described as selecting which faces generate rays, controls
 * which faces are used. The condition is optional. If the condition wrapper's value is null, a
 * TrueCondition<Face2d> takes its place. The output is typed as a PSub ray generator, so
 * downstream components that expect a Face2d generator will not accept it.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.Generators.PSubs;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Utility;
using System;




namespace RenraNexGH.Geometry.RayGenerators.PSubs
{
    public class PSubFaceRays_Component : STUDIOLicensedComponent
    {
        public PSubFaceRays_Component() : base("[PSub] Face Rays", "FaceRay", "Creates rays based on faces in a psub", "STUDIO", "Ray Generators") { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The input is typed to Face2d because PSubFaceRays applies this generator to faces of
            // a PSub.
            pManager.AddParameter(new RayGenerator_Param<Face2d>(), "Ray Generator", "G", "Ray generator", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Face2d>(), "Condition", "C", "Condition to select which faces should generate rays", GH_ParamAccess.item);
            // Making the condition optional lets the component solve with only a generator
            // connected.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param<PSub>(), "Ray Generator", "G", "Ray generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RayGenerator<Face2d> rayGenerator = new GH_RayGenerator<Face2d>();
            GH_Condition<Face2d> condition = new GH_Condition<Face2d>();

            if (!DA.GetData(0, ref rayGenerator)) return;
            // The return value is ignored. When no condition arrives, the wrapper's value is null,
            // and the fallback below supplies one.
            DA.GetData(1, ref condition);

            // Substituting TrueCondition<Face2d> means PSubFaceRays always receives a non-null
            // condition.
            ICondition<Face2d> cond = condition.Value ?? new TrueCondition<Face2d>();

            // Create the PSubFaceRays generator
            PSubFaceRays rays = new PSubFaceRays(rayGenerator.Value, cond);

            // Output
            DA.SetData(0, new GH_RayGenerator<PSub>(rays));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("ECEC7BCA-E824-44DC-89C9-25094E6824D8");
    }





}
