/*
 * Turns two optional boolean inputs, Solve and Regenerate Details, into a RegenerateStructure
 * change through the keyed parameter pipeline of StructureChangeComponent. Inputs are registered
 * by name in RegisterChangeInputParams and read back by the same names in GetChange, so the
 * strings must match exactly.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;
using RenraNex.Changes.Structures;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using System;
using System.Drawing;
using System.Runtime.Remoting.Contexts;

namespace RenraNex.GH.Structures.Changes
{
   public class RegenerateStructure_Component : StructureChangeComponent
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
         get => new Guid("e0e0c010-f236-4e7c-b10c-a4a47606acd5");
      }

      public RegenerateStructure_Component()
      : base(
         "Regenerate Structure",
         "Regen",
         "Resove a structure and regenerate all details",
         "RenraNex",
         "05_Structures"
      )
      {
         // The base flag is cleared when the component is built. Regeneration for this change is
         // controlled by the values passed to RegenerateStructure.
         ShouldRegenerate = false;
      }

      protected override void RegisterChangeInputParams(ParamRegistry registry)
      {
          // WithDefault(true) here and Or(true) in GetChange both produce true when the input is
          // unset, so the two should be kept in agreement.
          registry.AddBoolean(
             "Solve",
             "S",
             "If true, the structure will be resolved before regenerating."
         )
         .Optional()
         .WithDefault(true);

         registry.AddBoolean(
            "Regenerate Details",
            "R",
            "If true, member detailing will be regenerated."
        )
        .Optional()
        .WithDefault(true);
      }

      protected override IChange<Structure> GetChange(ParamAccess access)
      {
         // Each input is looked up by its registered name. A name that differs from the
         // registration would not match it.
         var solve = access.Boolean("Solve").Or(true);

         var regenDetails = access.Boolean("Regenerate Details").Or(true);

         // The arguments are positional: solve comes first, then regenDetails.
         return new RegenerateStructure(solve, regenDetails);
      }
   }
}
