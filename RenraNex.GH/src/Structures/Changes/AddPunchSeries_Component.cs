/*
 * Builds a structure change that places a series of punch operations along members where they meet
 * an intersector geometry. RegisterChangeInputParams declares the inputs, and GetChange reads them
 * back by the same names, so renaming a parameter means renaming it in both places. GetChange
 * turns the operation type text into a punch and pairs it with a cover-space distributor built
 * from the min overlap. With these it builds a member-level AddPunchSeries. That change is gated
 * by the optional member condition and wrapped in MembersProxy so it can be returned as a change
 * on a whole Structure.
 */
using System;

using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Extensions;

using RenraNex.Changes.Members;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.Conditions.Members;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Components.Extensions;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Structures;

using Grasshopper.Kernel;
using RenraNex.Projects;
using STUDIO.Core.Algorithms.DomainSpaces.Distribution;

namespace RenraNex.GH.Structures.Changes
{
    public class AddPunchSeries_Component : StructureChangeComponent
    {
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new Guid("3E83DC8F-DFA8-4B81-B37E-1C5A60C7DD86");

        public AddPunchSeries_Component() : base("Add Punch Series", "Punches", "Adds a series of stud operations to members where it intersects the provided point, curve, plane, or box", "RenraNex", "05_Structures")
        {
            this.ShouldRegenerate = false;
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            registry.AddMemberIntersector("Intersector", "I", "Point, curve, plane, or box used to generate operation locations");
            registry.AddText("Operation Type", "O", "Types of operation to be added");
            // Inflation and Min Overlap default to 0 here and again in the Or fallbacks in
            // GetChange; they are separate literals, so change both together.
            registry.AddNumber("Inflation", "I", "Amount to inflate the area")
                .Optional().WithDefault(0);
            registry.AddNumber("Min Overlap", "O", "Min punch overlap")
                .Optional().WithDefault(0);
            // The default here is the active project's tolerance at the moment registration runs,
            // while the Or fallback in GetChange reads the active project again at solve time.
            registry.AddNumber("Tolerance", "T", "Intersection Tolerance")
                .Optional().WithDefault(RenraNexProject.ActiveProject.DistanceTolerance);
            registry.AddCondition<Member>("Member Condition", "C", "Optional member condition to determine which members are included. If ommitted, all assembly members will be included.")
                .Optional();
            registry.AddCondition<MemberOperationPair>("Member-Operation Condition", "C", "Optional member-operation pair condition to determine which operations should be allowed. If ommited, all operations will be kept.")
                .Optional();
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            var intersector = access.MemberIntersector("Intersector").Get();
            var operationType = access.Text("Operation Type").Get();
            var inflation = access.Number("Inflation").Or(0);
            var minOverlap = access.Number("Min Overlap").Or(0);
            var tolerance = access.Number("Tolerance").Or(RenraNexProject.ActiveProject.DistanceTolerance);
            var memberCondition = access.Condition<Member>("Member Condition").OrNull();
            var operationCondition = access.Condition<MemberOperationPair>("Member-Operation Condition").OrNull();

            // When the access reports errors from reading the inputs, no change is built and null
            // is returned.
            if (access.HasErrors)
                return null;

            // The punch handed to AddPunchSeries; only its type text comes from the inputs, and
            // the other arguments are fixed.
            var operation = new Machine1dPunch(operationType, 0, OperationSource.User, Guid.Empty);

            var distributor = new CoverSpace(minOverlap, true);

            // The two conditions act at different levels: the member-operation condition goes into
            // AddPunchSeries itself, while the member condition wraps the whole change through
            // When.
            var innerChange = new AddPunchSeries(operation, intersector, distributor, inflation, tolerance, operationCondition)
                .When(memberCondition);

            // MembersProxy lifts the member-level change into the IChange<Structure> this method
            // must return.
            return new MembersProxy(innerChange);
        }
    }
}
