/*
 * Builds an OperationsOnRays region strategy from an operation name, a single PSub ray generator
 * and a ray line strategy, with optional member and member-operation conditions as filters. The
 * name, generator and line strategy are all required, and SolveInstance returns without output if
 * any of them cannot be read. Missing conditions are replaced with TrueCondition instances, so
 * every member and every member-operation pair is let through, as the input descriptions state.
 * The result goes to the single output wrapped in GH_RegionStrategy.
 */
using Grasshopper.Kernel;
using RenraNex.Regions.Strategies.PSubs;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using System;
using System.Drawing;

namespace RenraNex.GH.Regions.PSubs
{
   public class OperationsOnRays_Component : STUDIOLicensedComponent
   {
      public OperationsOnRays_Component()
      : base
      (
         "[PSub] Operations On Ray",
         "OpRay",
         "Create operations on generated rays",
         "RenraNex",
         "04_Regions"
      )
      { }

      public override GH_Exposure Exposure
      {
         get => GH_Exposure.senary;
      }

      protected override void RegisterInputParams(GH_InputParamManager pManager)
      {
         pManager.AddTextParameter(
            "Operation Name",
            "N",
            "Name of operation to be generated",
            GH_ParamAccess.item
         );

         pManager.AddParameter(
            new RayGenerator_Param<PSub>(),
            "Ray Generator",
            "G",
            "PSub Ray generator",
            GH_ParamAccess.item
         );

         pManager.AddParameter(
            new RayLineStrategy_Param(),
            "Ray Line Strategy",
            "S",
            "Ray line strategy",
            GH_ParamAccess.item
         );

         pManager.AddParameter(
            new Condition_Param<Member>(),
            "Member Condition",
            "C",
            "Optional member condition to determine which members are included. If ommitted, all members will be included.",
            GH_ParamAccess.item
         );

         // This flag is set right after the parameter is added, so index 3 refers to the member
         // condition. It has to stay in step with the order of registration.
         pManager[3].Optional = true;

         pManager.AddParameter(
            new Condition_Param<MemberOperationPair>(),
            "Member-Operation Condition",
            "C",
            "Optional member-operation pair condition to determine which operations should be allowed. If ommited, all operations will be kept.",
            GH_ParamAccess.item
         );

         pManager[4].Optional = true;
      }

      protected override void RegisterOutputParams(GH_OutputParamManager pManager)
      {
         pManager.AddParameter(
            new RegionStrategy_Param(),
            "Strategy",
            "S",
            "Region Strategy",
            GH_ParamAccess.item
         );
      }

      protected override void SolveInstance(IGH_DataAccess DA)
      {
         // These initial values are only targets for GetData. The three guarded reads below return
         // early rather than continue with them.
         var name = string.Empty;
         var genGoo = new GH_RayGenerator<PSub>();
         var lsGoo = new GH_RayLineStrategy();
         var memberConditionGoo = new GH_Condition<Member>();
         var operationConditionGoo = new GH_Condition<MemberOperationPair>();

         // Inputs 0 to 2 are read in order, and the first one that fails ends the solve with no
         // output.
         if (!DA.GetData(0, ref name))
            return;

         if (!DA.GetData(1, ref genGoo))
            return;

         if (!DA.GetData(2, ref lsGoo))
            return;

         // The return values are ignored here. A missing condition leaves the new, empty goo in
         // place, and its null Value is replaced by a TrueCondition below.
         DA.GetData(3, ref memberConditionGoo);

         DA.GetData(4, ref operationConditionGoo);

         var generator = genGoo.Value;

         // The line strategy is passed through with no default, unlike MembersOnRays_Component,
         // because input 2 is required here.
         var lineStrategy = lsGoo.Value;

         // The conditions are set in the initializer and never left null: each falls back to a
         // TrueCondition of the matching type.
         var strategy = new OperationsOnRays(
            name,
            generator,
            lineStrategy
         )
         { 
            MemberCondition = memberConditionGoo.Value ?? new TrueCondition<Member>(),
            OperationCondition = operationConditionGoo.Value ?? new TrueCondition<MemberOperationPair>()
         };

         DA.SetData(0, new GH_RegionStrategy(strategy));
      }

      protected override Bitmap Icon
      {
         get => RenraNexGHResources.RenraNex_Red;
      }

      public override Guid ComponentGuid
      {
         // Grasshopper identifies the component by this GUID in saved definitions, so it must not
         // change.
         get => new Guid("FD53C144-EB17-4795-B644-2AA52CFF3009");
      }
   }
}
