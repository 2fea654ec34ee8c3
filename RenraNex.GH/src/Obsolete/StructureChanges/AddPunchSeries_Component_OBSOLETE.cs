/*
 * Adds series of punch operations to members where they meet the given intersectors, as a
 * structure change for the base component. The intersectors and operation types are paired by
 * index into one AddPunchSeries change per pair. Every change shares one CoverSpace strategy built
 * from the minimum overlap, along with the inflation, the tolerance and an optional operation
 * condition. The member changes are combined, gated by an optional member condition, and wrapped
 * by MembersProxy so they apply to a Structure.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Algorithms.DomainSpaces.Distribution;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Assemblies;
using RenraNex.Changes.Members;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Utilities;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Structures;
using System;
using System.Collections.Generic;

namespace RenraNex.GH.Obsolete.StructureChanges
{
    public class AddPunchSeries_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
    {
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Grasshopper.Kernel.GH_Exposure Exposure => GH_Exposure.hidden;

        public override Guid ComponentGuid => new Guid("2EF18740-5C76-4392-B754-99D99F3ECEF3");

        public AddPunchSeries_Component_OBSOLETE() : base("Add Punch Series", "PunchSeries", "Adds a series of stud operations to members where it intersects the provided point, curve, plane, or box", "RenraNex", "05_Structures")
        {
            // This component leaves ShouldRegenerate false, unlike the base default it overrides.
            ShouldRegenerate = false;
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            // Input indices are offset by InOffset because the base class registers its own inputs
            // first.
            pManager.AddParameter(new MemberIntersector_Param(), "Intersectors", "I", "Points, curves, planes, or boxes used to generate operation locations", GH_ParamAccess.list);
            pManager.AddTextParameter("Operation Type", "O", "Type of operation to be added", GH_ParamAccess.list);
            pManager.AddNumberParameter("Inflation", "I", "Amount to inflate the area", GH_ParamAccess.item);
            pManager.AddNumberParameter("Min Overlap", "O", "Min punch overlap", GH_ParamAccess.item);
            pManager.AddNumberParameter("Tolerance", "T", "Intersection Tolerance", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Optional member condition to determine which members are included. If ommitted, all assembly members will be included.", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<MemberOperationPair>(), "Member-Operation Condition", "C", "Optional member-operation pair condition to determine which operations should be allowed. If ommited, all operations will be kept.", GH_ParamAccess.item);
            // Only the intersector and operation-type lists are required; the remaining five
            // inputs fall back to the defaults set in GetChange.
            pManager[InOffset + 2].Optional = true;
            pManager[InOffset + 3].Optional = true;
            pManager[InOffset + 4].Optional = true;
            pManager[InOffset + 5].Optional = true;
            pManager[InOffset + 6].Optional = true;
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            List<GH_MemberIntersector> intersectors = new List<GH_MemberIntersector>();
            List<string> operationTypes = new List<string>();
            double inflation = 0.0;
            double minOverlap = 0.0;
            // The tolerance starts at the project's distance tolerance and is replaced only when
            // the Tolerance input holds data.
            double tolerance = RenraNexProject.ActiveProject.DistanceTolerance;
            GH_Condition<Member> memberCondition = new GH_Condition<Member>();
            GH_Condition<MemberOperationPair> operationCondition = new GH_Condition<MemberOperationPair>();

            // A missing intersector or type list yields no change.
            if (!DA.GetDataList(InOffset + 0, intersectors)) { return null; }
            if (!DA.GetDataList(InOffset + 1, operationTypes)) { return null; }
            DA.GetData(InOffset + 2, ref inflation);
            DA.GetData(InOffset + 3, ref minOverlap);
            DA.GetData(InOffset + 4, ref tolerance);
            DA.GetData(InOffset + 5, ref memberCondition);
            DA.GetData(InOffset + 6, ref operationCondition);

            // GetDataList can succeed with an empty list, so empty lists are checked separately
            // and also return null.
            if (intersectors.Count == 0 || operationTypes.Count == 0) { return null; }

            // The minimum overlap is doubled before reaching CoverSpace; an overlap of 0.5 gives
            // 1.0. A single strategy instance is shared by every change built below.
            CoverSpace strategy = new CoverSpace(minOverlap * 2.0, true);

            var changes = new List<IChange<Member>>();
            // The longer list sets the count, and the shorter one repeats its last item. For
            // example, with 3 intersectors and 1 type, the loop runs 3 times and uses type 0 each
            // time.
            int count = Math.Max(intersectors.Count, operationTypes.Count);
            for (int i = 0; i < count; i++)
            {

                // A new Machine1dPunch is built on each pass, so changes never share an operation
                // object.
                Machine1dPunch operation = new Machine1dPunch(operationTypes[Math.Min(i, operationTypes.Count - 1)], 0.0, OperationSource.User, Guid.Empty);
                GH_MemberIntersector intersector = intersectors[Math.Min(i, intersectors.Count - 1)];
                // The operation condition defaults to a TrueCondition for each change when none is
                // supplied.
                AddPunchSeries change = new AddPunchSeries(operation, intersector.Value, strategy)
                {
                    OperationCondition = operationCondition?.Value ?? new TrueCondition<MemberOperationPair>(),
                    Inflation = inflation,
                    Tolerance = tolerance
                };
                changes.Add(change);
            }


            var condition = memberCondition?.Value ?? new TrueCondition<Member>();
            // The member condition gates the composite as a whole, not each AddPunchSeries
            // individually.
            return new RenraNex.Changes.Structures.Proxies.MembersProxy(new STUDIO.Core.Changes.CompositeChange<Member>(changes).When(condition));
        }
    }
}
