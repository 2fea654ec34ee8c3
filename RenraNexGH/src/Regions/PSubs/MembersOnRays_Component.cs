/*
 * Grasshopper component that bundles PSub ray generators, a ray line strategy, a member setup and
 * two intersection switches into a MembersOnRays region strategy. It outputs that strategy wrapped
 * as a region-strategy goo. SolveInstance reads the generator list first and stops if it is
 * absent. Every other input is optional and falls back to a default, so the generators alone are
 * enough to produce a strategy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;

namespace RenraNexGH.Regions.PSubs
{
    public class MembersOnRays_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public MembersOnRays_Component() : base("[PSub] Members On Rays", "RayMem", 
            "Create members on rays", "RenraNex", "04_Regions") { }
        /// <summary>
        /// senary places the component in the sixth group of its ribbon panel, the same group as
        /// the operations-on-rays component.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.senary;

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param<PSub>(), "Ray Generators", "G", "PSub Ray generators",
                Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", "S", "Ray line strategy",
                Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member setup",
                Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddBooleanParameter("Intersect Axes", "A", "Should consider intersections with member axes", Grasshopper.Kernel.GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Intersect Edges", "E", "Should consider intersections with region edges", Grasshopper.Kernel.GH_ParamAccess.item, true);
            // Inputs 1 to 4 are optional, while input 0, the generators, stays required; the early
            // return in SolveInstance relies on this.
            pManager[1].Optional = true; pManager[2].Optional = true; pManager[3].Optional = true; pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            List<GH_RayGenerator<PSub>> gens = new List<GH_RayGenerator<PSub>>();
            GH_RayLineStrategy ghStrat = new GH_RayLineStrategy();
            GH_MemberSetup ghSetup = new GH_MemberSetup();
            bool intAxes = true;
            bool intEdges = true;

            // GetDataList returns false when the generator input has no data, so returning here
            // leaves the output empty rather than building a strategy without rays.
            if (!DA.GetDataList(0, gens)) return;
            DA.GetData(1, ref ghStrat);
            DA.GetData(2, ref ghSetup);
            // An unset switch keeps its true value, matching the defaults registered for both
            // boolean inputs.
            DA.GetData(3, ref intAxes);
            DA.GetData(4, ref intEdges);

            var rayGenerators = gens.Select(g => g.Value).ToList();
            // A null wrapped value falls back to a Complete(false) line strategy, and the next
            // line falls back to a default MemberSetup in the same way, so the strategy never
            // receives a null line strategy or setup.
            var lineStrat = ghStrat.Value ?? new Complete(false);
            var setup = ghSetup.Value ?? new RenraNex.Regions.Utility.MemberSetup();

            var strat = new RenraNex.Regions.Strategies.PSubs.MembersOnRays(rayGenerators, lineStrat, setup) { IntersectAxes = intAxes, IntersectEdges = intEdges };
            DA.SetData(0, new RenraNex.GH.Core.Params.GH_RegionStrategy(strat));
        }
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper stores this Guid in saved definitions to locate the component, so changing
        /// it orphans instances already placed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("8AA052DF-8ED9-4489-8C7A-02628577D680");
    }
}
