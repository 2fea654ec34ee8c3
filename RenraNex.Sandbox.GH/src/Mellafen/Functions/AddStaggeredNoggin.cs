/*
 * Places alternating raised and lowered members along datum lines. For each setup it builds a bay
 * context, and a solver picks Up, Down or Empty for each bay. The datum axis of each bay that
 * should get a member is then shifted up or down. All results are added to the structure and its
 * assemblies in one batch.
 */
using STUDIO.Core.Changes;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using RenraNex.Changes.Structures;
using RenraNex.Conditions.Members;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Sandbox.GH.Mellafen.Model;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Sandbox.GH.Mellafen.Functions
{
    public class AddStaggeredNoggin : Change<Structure>
    {
        private readonly double _offset;
        private readonly double _minBayWidth;
        private readonly IMemberType _memberType;
        private readonly ICondition<Member> _memberFilter;
        private readonly IEnumerable<StaggeredNogginSetup> _setups;

        public AddStaggeredNoggin(double offset, double minBayWidth, IMemberType memberType, ICondition<Member> memberFilter, IEnumerable<StaggeredNogginSetup> setups)
        {
            _offset = offset;
            _minBayWidth = minBayWidth;
            _memberType = memberType;
            _memberFilter = memberFilter;
            _setups = setups;
        }

        public override void Apply(Structure structure)
        {
            var members = _setups.SelectMany(s => GetMembers(structure, s)).ToList();

            AddMembers.Execute(structure, members, true);
            AddMembersToAssemblies.Execute(structure, members);
        }

        private List<Member> GetMembers(Structure structure, StaggeredNogginSetup setup)
        {
            var context = NogginContext.Create(structure, setup, _minBayWidth, _memberFilter);
            var solver = new NogginSolver(context);
            // Centres are offset by half the height plus half the spacing. For example, with
            // height 90 and offset 10, a member measured along Z spans 5 to 95 when Up and -95 to
            // -5 when Down, leaving a 10-unit gap.
            var halfZ = _memberType.Height / 2 + _offset / 2;
            var output = new List<Member>();
            foreach (var bay in context.Bays)
            {
                var type = solver.GetType(bay);
                if (!bay.ShouldCreateMember || type == NogginType.Empty) continue;
                if (type == NogginType.Up) output.Add(CreateMember(bay, halfZ));
                else if (type == NogginType.Down) output.Add(CreateMember(bay, -halfZ));
            }

            return output;
        }

        private Member CreateMember(NogginBay bay, double z)
        {
            var current = bay.DatumAxis;
            var dir = new Vector3d(0, 0, z);
            var trans = Transform.CreateTranslation(dir);
            current.Transform(trans);

            // The normal follows the shift: upward for Up, downward for Down.
            return new Member(current, "", dir.Normalized())
            {
                MemberTypeId = _memberType.Id,
                YJustification = YJustification.Middle
            };
        }
    }
}
