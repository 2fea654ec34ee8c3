/*
 * Produces a member condition that accepts members whose length lies within a domain, with a flag
 * for strict inclusion. Both the interval and the flag must be read, or SolveInstance returns with
 * the output empty. The interval is converted to a STUDIO domain and used to build a Length
 * condition. That condition is emitted as a plain, untyped condition.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Conditions.Members
{
    public class Length_Component : STUDIOLicensedComponent
    {
        public Length_Component() : base("(Member) Length", "Length", "Condition that tests whether the length of a member is within a given domain.", "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domain", "D", "Acceptable length domain", GH_ParamAccess.item);
            // The default true applies strict inclusion when the input is unconnected.
            pManager.AddBooleanParameter("Strict", "S", "Strict domain inclusion", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Interval.Unset is only a placeholder, since GetData overwrites it or the method
            // returns.
            Interval interval = Interval.Unset;
            bool strict = true;

            if (!DA.GetData(0, ref interval))
                return;
            // A failed read ends the solve here rather than keeping the local true.
            if (!DA.GetData(1, ref strict))
                return;


            RenraNex.Conditions.Members.Length length = new RenraNex.Conditions.Members.Length(interval.ToStudioDomain(), strict);
            DA.SetData(0, new GH_Condition(length));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions refer to the component by this GUID, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("B8FD3296-467C-408B-B518-5B55A7E1AA6B");
    }
}
