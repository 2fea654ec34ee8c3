/*
 * Builds a change that reorders the members of a structure according to a list of member
 * conditions. The conditions are read as a required list and handed to ReorderMembers as a unit.
 * Errors in reading them make GetChange return null.
 */
using Grasshopper.Kernel;

using RenraNex.Changes.Structures;
using RenraNex.GH.Core.Components.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Extensions;
using STUDIO.GH.Params;

using RenraNex.GH.Core.Resources;
using RenraNex.Structures;

using System;
using System.Drawing;

namespace RenraNex.GH.Structures.Changes
{
    public class OrderMembers_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        public override Guid ComponentGuid => new Guid("bc3c8c9f-e64b-42c4-b9ae-81f34060cc3f");

        public OrderMembers_Component()
          : base("Order Members", "Order",
              "Order the members in a structure based on conditions",
              "RenraNex", "05_Structures")
        {
            // This component sets the base class's ShouldRegenerate flag to false, unlike the
            // other structure change components shown, which leave it as is.
            ShouldRegenerate = false;
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            // AsList makes the input a list, and it is not marked Optional, so an empty or missing
            // list is reported through access errors.
            registry.AddCondition<global::RenraNex.Members.Member>("Member Conditions", "C", "Member Conditions").AsList();
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            // The conditions reach ReorderMembers in the order they appear on the input list.
            var conditions = access.ConditionList<global::RenraNex.Members.Member>("Member Conditions").Get();
            // Returning null here keeps a ReorderMembers from being built when the required list
            // could not be read.
            if (access.HasErrors) return null;

            return new ReorderMembers(conditions);
        }
    }
}
