/*
 * Grasshopper component that lifts a half-edge ray generator to the region level. It wraps an
 * input generator over HalfEdge2d and an optional edge condition in a RegionEdgeRayGenerator, then
 * outputs that as a ray generator over Region. The output can feed inputs that take a RayGenerator
 * over Region, such as the one on Operations On Ray. Unlike the other components here, it derives
 * directly from GH_Component.
 */
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions;
using RenraNex.Regions.Utility;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using System;

namespace RenraNexGH.Regions.Utility
{
    public class EdgeRayGenerator_Component : Grasshopper.Kernel.GH_Component
    {
        public EdgeRayGenerator_Component() : base("Edge Ray Generator", "EdgeRay", "Creates an edge ray generator", "RenraNex", "04_Regions") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.octonary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param<HalfEdge2d>(), "Ray Generator", "G", "Ray generator", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<HalfEdge2d>(), "Condition", "C", "Condition to select which edges should generate rays", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[1].Optional = true; //default will be TrueCondition<HalfEdge2d>
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param<Region>(), "Ray Generator", "G", "Ray generator", Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            GH_RayGenerator<HalfEdge2d> gen = new GH_RayGenerator<HalfEdge2d>();
            GH_Condition<HalfEdge2d> cond = new GH_Condition<HalfEdge2d>();
            // Without a generator the solve stops and the output stays empty.
            if (!DA.GetData(0, ref gen)) { return; }
            DA.GetData(1, ref cond);
            // An unconnected condition leaves cond.Value null, so a TrueCondition is used and
            // every half-edge passes the filter.
            ICondition<HalfEdge2d> condition = cond.Value ?? new TrueCondition<HalfEdge2d>();
            RegionEdgeRayGenerator result = new RegionEdgeRayGenerator(gen.Value, condition);
            DA.SetData(0, new GH_RayGenerator<Region>(result));
        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("AA27F241-E585-445D-A6EB-E544987167A7");
    }
}
