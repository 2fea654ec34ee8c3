/*
 * Boundary strategy that gives every boundary member the same member type. Execute registers that
 * type with the active project first, then lets the base create the members, so every segment
 * resolves to MemberTypeId.
 */
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;

namespace RenraNex.Regions.BoundaryStrategies
{
    [Serializable]
    [JsonDerivedType(typeof(SimpleBorder), "RenraNex.Regions.BoundaryStrategies.SimpleBorder")]
    public class SimpleBorder : BoundaryStrategy
    {
        public Guid MemberTypeId { get; set; }

        [JsonConstructor]
        public SimpleBorder()
        {
            Name = "SimpleBorder";
        }

        public SimpleBorder(Guid memberTypeId)
        {
            Name = "SimpleBorder";
            MemberTypeId = memberTypeId;
        }

        public override void Execute(Region region)
        {
            AddMemberTypeToActiveProject(MemberTypeId);

            CreateMembers(region);
        }

        protected override Guid GetMemberTypeId(Line2d segment)
        {
            return MemberTypeId;
        }

        /// <summary>
        /// The strategy holds only a type id and no lengths, so scaling has no effect.
        /// </summary>
        public override void Scale(double factor)
        {
        }
    }
}
