/*
 * Exposes member removal as a Grasshopper component: RegisterChangeInputParams declares one
 * optional member condition, and GetChange reads it back by name and wraps it in a RemoveMembers
 * change, returned as an IChange<Structure>.
 */
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Params;
using RenraNex.Changes.Structures;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using System;
using System.Drawing;
using RenraNex.Structures;
using Grasshopper.Kernel;

namespace RenraNex.GH.Structures.Changes
{
   /// <summary>
   /// Grasshopper component that removes members matching a member condition.
   /// </summary>
   public class RemoveMembers_Component : StructureChangeComponent
   {
      protected override Bitmap Icon
      {
         get => RenraNexGHResources.RenraNex_Red;
      }

      public override GH_Exposure Exposure
      {
         // Secondary exposure puts the component in the second group of its panel in the
         // 05_Structures subcategory.
         get => GH_Exposure.secondary;
      }

      public override Guid ComponentGuid
      {
         // The Guid identifies the component in saved Grasshopper files, so changing it breaks
         // existing definitions that use this component.
         get => new Guid("95de4b0a-a171-4bc4-96a9-d07d99868afe");
      }

      public RemoveMembers_Component()
      : base(
         "Remove Members",
         "RemMem",
         "Remove members from a structure",
         "RenraNex",
         "05_Structures"
      )
      { }

      protected override void RegisterChangeInputParams(ParamRegistry registry)
      {
         // This name must match the string GetChange passes to access.Condition, and Optional lets
         // the component run with nothing connected.
         registry.AddCondition<Member>(
            "Member Condition",
            "C",
            "Member Condition"
            )
         .Optional();
      }

      /// <summary>
      /// Without a condition, OrTrue matches all members, so the structure loses every member.
      /// </summary>
      protected override IChange<Structure> GetChange(ParamAccess access)
      {
         var memberCondition = access.Condition<Member>("Member Condition")
            .OrTrue();

         return new RemoveMembers(memberCondition);
      }
   }
}
