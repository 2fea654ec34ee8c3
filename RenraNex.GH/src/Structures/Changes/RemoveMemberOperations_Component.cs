/*
 * Builds a RemoveOperations member change from an optional member-operation condition, then wraps
 * it in MembersProxy so it can be returned as a change on a Structure. An empty condition input
 * falls back through OrTrue.
 */
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;
using RenraNex.Changes.Members;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;
using RenraNex.Structures;
using Grasshopper.Kernel;

namespace RenraNex.GH.Structures.Changes
{
   public class RemoveMemberOperations_Component : StructureChangeComponent
   {
      protected override Bitmap Icon
      {
         get => RenraNexGHResources.RenraNex_Red;
      }

      public override GH_Exposure Exposure
      {
         get => GH_Exposure.secondary;
      }

      public override Guid ComponentGuid
      {
         get => new Guid("9371a4df-0654-45fe-81b2-32249ce800dd");
      }

      public RemoveMemberOperations_Component()
      : base(
         "Remove Member Operations",
         "RemoveOp",
         "Remove member operations in a structure based on a condition",
         "RenraNex",
         "05_Structures"
      )
      {
         // The base flag is cleared at construction, in the same way as in
         // RegenerateStructure_Component.
         ShouldRegenerate = false;
      }

      protected override void RegisterChangeInputParams(ParamRegistry registry)
      {
         registry.AddCondition<MemberOperationPair>(
            "Member-Operation Condition",
            "C",
            "Member-Operation Condition"
            )
         .Optional();
      }

      protected override IChange<Structure> GetChange(ParamAccess access)
      {
         // The lookup name must match the one registered above. OrTrue provides the fallback when
         // the input is left empty.
         var memberOperationCondition = access.Condition<MemberOperationPair>("Member-Operation Condition")
            .OrTrue();

         // RemoveOperations comes from the member changes namespace. GetChange must return
         // IChange<Structure>, so MembersProxy is what adapts it to the structure.
         var removeChange = new RemoveOperations(memberOperationCondition);
         return new MembersProxy(removeChange);
      }
   }
}
