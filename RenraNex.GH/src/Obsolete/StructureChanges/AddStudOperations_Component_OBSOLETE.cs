/*
 * Builds a structure change that adds punch operations to members wherever the given intersectors
 * meet them. GetChange reads the intersectors, the operation type names, a tolerance and two
 * optional conditions. It pairs intersectors with type names index by index and makes one
 * AddOperation per pair, each gated by the member condition. All of these are combined into one
 * composite member change, lifted to the structure through MembersProxy. A missing or empty
 * required list makes it return null.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Params;
using RenraNex.Changes.Members;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenraNex.GH.Obsolete.StructureChanges
{
    public class AddStudOperations_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public override Guid ComponentGuid => new Guid("35537EA8-7BB9-4E4E-A9BF-159BCBB3BEE8");

        public AddStudOperations_Component_OBSOLETE() : base("Add Stud Operations", "AddOps", "Adds a stud operation to members in an structure anywhere a member intersects the provided point, curve, plane, or box", "RenraNex", "05_Structures")
        {
            ShouldRegenerate = false;
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberIntersector_Param(), "Intersectors", "I", "Points, curves, planes, or boxes used to generate operation locations", GH_ParamAccess.list);
            pManager.AddTextParameter("Operation Type", "O", "Type of operation to be added", GH_ParamAccess.list);
            pManager.AddNumberParameter("Tolerance", "T", "Intersection Tolerance", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Optional member condition to determine which members are included. If ommitted, all assembly members will be included.", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<MemberOperationPair>(), "Member-Operation Condition", "C", "Optional member-operation pair condition to determine which operations should be allowed. If ommited, all operations will be kept.", GH_ParamAccess.item);

            // The tolerance and both conditions are optional; the intersector list and the
            // operation type list must be supplied.
            pManager[InOffset + 2].Optional = true;
            pManager[InOffset + 3].Optional = true;
            pManager[InOffset + 4].Optional = true;
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {

            List<GH_MemberIntersector> intersectors = new List<GH_MemberIntersector>();
            List<string> operationTypes = new List<string>();
            // The tolerance starts as the active project's distance tolerance and keeps that value
            // when T has no data, because GetData leaves the ref value alone when it fails. The
            // null-forgiving read means a project must be active before this runs.
            double tolerance = RenraNexProject.ActiveProject!.DistanceTolerance;
            GH_Condition<Member> memberCondition = new GH_Condition<Member>();
            GH_Condition<MemberOperationPair> operationCondition = new GH_Condition<MemberOperationPair>();


            if (!DA.GetDataList(InOffset + 0, intersectors)) return null;
            if (!DA.GetDataList(InOffset + 1, operationTypes)) return null;
            DA.GetData(InOffset + 2, ref tolerance);
            DA.GetData(InOffset + 3, ref memberCondition);
            DA.GetData(InOffset + 4, ref operationCondition);

            // A connected but empty list also yields null, which also keeps the Count - 1 indexing
            // below from reaching -1.
            if (intersectors.Count == 0 || operationTypes.Count == 0) return null;


            List<IChange<Member>> memberChanges = new List<IChange<Member>>();

            // The loop runs as many times as the longer list, and the shorter list repeats its
            // last item. For example, 3 intersectors and 1 type give three operations that all use
            // that type, while 2 intersectors and 4 types pair types 3 and 4 with the second
            // intersector.
            for (int i = 0, i_count = Math.Max(intersectors.Count, operationTypes.Count); i < i_count; i++)
            {
                // Each pass builds its own Machine1dPunch, so no operation instance is shared
                // between the AddOperation changes.
                var op = new Machine1dPunch(operationTypes[Math.Min(i, operationTypes.Count - 1)], 0, OperationSource.User, Guid.Empty);
                var intersector = intersectors[Math.Min(i, intersectors.Count - 1)];

                // Without a member condition, a TrueCondition is used so that no member is
                // filtered out.
                var condition = memberCondition.Value ?? new TrueCondition<Member>();

                // The operation condition falls back to a TrueCondition in the same way, and each
                // AddOperation gets the same tolerance.
                memberChanges.Add(
                    new AddOperation(op, intersector.Value!)
                    {
                        OperationCondition = operationCondition.Value ?? new TrueCondition<MemberOperationPair>(),
                        Tolerance = tolerance
                    }.When(condition)
                    );
            }


            // MembersProxy turns the combined member change into the IChange<Structure> that this
            // method must return.
            return new MembersProxy(
                new CompositeChange<Member>(memberChanges)
                );
        }
    }
}
