/*
 * Builds a SplitMember change from a required list of member intersectors, an optional member
 * condition and an optional tolerance, then wraps it in MembersProxy so it applies to a Structure.
 * The tolerance falls back to the active project's distance tolerance. GetChange returns null
 * instead of a change whenever any keyed read reports an error.
 */
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Params;
using RenraNex.Changes.Members;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.Conditions;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Components.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Projects;
using System;
using System.Drawing;
using RenraNex.Structures;
using Grasshopper.Kernel;

namespace RenraNex.GH.Structures.Changes
{
   public class SplitMembers_Component : StructureChangeComponent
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
         get => new Guid("6e873ced-8737-4994-a865-e3d70e0a2ce4");
      }

      public SplitMembers_Component()
      : base(
         "Split Members",
         "Split",
         "Split members in a structure where they intersect provided geometry",
         "RenraNex",
         "05_Structures"
      )
      { }

      protected override void RegisterChangeInputParams(ParamRegistry registry)
      {
         // AsList makes this input a list with no Optional call, so it is the one input the change
         // cannot do without.
         registry.AddMemberIntersector(
            "Intersectors",
            "I",
            "Points, curves, planes, or boxes used to generate operation locations"
         )
         .AsList();

         registry.AddCondition<Member>(
            "Member Condition",
            "C",
            "Optional member condition to determine which members are included. If ommitted, all assembly members will be included."
         )
         .Optional();

         registry.AddNumber(
            "Tolerance",
            "T",
            "Intersection Tolerance"
         )
         .Optional();
      }

      protected override IChange<Structure> GetChange(ParamAccess access)
      {
         // Get() has no fallback, unlike the Or calls below. Whether a missing value stops the
         // change is decided by the HasErrors check after all the reads.
         var intersectors = access.MemberIntersectorList("Intersectors")
            .Get();

         // A missing condition stays null and is handed to When below. It is not replaced with a
         // true condition as in RemoveConnections_Component.
         var condition = access.Condition<Member>("Member Condition")
            .OrNull();

         // The fallback is read from RenraNexProject.ActiveProject on each call, so it follows
         // whichever project is active at solve time.
         var tolerance = access.Number("Tolerance")
            .Or(RenraNexProject.ActiveProject.DistanceTolerance);

         // All three reads run before this check, so errors from any of the inputs are counted.
         // Returning null produces no change.
         if (access.HasErrors)
            return null;

         // When(condition) attaches the member condition to the split, and MembersProxy then
         // adapts the member change to the structure.
         var splitMember = new SplitMember(intersectors, tolerance).When(condition);
         return new MembersProxy(splitMember);
      }
   }
}
