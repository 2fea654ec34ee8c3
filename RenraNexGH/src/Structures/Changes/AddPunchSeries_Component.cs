/*
 * Builds a structure change that adds a series of punch operations wherever members meet the given
 * intersectors. Each intersector is paired with an operation type to make one
 * DomainPunchGenerator, and all the generators share a single coverage strategy. The generators
 * are grouped into one composite member change. A MembersProxy then applies that change only to
 * members that pass the member condition.
 */
using Grasshopper.Kernel;
using RenraNex.Commands;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Structures.Changes.Proxies;
using STUDIO.Core.Algorithms.DomainSpaces.Distribution;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Structures.Changes
{
    public class AddPunchSeries_Component : StructureChangeComponent
    {
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override Guid ComponentGuid => new Guid("2EF18740-5C76-4392-B754-99D99F3ECEF3");
        public AddPunchSeries_Component() : base("Add Punch Series", "PunchSeries", "Adds a series of stud operations to members where it intersects the provided point, curve, plane, or box", "RenraNex", "05_Structures") 
        {
            ShouldRegenerate = false;
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberIntersector_Param(), "Intersectors", "I", "Points, curves, planes, or boxes used to generate operation locations", GH_ParamAccess.list);
            pManager.AddTextParameter("Operation Type", "O", "Type of operation to be added", GH_ParamAccess.list);
            pManager.AddNumberParameter("Inflation", "I", "Amount to inflate the area", GH_ParamAccess.item);
            pManager.AddNumberParameter("Min Overlap", "O", "Min punch overlap", GH_ParamAccess.item);
            pManager.AddNumberParameter("Tolerance", "T", "Intersection Tolerance", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Optional member condition to determine which members are included. If ommitted, all assembly members will be included.", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<MemberOperationPair>(), "Member-Operation Condition", "C", "Optional member-operation pair condition to determine which operations should be allowed. If ommited, all operations will be kept.", GH_ParamAccess.item);

            // Only the intersector and operation-type lists are required. Inflation, min overlap,
            // tolerance and both conditions fall back to the defaults set in GetChange.
            pManager[InOffset + 2].Optional = true;
            pManager[InOffset + 3].Optional = true;
            pManager[InOffset + 4].Optional = true;
            pManager[InOffset + 5].Optional = true;
            pManager[InOffset + 6].Optional = true;
        }

        protected override IChange<RenraNex.Structures.Structure>? GetChange(IGH_DataAccess DA)
        {
            List<GH_MemberIntersector> inIntersectors = new List<GH_MemberIntersector>();
            List<string> inOperationTypes = new List<string>();
            double inflation = 0;
            double minOverlap = 0;
            // Tolerance starts at the active project's distance tolerance. GetData leaves a ref
            // value unchanged when no data arrives, so this default stays unless a tolerance is
            // connected.
            double tolerance = RenraNexProject.ActiveProject.DistanceTolerance;
            GH_Condition<Member> memberCondition = new GH_Condition<Member>();
            GH_Condition<MemberOperationPair> operationCondition = new GH_Condition<MemberOperationPair>();

            if (!DA.GetDataList(InOffset, inIntersectors)) return null;
            if (!DA.GetDataList(InOffset + 1, inOperationTypes)) return null;
            DA.GetData(InOffset + 2, ref inflation);
            DA.GetData(InOffset + 3, ref minOverlap);
            DA.GetData(InOffset + 4, ref tolerance);
            DA.GetData(InOffset + 5, ref memberCondition);
            DA.GetData(InOffset + 6, ref operationCondition);

            // The list can be read successfully and still be empty, and the pairing loop below
            // needs at least one item in each list.
            if (inIntersectors.Count == 0 || inOperationTypes.Count == 0) return null;

            // One CoverSpace instance serves every generator. The remainder of the covered span is
            // added at the end.
            var strategy = new CoverSpace(minOverlap: minOverlap, addRemainderToEnd: true);
            var changes = new List<IChange<Member>>();
            // The loop runs for the longer list, and the shorter list repeats its last item.
            // Example: with 3 intersectors and 1 type, all three use type 0. With 2 intersectors
            // and 4 types, steps 2 and 3 reuse intersector 1.
            for (int i = 0; i < Math.Max(inIntersectors.Count, inOperationTypes.Count); i++)
            {
                var operation = new Machine1dPunch(
                    inOperationTypes[Math.Min(i, inOperationTypes.Count - 1)],
                    0);

                var intersector = inIntersectors[Math.Min(i, inIntersectors.Count - 1)];

                // With no operation condition connected, a TrueCondition keeps every
                // member-operation pair. Inflation and tolerance are the same for all generators.
                var generator = new DomainPunchGenerator(operation, intersector.Value, strategy)
                {
                    OperationCondition = operationCondition.Value ?? new TrueCondition<MemberOperationPair>(),
                    Inflation = inflation,
                    Tolerance = tolerance
                };

                changes.Add(generator);
            }

            // Member filtering is done here, once for the whole composite, instead of on each
            // generator as in AddStudOperations_Component.
            ICondition<Member> condition = memberCondition.Value ?? new TrueCondition<Member>();

            // The proxy turns the member-level composite change into the structure change that the
            // base class expects.
            return new MembersProxy(new CompositeChange<Member>(changes), condition);
        }
    }
}
