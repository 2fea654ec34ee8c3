using System;
using STUDIO.Core.Geometry;

namespace RenraNex.Members
{
    /// <summary>
    /// Must stay serializable along with every property type it holds.
    /// </summary>
    [Serializable]
    public class MemberBuilder
    {
        /// <summary>
        /// The member's normal vector. Null means we will provide it after construction.
        /// </summary>
        public Vector3d Normal { get; set; }

        /// <summary>
        /// Type ID for this member
        /// </summary>
        public Guid MemberTypeId { get; set; } = Guid.Empty;

        /// <summary>
        /// The member's priority (higher numbers have priority to push lower numbered members aside)
        /// </summary>
        public int Priority { get; set; }

        /// <summary>
        /// The justification of the member along its X axis (relative to its final axis)
        /// </summary>
        public XJustification XJustification { get; set; } = XJustification.Center;

        /// <summary>
        /// The justification of the member to the top or bottom of its axis
        /// </summary>
        public YJustification YJustification { get; set; }

        /// <summary>
        /// Assigns every setting, overriding the property initializers.
        /// </summary>
        public MemberBuilder(Vector3d normal, Guid memberTypeId, int priority, XJustification xJustification, YJustification yJustification)
        {
            this.Normal = normal;
            this.MemberTypeId = memberTypeId;
            this.Priority = priority;
            this.XJustification = xJustification;
            this.YJustification = yJustification;
        }

        /// <summary>
        /// The defaults are Center and Bottom. The parameterless constructor instead leaves
        /// YJustification at the enum's default value.
        /// </summary>
        public MemberBuilder(Vector3d normal, Guid memberTypeId, int priority) : this(normal, memberTypeId, priority, XJustification.Center, YJustification.Bottom)
        {
        }

        public MemberBuilder()
        {
        }

        /// <summary>
        /// Copies the builder's current values, so one builder can stamp out many members. Later
        /// changes to the builder do not affect members already built.
        /// </summary>
        public Member Build(ISegmentedCurve axis, string name)
            => new Member(axis, name, Normal)
            {
                MemberTypeId = MemberTypeId,
                Priority = Priority,
                XJustification = XJustification,
                YJustification = YJustification
            };

        public Member Build(ISegmentedCurve axis) => Build(axis, String.Empty);
        
    }
}
