/*
 * Grasshopper component that builds a PSub OperationsOnRays region strategy from an operation
 * name, one ray generator and a ray line strategy. Two optional conditions filter which members
 * and which member-operation pairs are kept. SolveInstance reads the three required inputs in
 * order and returns at the first one that is missing, leaving the output unset. An absent
 * condition is replaced with a TrueCondition before the strategy is wrapped and output.
 */
using System;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Params;

namespace RenraNexGH.Regions.PSubs
{
    public class OperationsOnRays_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public OperationsOnRays_Component() : base("[PSub] Operations On Ray", "OpRay", 
            "Create operations on generated rays", "RenraNex", "04_Regions") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.senary;
        
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Operation Name", "N", "Name of operation to be generated", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new RayGenerator_Param<PSub>(), "Ray Generator", "G", "PSub Ray generator", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", "S", "Ray line strategy", Grasshopper.Kernel.GH_ParamAccess.item);
            // The member condition is optional; when it is left empty, SolveInstance substitutes
            // an accept-all condition.
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Optional member condition to determine which members are included. If ommitted, all members will be included.", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[3].Optional = true;
            // The pair condition is optional as well and gets the same accept-all substitution.
            pManager.AddParameter(new Condition_Param<MemberOperationPair>(), "Member-Operation Condition", "C", "Optional member-operation pair condition to determine which operations should be allowed. If ommited, all operations will be kept.", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", Grasshopper.Kernel.GH_ParamAccess.item);
        }
        
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            string name = string.Empty;
            GH_RayGenerator<PSub> ghGen = new GH_RayGenerator<PSub>();
            GH_RayLineStrategy ghStrat = new GH_RayLineStrategy();
            GH_Condition<Member> memCond = new GH_Condition<Member>();
            GH_Condition<MemberOperationPair> opCond = new GH_Condition<MemberOperationPair>();

            // Name, generator and line strategy are all required. Unlike the members-on-rays
            // component, there is no default line strategy here, so a missing S stops the solve.
            if (!DA.GetData(0, ref name)) return;
            if (!DA.GetData(1, ref ghGen)) return;
            if (!DA.GetData(2, ref ghStrat)) return;
            // These results are ignored, so an unset condition keeps its freshly constructed goo,
            // and the null-coalescing below supplies the default.
            DA.GetData(3, ref memCond); 
            DA.GetData(4, ref opCond);

            // Null conditions become TrueCondition instances, which gives the include-everything
            // behaviour described by the inputs, so the strategy is never handed a null condition
            // from here.
            var strat = new RenraNex.Regions.Strategies.PSubs.OperationsOnRays(name, ghGen.Value, ghStrat.Value) { MemberCondition = memCond.Value ?? new TrueCondition<Member>(), OperationCondition = opCond.Value ?? new TrueCondition<MemberOperationPair>() };
            DA.SetData(0, new RenraNex.GH.Core.Params.GH_RegionStrategy(strat));
        }
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Saved definitions find the component by this Guid; changing it breaks files that already
        /// contain it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("FD53C144-EB17-4795-B644-2AA52CFF3009");
    }
}
