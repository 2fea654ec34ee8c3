/*
 * Reads optional length intervals and an optional member condition from Grasshopper inputs and
 * packs them into a DanglingEnds assembly check. Both inputs may be left unconnected, so GetCheck
 * supplies its own fallbacks before building the check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.Utility.QC.Assembly;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.RhinoCommon.Extensions;
// ReSharper disable ArrangeNamespaceBody

namespace RenraNexGH.QC.Checks
{
    /// <summary>
    /// Produces a DanglingEnds check, optionally limited by member condition and by length domains.
    /// </summary>
    public class DanglingEnds_Component : CheckComponentBase
    {
        #region Constructors

        public DanglingEnds_Component() : base("Dangling Ends", "Ends", "Checks to ensure members have a terminal connection at both ends.")
        {
        }

        #endregion Constructors

        #region Overrides of CheckComponentBase

        public override Guid ComponentGuid => new Guid("38E121C9-B43E-4746-95F7-1E1854CBB6AE");

        #endregion Overrides of CheckComponentBase

        #region Overrides of STUDIOComponent

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The order of these registrations fixes the input indices, and GetCheck reads domains
            // from index 0 and the condition from index 1.
            pManager.AddIntervalParameter("Concern Domains", "D", "Optional length domains to constrain failure cases", GH_ParamAccess.list);
            pManager.AddParameter(new Condition_Param<RenraNex.Members.Member>(), "Member Condition", "C", "Optional condition for which members to check", GH_ParamAccess.item);

            // Both inputs are optional, so the component still produces a check when neither is
            // connected.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
        }

        #region Overrides of Component

        protected override AssemblyCheck GetCheck(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            List<Interval> lengths = new List<Interval>();

            // The goo starts with no condition, and the return statement handles both a null goo
            // and a null Value.
            GH_Condition<RenraNex.Members.Member> _condition = new GH_Condition<RenraNex.Members.Member>();

            // An empty list of domains is passed through as an empty ConcernLengths list.
            DA.GetDataList(0, lengths);
            DA.GetData(1, ref _condition);

            // Each interval maps one-to-one to a Domain in the same order, so two input intervals
            // give two ConcernLengths entries. With no condition supplied, Condition falls back to
            // a TrueCondition.
            return new DanglingEnds()
            {
                ConcernLengths = new List<STUDIO.Core.Geometry.Domain>(lengths.Select(i => i.ToStudioDomain())),
                Condition = _condition?.Value ?? new TrueCondition<RenraNex.Members.Member>()
            };
        }

        #endregion Overrides of Component

        #endregion Overrides of STUDIOComponent
    }
}
