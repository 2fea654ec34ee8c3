using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using System.Linq;

namespace RenraNex.Changes.Structures
{
    /// <summary>
    /// Transforms the members in place and then reconnects them through ReplaceMembers, since
    /// moving members changes which members touch.
    /// </summary>
    public class TransformMembers : Change<Structure>
    {
        public Transform Transform { get; set; }
        public ICondition<Member> Condition { get; set; }

        public TransformMembers(Transform transform, ICondition<Member> condition)
        {
            Transform = transform;
            Condition = condition;
        }

        public override void Apply(Structure structure)
        {
            // The selection is taken once, before the transform, so the same members are
            // transformed and then passed to ReplaceMembers, which copies it.
            var filteredMembers = (Condition is null ? structure.Members : structure.Members.Where(Condition.Check)).ToList();
            foreach (var member in filteredMembers)
            {
                member.Transform(Transform);
            }
            // The members being replaced are the same objects as the stored ones, so their
            // geometry is already updated.
            ReplaceMembers.Execute(structure, filteredMembers);
        }
    }
}
