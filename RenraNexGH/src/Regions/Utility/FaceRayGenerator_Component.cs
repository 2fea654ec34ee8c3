/*
 * Grasshopper component that lifts a face ray generator to the region level. It combines an input
 * generator over Face2d with an optional face condition in a RegionFaceRayGenerator and outputs it
 * as a ray generator over Region. It mirrors the edge ray generator component but works on faces
 * and derives from STUDIOLicensedComponent. The output matches the Ray Generator input of
 * Operations On Ray.
 */
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Regions.Utility;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Strategies;
using STUDIO.GH.Components;
using System;

namespace RenraNexGH.Regions.Utility
{
    public class FaceRayGenerator_Component : STUDIOLicensedComponent
    {
        public FaceRayGenerator_Component() : base("Face Ray Generator", "FaceRay", "Creates a face ray generator", "RenraNex", "04_Regions") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.octonary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param<Face2d>(), "Ray Generator", "G", "Ray generator", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Face2d>(), "Condition", "C", "Condition to select which faces should generate rays", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[1].Optional = true; //default will be TrueCondition<Face2d>
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param<Region>(), "Ray Generator", "G", "Ray generator", Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            GH_RayGenerator<Face2d> gen = new GH_RayGenerator<Face2d>();
            GH_Condition<Face2d> cond = new GH_Condition<Face2d>();
            // A missing generator ends the solve before any output is set.
            if (!DA.GetData(0, ref gen)) { return; }
            DA.GetData(1, ref cond);
            // With no condition connected, cond.Value is null and a TrueCondition lets every face
            // pass, for example all faces of a region rather than a chosen subset.
            ICondition<Face2d> condition = cond.Value ?? new TrueCondition<Face2d>();
            RegionFaceRayGenerator result = new RegionFaceRayGenerator(gen.Value, condition);
            DA.SetData(0, new GH_RayGenerator<Region>(result));
        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("ECEC7BCA-E824-44DC-89C9-25094E6824D8");
    }
}
