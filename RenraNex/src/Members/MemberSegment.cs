using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Members
{
    /// <summary>
    /// Represents a segment of a member. Provides parameterization of the analytical axis
    /// along with information about the analytical axis' extension.
    /// </summary>
    [Serializable]
    public class MemberSegment : IPrototype<MemberSegment>, IScalable, ITransformable
    {
        private Vector3d _normal;
        private double _previousLength;
        /// <summary>
        /// The index of the segment within the member's axis.
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// The axis of the segment before any extensions/retractions are applied.
        /// </summary>
        public Line AnalyticalAxis { get; set; }
        /// <summary>
        /// The axis of the segment, including extensions/retractions.
        /// </summary>
        [JsonIgnore]
        public Line Axis { get; set; }
        /// <summary>
        /// The normal vector of the segment.
        /// </summary>
        /// <remarks>
        /// This vector is perpendicular to the segment's axis relative to the segment direction.
        /// </remarks>
        public Vector3d Normal
        {
            // The returned vector is the stored instance, so Transform changes it in place.
            get => _normal;
            // Axis must be assigned before Normal, since the setter projects the value onto the
            // plane perpendicular to Axis.Direction and reads Axis to do so.
            set => _normal = SegmentedMemberAxis.MakeNormalPerpendicular(value, Axis.Direction);
        }
        /// <summary>
        /// The start extension of the segment's axis.
        /// </summary>
        public double StartExtension { get; private set; }
        /// <summary>
        /// The end extension of the segment's axis.
        /// </summary>
        public double EndExtension { get; private set; }
        /// <summary>
        /// The domain of the segment.
        /// </summary>
        public Domain Domain { get; set; }
        /// <summary>
        /// The total length of the segment, including extensions/retractions.
        /// </summary>
        [JsonIgnore]
        public double Length => AnalyticalAxis.Length + StartExtension + EndExtension;
        /// <summary>
        /// The overall direction of the segment, normalized.
        /// </summary>
        [JsonIgnore]
        public Vector3d Direction => AnalyticalAxis.Direction.Normalized();

        private Domain _reparameterizationDomain = Domain.Normal;

        /// <summary>
        /// Creates a new instance of the <see cref="MemberSegment"/> class.
        /// </summary>
        public MemberSegment(Line analyticalAxis, Vector3d normal, int index, Domain domain)
        {
            AnalyticalAxis = analyticalAxis;
            Axis = (Line)analyticalAxis.Duplicate();
            Normal = normal;
            Index = index;
            Domain = domain;

            UpdateParameterization();
        }

        [JsonConstructor]
        public MemberSegment(Line analyticalAxis, Vector3d normal, int index, double startExtension, double endExtension, Domain domain)
        {
            AnalyticalAxis = analyticalAxis;
            Axis = (Line)analyticalAxis.Duplicate();
            Normal = normal;
            Index = index;
            Domain = domain;

            SetStartExtension(startExtension);
            SetEndExtension(endExtension);
            UpdateParameterization();
        }

        /// <inheritdoc cref="IPrototype{T}.Duplicate()"/>
        public MemberSegment Duplicate()
        {
            var segment = new MemberSegment(
                (Line)AnalyticalAxis.Duplicate(),
                Normal.Duplicate(),
                Index,
                Domain.Duplicate())
            {
                Axis = (Line)Axis.Duplicate(),
                StartExtension = StartExtension,
                EndExtension = EndExtension
            };
            // Resetting here makes the copy start with an identity remap and its current length as
            // the base for the next extension change.
            segment.UpdateParameterization();
            return segment;
        }

        /// <summary>
        /// Sets the start extension of the segment.
        /// </summary>
        public void SetStartExtension(double extension)
        {
            // Records where the old start falls in the new segment as a normalized value, measured
            // against the length at the last UpdateParameterization. Example: length 10, extension
            // from 0 to 2 gives a domain start of -0.2.
            _reparameterizationDomain.Start = -(extension - StartExtension) / _previousLength;
            StartExtension = extension;
            // A positive extension moves the start backwards along the direction and a negative
            // one retracts it. AnalyticalAxis itself never changes.
            Axis.Start = AnalyticalAxis.Start + Direction.Reverse() * extension;
        }

        /// <summary>
        /// Sets the end extension of the segment.
        /// </summary>
        public void SetEndExtension(double extension)
        {
            // Same idea for the end: length 10, extension from 0 to 3 gives a domain end of 1.3.
            // The remap stays in effect until UpdateParameterization resets it.
            _reparameterizationDomain.End = 1 + (extension - EndExtension) / _previousLength;
            EndExtension = extension;
            Axis.End = AnalyticalAxis.End + Direction * extension;
        }

        /// <summary>
        /// Turns a segment parameter measured before the pending extensions into one measured on
        /// the extended segment, so operations and joints keep their position along the member.
        /// </summary>
        internal double GetUpdatedSegmentParameter(double t)
        {
            return _reparameterizationDomain.RemapValueToParameter(t);
        }

        /// <summary>
        /// Call this only after all dependent parameters have been remapped, because it discards
        /// the pending remap.
        /// </summary>
        internal void UpdateParameterization()
        {
            _reparameterizationDomain = Domain.Normal;
            _previousLength = Length;
        }

        /// <inheritdoc cref="IScalable.Scale(double)"/>
        public void Scale(double factor)
        {
            AnalyticalAxis.Scale(factor);
            Axis.Scale(factor);
            // Extensions are lengths, so they scale with the axes. The reparameterization state is
            // left as it is.
            StartExtension *= factor;
            EndExtension *= factor;
        }

        /// <summary>
        /// Transforms the segment by the specified transform.
        /// </summary>
        public void Transform(Transform transform)
        {
            AnalyticalAxis.Transform(transform);
            Axis.Transform(transform);
            Normal.Transform(transform);
        }

        /// <summary>
        /// Gets the bounding box of the segment.
        /// </summary>
        public Box GetBoundingBox(Member member, Plane plane)
        {
            // With no member type there is no profile, so only the axis end points are boxed.
            if (member.MemberType is null)
                return new Box(Axis.Points, null);

            var X = Direction.Cross(Normal);
            var Y = Normal;
            // The justification enum values act as multipliers of half the section size, which
            // moves the profile relative to the axis.
            var Yoffset = (0 - (int)member.YJustification) * member.MemberType.Height / 2;
            var Xoffset = (1 - (int)member.XJustification) * member.MemberType.Width / 2;
            var translation = X * Xoffset + Y * Yoffset;
            var startTransform = STUDIO.Core.Geometry.Transform.CreateWorldToPlaneTransform(new Plane(Axis.Start + translation, X, Y));
            var startProfile = member.MemberType.Profile.Duplicate();
            startProfile.Transform(startTransform);

            // The profile is placed at both ends of the extended Axis, so the box includes any
            // extensions.
            var endTransform = STUDIO.Core.Geometry.Transform.CreateWorldToPlaneTransform(new Plane(Axis.End + translation, X, Y));
            var endProfile = member.MemberType.Profile.Duplicate();
            endProfile.Transform(endTransform);

            var geometries = new IBoundable3d[] { startProfile, endProfile };
            return Box.CreateBoundingBox(geometries, plane);
        }
    }
}
