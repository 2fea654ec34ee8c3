/*
 * Produces a ToggleInvertPriority connection change, optionally limited by a connection condition,
 * and wraps it in ConnectionsProxy so it applies to a Structure. According to the component
 * description, the change flips each selected connection's invert-priority setting between true
 * and false rather than setting it to a fixed value.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Params;
using RenraNex.Changes.Structures;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.Connections;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;
using RenraNex.Structures;

namespace RenraNex.GH.Structures.Changes
{
   public class ToggleInvertPriority_Component : StructureChangeComponent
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
         get => new Guid("52d94206-feb7-4b82-8071-1a8151f24868");
      }

      public ToggleInvertPriority_Component()
      : base(
         "Toggle Invert Connection Priority",
         "InvCon",
         "Toggles (true <-> false) whether a connection will invert member priority",
         "RenraNex",
         "05_Structures"
      )
      { }

      protected override void RegisterChangeInputParams(ParamRegistry registry)
      {
         // The name "Connection Condition" must match the lookup in GetChange.
         registry.AddCondition<Connection>(
            "Connection Condition",
            "C",
            "Connection Condition"
         )
         .Optional();
      }

      protected override IChange<Structure> GetChange(ParamAccess access)
      {
         // OrNull leaves a missing condition as null, and that null is passed to When unchanged.
         var condition = access.Condition<Connection>("Connection Condition")
            .OrNull();

         // The change takes no arguments. Because it toggles rather than sets, the description
         // implies that applying it twice returns connections to their earlier value.
         var change = new ToggleInvertPriority().When(condition);
         // ConnectionsProxy adapts the connection change to IChange<Structure>, the type GetChange
         // must return.
         return new ConnectionsProxy(change);
      }
   }
}
