/*
 * Builds a structure change that adds a single punch operation to members wherever they meet an
 * intersector geometry. GetChange reads the inputs registered under the same names and creates one
 * Machine1dPunch from the operation type text. It hands that punch to a member-level AddOperation,
 * together with the intersection tolerance and the optional pair condition. The member condition
 * gates that change through When, and MembersProxy adapts it to act on a Structure. Unlike the
 * series component, no distributor, inflation or overlap is involved.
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
    public class AddPunch_Component : StructureChangeComponent
    {
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new Guid("ADE2B0CE-9858-40AF-9E23-1F2EA988B607");

        public AddPunch_Component() : base("Add Punch", "Punch", "Adds a punch operation to members in an structure anywhere a member intersects the provided point, curve, plane, or box", "RenraNex", "05_Structures")
        {
            this.ShouldRegenerate = false;
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            registry.AddMemberIntersector("Intersector", "I", "Point, curve, plane, or box used to generate operation locations");
            registry.AddText("Operation Type", "O", "Type of operation to be added");
            // Tolerance has no registered default; when it is unwired, the fallback is the active
            // project's distance tolerance, read at the Or call in GetChange.
            registry.AddNumber("Tolerance", "T", "Intersection Tolerance")
                .Optional();
            registry.AddCondition<Member>("Member Condition", "MC", "Optional member condition to determine which members are included. If ommitted, all assembly members will be included.")
                .Optional();
            registry.AddCondition<MemberOperationPair>("Member-Operation Condition", "OC", "Optional member-operation pair condition to determine which operations should be allowed. If ommited, all operations will be kept.")
                .Optional();
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            var intersector = access.MemberIntersector("Intersector").Get();
            var operationType = access.Text("Operation Type").Get();
            var tolerance = access.Number("Tolerance").Or(RenraNexProject.ActiveProject.DistanceTolerance);
            var memberCondition = access.Condition<Member>("Member Condition").OrNull();
            var operationCondition = access.Condition<MemberOperationPair>("Member-Operation Condition").OrNull();

            // Any input read error stops here with null, so no half-configured change is produced.
            if (access.HasErrors)
                return null;

            // Built the same way as in AddPunchSeries_Component; only the type text varies with
            // the inputs.
            var operation = new Machine1dPunch(operationType, 0, OperationSource.User, Guid.Empty);

            // Both conditions may be null when their inputs are unwired and are passed on as they
            // are: the pair condition to AddOperation and the member condition to When.
            var innerChange = new AddOperation(operation, intersector, tolerance, operationCondition)
                .When(memberCondition);

            return new MembersProxy(innerChange);
        }
    }
}
