/*
 * Packages a list of PSub ray generators, a ray line strategy, a member setup and two intersection
 * flags into a MembersOnRays region strategy, which it sends out wrapped as GH_RegionStrategy.
 * Only the generator list is required. When the line strategy or setup is missing, SolveInstance
 * uses a Complete(false) line strategy and a new MemberSetup, and both flags default to true.
 * SolveInstance only builds and configures the strategy object.
 */
using Grasshopper.Kernel;
using RenraNex.Regions.Strategies.PSubs;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Regions.PSubs
{
   public class MembersOnRays_Component : STUDIOLicensedComponent
   {
      public MembersOnRays_Component()
      : base(
         "[PSub] Members On Rays",
         "RayMem",
         "Create members on rays",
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
         pManager.AddParameter(
            new RayGenerator_Param<PSub>(),
            "Ray Generators",
            "G",
            "PSub Ray generators",
            GH_ParamAccess.list
         );

         pManager.AddParameter(
            new RayLineStrategy_Param(),
            "Ray Line Strategy",
            "S",
            "Ray line strategy",
            GH_ParamAccess.item
         );

         pManager.AddParameter(
            new MemberSetup_Param(),
            "Member Setup",
            "M",
            "Member setup",
            GH_ParamAccess.item
         );

         pManager.AddBooleanParameter(
            "Intersect Axes",
            "A",
            "Should consider intersections with member axes",
            GH_ParamAccess.item,
            true
         );

         pManager.AddBooleanParameter(
            "Intersect Edges",
            "E",
            "Should consider intersections with region edges",
            GH_ParamAccess.item,
            true
         );

         // These indexes follow the order of registration above, so they must be updated if inputs
         // are reordered. Index 0, the generator list, stays required and is the only input that
         // can stop the solve.
         pManager[1].Optional = true;
         pManager[2].Optional = true;
         pManager[3].Optional = true;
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
         // The goo wrappers are created up front so that GetData always has a target. If an
         // optional input is absent, the wrapper keeps its initial instance, and its Value is
         // handled by the ?? fallbacks below.
         var rayGens = new List<GH_RayGenerator<PSub>>();
         var ls = new GH_RayLineStrategy();
         var gh_setup = new GH_MemberSetup();

          // These match the defaults registered for inputs 3 and 4, so they still hold if GetData
          // leaves them untouched.
          var intersectAxes = true;

          var intersectEdges = true;

         // If the generator list cannot be read, the component returns without setting its output.
         if (!DA.GetDataList(0, rayGens))
            return;

         DA.GetData(1, ref ls);

         DA.GetData(2, ref gh_setup);

         DA.GetData(3, ref intersectAxes);

         DA.GetData(4, ref intersectEdges);

         // Each goo wrapper is unwrapped to its PSub ray generator before being passed to
         // MembersOnRays.
         var generators = rayGens.Select(g => g.Value).ToList();

         // A null Value, from a missing input or an empty wrapper, falls back to Complete(false).
         var lineStrategy = ls.Value ?? new Complete(false);

         var setup = gh_setup.Value ?? new MemberSetup();

         // The intersection flags are not constructor arguments, so they are assigned in the
         // object initializer after construction.
         var strategy = new MembersOnRays(generators, lineStrategy, setup)
         {
            IntersectAxes = intersectAxes,
            IntersectEdges = intersectEdges
         };

         DA.SetData(0, new GH_RegionStrategy(strategy));
      }

      protected override Bitmap Icon
      {
         get => RenraNexGHResources.RenraNex_Red;
      }

      public override Guid ComponentGuid
      {
         // Grasshopper identifies the component by this GUID in saved definitions, so changing it
         // breaks existing files.
         get => new Guid("8AA052DF-8ED9-4489-8C7A-02628577D680");
      }
   }
}
