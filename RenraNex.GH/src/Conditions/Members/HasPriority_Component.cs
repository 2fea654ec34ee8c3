/*
 * Produces a member condition that accepts members whose priority lies within a domain, with a
 * flag for strict inclusion. Both inputs must yield data, or SolveInstance returns and the output
 * stays empty. The Rhino interval is converted to a STUDIO domain before the HasPriority condition
 * is built. That condition is wrapped as a plain, untyped condition.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Conditions;
using STUDIO.Core.Priorities;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Conditions.Members
{
    public class HasPriority_Component : STUDIOLicensedComponent
    {
        public HasPriority_Component() : base("(Member) Priority", "Priority", "Condition that tests whether the priority of a member is within a given domain.", "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domain", "D", "Acceptable priority domain", GH_ParamAccess.item);
            // The default true means strict inclusion applies when the input is left unconnected.
            pManager.AddBooleanParameter("Strict", "S", "Strict domain inclusion", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Interval.Unset is only a placeholder, since GetData either replaces it or the method
            // returns.
            Interval interval = Interval.Unset;
            bool strict = true;

            if (!DA.GetData(0, ref interval))
                return;
            // A failed read stops the solve here instead of falling back to the local true.
            if (!DA.GetData(1, ref strict))
                return;

            RenraNex.Conditions.Members.HasPriority hasPriority = new RenraNex.Conditions.Members.HasPriority(interval.ToStudioDomain(), strict);
            DA.SetData(0, new GH_Condition(hasPriority));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions refer to the component by this GUID, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("BD69269F-C9DD-417A-A56B-59F9FD05147C");
    }
}
