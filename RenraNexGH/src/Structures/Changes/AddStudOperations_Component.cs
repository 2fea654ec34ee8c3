/*
 * Builds a structure change that adds operations to members at each point where they meet the
 * given intersectors. Each intersector is paired with an operation type to make one
 * IntersectorOperationGenerator. Each generator carries its own member condition, operation
 * condition and tolerance. The list of generators goes to AddOperationsAtIntersections, which is
 * returned as the structure change.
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
using STUDIO.Core.Algorithms.DomainSpaces.Distribution;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenraNexGH.Structures.Changes
{
    public class AddStudOperations_Component : StructureChangeComponent
    {
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override Guid ComponentGuid => new Guid("35537EA8-7BB9-4E4E-A9BF-159BCBB3BEE8");
        public AddStudOperations_Component() : base("Add Stud Operations", "AddOps", "Adds a stud operation to members in an structure anywhere a member intersects the provided point, curve, plane, or box", "RenraNex", "05_Structures") 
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

            // Tolerance and the two conditions are optional. Only the intersector and
            // operation-type lists are required.
            pManager[InOffset + 2].Optional = true;
            pManager[InOffset + 3].Optional = true;
            pManager[InOffset + 4].Optional = true;
        }

        protected override IChange<RenraNex.Structures.Structure>? GetChange(IGH_DataAccess DA)
        {
            List<GH_MemberIntersector> inIntersectors = new List<GH_MemberIntersector>();
            List<string> inOperationTypes = new List<string>();
            // This default is the active project's distance tolerance. It is kept when the
            // tolerance input gives no data, because GetData then leaves the ref value as it was.
            double tolerance = RenraNexProject.ActiveProject.DistanceTolerance;
            GH_Condition<Member> memberCondition = new GH_Condition<Member>();
            GH_Condition<MemberOperationPair> operationCondition = new GH_Condition<MemberOperationPair>();

            if (!DA.GetDataList(InOffset, inIntersectors)) return null;
            if (!DA.GetDataList(InOffset + 1, inOperationTypes)) return null;
            DA.GetData(InOffset + 2, ref tolerance);
            DA.GetData(InOffset + 3, ref memberCondition);
            DA.GetData(InOffset + 4, ref operationCondition);

            // The lists may be read successfully yet be empty, and indexing below needs at least
            // one item in each.
            if (inIntersectors.Count == 0 || inOperationTypes.Count == 0) return null;

            List<IntersectorOperationGenerator> addOperations = new List<IntersectorOperationGenerator>();

            // The loop runs for the longer list, and the shorter list repeats its last item.
            // Example: 1 intersector and 3 types give three generators on the same intersector,
            // one for each type.
            for (int i = 0; i < Math.Max(inIntersectors.Count, inOperationTypes.Count); i++)
            {
                var operation = new Machine1dPunch(
                    inOperationTypes[Math.Min(i, inOperationTypes.Count - 1)],
                    0);

                var intersector = inIntersectors[Math.Min(i, inIntersectors.Count - 1)];

                // When a condition input is not connected, TrueCondition is used, so every member
                // and every member-operation pair passes. The same condition objects are shared by
                // all generators.
                addOperations.Add(new IntersectorOperationGenerator(operation, intersector.Value)
                {
                    MemberCondition = memberCondition.Value ?? new TrueCondition<Member>(),
                    OperationCondition = operationCondition.Value ?? new TrueCondition<MemberOperationPair>(),
                    Tolerance = tolerance
                });
            }

            // The member filter travels inside each generator here, not in a MembersProxy.
            return new RenraNex.Structures.Changes.AddOperationsAtIntersections(addOperations);
        }
    }
}
