/*
 * Grasshopper component that assembles an OperationsOnRays region strategy from an operation name,
 * a region ray generator, a ray line strategy and two optional filters. The first three inputs are
 * required. The member condition and the member-operation condition are optional and default to
 * conditions that accept everything. The result is wrapped in a GH_RegionStrategy on the single
 * output.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.GH.Attributes;
using RenraNex.GH.Core;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions;
using RenraNex.Regions.Strategies.Modify;
using RenraNex.Core.Resources;
using RenraNex.Members;
using System;
using RenraNex.Regions.Strategies.Modify.Cleanup;
using STUDIO.Core.Geometry.Rays;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.GH.Conditions;
using RenraNex.Conditions.MemberOperation;

namespace RenraNexGH.Regions.Modify
{
    public class OperationsOnRays_Component : STUDIOLicensedComponent
    {
        public OperationsOnRays_Component()
            : base(
                "Operations On Ray",
                "OpRay", 
                "Create operations on generated rays", 
                "RenraNex",
                "04_Regions") { }

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.senary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Operation Name", "N", "Name of operation to be generated", GH_ParamAccess.item);
            pManager.AddParameter(new RayGenerator_Param<Region>(), "Ray Generator", "G", "Ray generator", GH_ParamAccess.item);
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", "S", "Ray line strategy", GH_ParamAccess.item);

            // Both condition inputs share the nickname C; SolveInstance tells them apart by index,
            // 3 and 4.
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Optional member condition to determine which members are included. If ommitted, all members will be included.", GH_ParamAccess.item);
            pManager[3].Optional = true; //default will be TrueCondition<Member>
            
            pManager.AddParameter(new Condition_Param<MemberOperationPair>(), "Member-Operation Condition", "C", "Optional member-operation pair condition to determine which operations should be allowed. If ommited, all operations will be kept.", GH_ParamAccess.item);
            pManager[4].Optional = true; //default will be TrueCondition<MemberOperationPair>
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // These empty wrappers receive the input values; the two condition wrappers stay empty
            // when their optional inputs are unconnected.
            string name = string.Empty;
            GH_RayGenerator<Region> gen = new GH_RayGenerator<Region>();
            GH_RayLineStrategy lineStrategy = new GH_RayLineStrategy();

            GH_Condition<Member> memberCondition = new GH_Condition<Member>();
            GH_Condition<MemberOperationPair> operationCondition = new GH_Condition<MemberOperationPair>();

            // If the name, the generator or the line strategy is missing, the method returns
            // before setting the output, so the component produces no strategy for that solve.
            if (!DA.GetData(0, ref name)) { return; }
            if (!DA.GetData(1, ref gen)) { return; }
            if (!DA.GetData(2, ref lineStrategy)) { return; }
            // The return values are ignored here because both conditions are optional.
            DA.GetData(3, ref memberCondition);
            DA.GetData(4, ref operationCondition);

            // The generator has to produce rays for a Region, which is the type the Ray Generator
            // parameter at index 1 is declared for.
            var result = new OperationsOnRays(name, gen.Value, lineStrategy.Value);
            // A null condition value is swapped for a TrueCondition, so OperationsOnRays always
            // gets a non-null member filter and a non-null operation filter from this component.
            result.MemberCondition = memberCondition.Value ?? new TrueCondition<Member>();
            result.OperationCondition = operationCondition.Value ?? new TrueCondition<MemberOperationPair>();

            DA.SetData(0, new GH_RegionStrategy(result));
        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("FD53C144-EB17-4795-B644-2AA52CFF3009");
    }
}
