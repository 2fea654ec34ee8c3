/*
 * Lifts a face-level ray generator to a whole PSub by pairing a Face2d generator with a Face2d
 * condition in a PSubFaceRays object. The result is output as a generator over PSub. The condition
 * input is optional; when it is absent or carries no value, a TrueCondition is used in its place.
 * Only the generator input is required.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry.Rays.Generators.Geometry2d;
using STUDIO.Core.Geometry.Rays.Generators.PSubs;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;

namespace RenraNex.GH.Geometry.RayGenerators.PSubs
{
    public class PSubFaceRays_Component : STUDIOLicensedComponent
    {
        public PSubFaceRays_Component() : base("[PSub] Face Rays", "FaceRay", "Creates rays based on faces in a psub", "STUDIO", "Ray Generators") { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The input generator and condition are typed to Face2d while the output is typed to
            // PSub, so downstream components that expect a PSub generator can accept it.
            pManager.AddParameter(new RayGenerator_Param<Face2d>(), "Ray Generator", "G", "Ray generator", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Face2d>(), "Condition", "C", "Condition to select which faces should generate rays", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param<PSub>(), "Ray Generator", "G", "Ray generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RayGenerator<Face2d> gh_generator = new GH_RayGenerator<Face2d>();
            GH_Condition<Face2d> gh_condition = new GH_Condition<Face2d>();
            if (!DA.GetData(0, ref gh_generator)) return;
            // The result of this read is not checked; if it fails, gh_condition keeps the empty
            // instance created above, and the null fallback below covers its Value.
            DA.GetData(1, ref gh_condition);

            // The ?? ensures PSubFaceRays always receives a non-null condition.
            ICondition<Face2d> condition = gh_condition.Value ?? new TrueCondition<Face2d>();
            PSubFaceRays faceRays = new PSubFaceRays(gh_generator.Value, condition);

            DA.SetData(0, new GH_RayGenerator<PSub>(faceRays));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("ECEC7BCA-E824-44DC-89C9-25094E6824D8");
    }
}
