/*
 * Reads a Revit ElementFilter and outputs it as an element condition. SolveInstance gets the
 * filter, stops if access recorded any input error, and otherwise wraps the filter first in
 * FilterCondition and then in GH_Condition for the output.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using RenraNex.Revit.GH.Params;
using RenraNex.Revit.Interop.FromRevit;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Extensions;
using STUDIO.GH.Params;
using System;
using System.Drawing;

namespace RenraNex.Revit.GH.Components.FromRevit
{
    /// <summary>
    /// Wraps a Revit ElementFilter as an element condition for converters.
    /// </summary>
    public class FilterCondition_Component : KeyedComponent
    {
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new("90347549-e8f4-427f-ad9e-d18837556c85");

        public FilterCondition_Component() : base("(Element) Filter Condition", "FC", "Condition that wraps a Revit Element Filter.", "RenraNex.Revit", "Converters") { }

        /// <summary>
        /// Sealed, so derived components cannot change the single Filter input that SolveInstance
        /// reads by that key.
        /// </summary>
        protected sealed override void RegisterInputSpecs(ParamRegistry registry)
        {
            registry.Add<ElementFilter_Param>("Filter", "F", "Filter");
        }

        protected sealed override void RegisterOutputSpecs(ParamRegistry registry)
        {
            // This key must match the one SolveInstance writes to.
            registry.AddCondition("Condition", "C", "Element Condition");
        }

        protected override void SolveInstance(ParamAccess access)
        {
            // Get records a missing or invalid filter on access instead of throwing, which the
            // check below relies on.
            var f = access.Item<GH_ElementFilter, Autodesk.Revit.DB.ElementFilter>("Filter").Get();

            // The filter is required; stop when it is missing or invalid rather than wrap null.
            if (access.HasErrors) { return; }

            var condition = new FilterCondition(f);

            // GH_Condition is the goo type that carries the condition on the Condition output.
            access.SetOutput("Condition", new GH_Condition(condition));
        }
    }
}
