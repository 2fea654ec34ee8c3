/*
 * Reads a required transform and an optional member condition, then returns a TransformMembers
 * structure change. The condition falls back through OrTrue. GetChange returns null when any keyed
 * read reports an error, and otherwise converts the transform with ToStudioTransform before
 * building the change.
 */
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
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
   public class TransformMembers_Component : StructureChangeComponent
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
         get => new Guid("fc335924-bced-445f-ac7e-b809b4607c81");
      }

      public TransformMembers_Component()
      : base(
         "Transform Members",
         "XMem",
         "Transform Members in a structure",
         "RenraNex",
         "05_Structures"
      )
      { }

      protected override void RegisterChangeInputParams(ParamRegistry registry)
      {
         // The transform has no Optional call, so it is required, unlike the member condition
         // registered below.
         registry.AddTransform(
            "Transform",
            "X",
            "Transform to apply to members"
         );

         registry.AddCondition<Member>(
            "Member Condition",
            "C",
            "Member Condition to determine which members are transformed"
         )
         .Optional();
      }

      protected override IChange<Structure> GetChange(ParamAccess access)
      {
         // Get() has no fallback. Any failure is left to the HasErrors check below.
         var transform = access.Transform(
            "Transform"
         ).Get();

         var memberCondition = access.Condition<Member>(
            "Member Condition"
         ).OrTrue();

         // The check runs before the conversion, so a transform that failed to read is never
         // converted or used.
         if (access.HasErrors)
            return null;

         // ToStudioTransform converts the input value into the transform type that
         // TransformMembers takes. TransformMembers is returned directly, with no MembersProxy,
         // unlike in SplitMembers_Component.
         return new TransformMembers(
            transform.ToStudioTransform(),
            memberCondition
         );
      }
   }
}
