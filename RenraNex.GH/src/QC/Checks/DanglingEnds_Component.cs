/*
 * Builds a dangling-ends check that looks for members lacking a terminal connection at either end,
 * optionally narrowed to length ranges and to members matching a condition. Both inputs are
 * optional, and the inherited base emits the resulting check as a health check.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Params;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using System;
using System.Collections.Generic;
using RenraNex.Members;
using STUDIO.RhinoCommon.Extensions;
using System.Linq;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using RenraNex.Utility.QC.Assembly;

namespace RenraNex.GH.QC.Checks
{
    public class DanglingEnds_Component : CheckComponentBase
    {
        public DanglingEnds_Component() : base("Dangling Ends", "Ends", "Checks to ensure members have a terminal connection at both ends.") { }
        public override Guid ComponentGuid => new Guid("38E121C9-B43E-4746-95F7-1E1854CBB6AE");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Concern Domains", "D", "Optional length domains to constrain failure cases", GH_ParamAccess.list);
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Optional condition for which members to check", GH_ParamAccess.item);
            // Both inputs are optional, so an unwired component still produces a check.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
        }

        protected override AssemblyCheck GetCheck(IGH_DataAccess DA)
        {
            List<Interval> lengths = new List<Interval>();
            GH_Condition<Member> cond = new GH_Condition<Member>();

            // An unwired list input leaves the list empty, giving ConcernLengths no entries.
            DA.GetDataList(0, lengths);
            DA.GetData(1, ref cond);

            // Each Rhino Interval is converted to a STUDIO domain in input order; a missing or
            // null condition falls back to TrueCondition, so all members are considered.
            return new DanglingEnds() { ConcernLengths = lengths.Select((i) => i.ToStudioDomain()).ToList(), Condition = cond?.Value ?? new TrueCondition<Member>() };
        }
    }
}
