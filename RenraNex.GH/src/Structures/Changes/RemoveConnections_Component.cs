/*
 * Builds a RemoveConnections structure change whose selection comes from an optional connection
 * condition. When no condition is supplied, GetChange falls back through OrTrue, which the input
 * description says removes all connections. The condition is passed straight to RemoveConnections,
 * with no proxy wrapping.
 */
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Params;
using RenraNex.Changes.Structures;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.Connections;
using RenraNex.Conditions;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;
using RenraNex.Structures;
using Grasshopper.Kernel;

namespace RenraNex.GH.Structures.Changes
{
   public class RemoveConnections_Component : StructureChangeComponent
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
         get => new Guid("9f4cd126-370a-4a2b-b5ae-74caacf7e6b1");
      }

      public RemoveConnections_Component()
      : base(
         "Remove Connections",
         "RemCon",
         "Remove connections from a structure",
         "RenraNex",
         "05_Structures"
      )
      { }

      protected override void RegisterChangeInputParams(ParamRegistry registry)
      {
         // The name "Connection Condition" is the key that GetChange uses to read this input back.
         registry.AddCondition<Connection>(
            "Connection Condition",
            "C",
            "Optional connection condition to determine which connections should be removed. If ommited, all connections will be removed."
         )
         .Optional();
      }

      protected override IChange<Structure> GetChange(ParamAccess access)
      {
         // OrTrue gives the fallback used when the optional input is empty, so RemoveConnections
         // always receives a condition.
         var connectionCondition = access.
            Condition<Connection>("Connection Condition")
            .OrTrue();

         // RemoveConnections is returned directly as the structure change.
         // ToggleInvertPriority_Component, by contrast, wraps its change in ConnectionsProxy.
         return new RemoveConnections(connectionCondition);
      }
   }
}
