/*
 * Base class for stud connection axis adjusters, which extend only the end of a member that meets
 * a connection. The condition is fixed to members with stud section R. A subclass supplies only
 * the extension length, and the sealed GetExtension writes it to whichever end is nearer the
 * overlap of the connection's involved segments.
 */
using RenraNex.Members;
using RenraNex.Connections;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility;
using STUDIO.Core.Definitions;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Conditions.Members;
using RenraNex.Stud.MemberTypes;
using System.Text.Json.Serialization;
using RenraNex.Connections.DetailGenerators;
using STUDIO.Core.Geometry;
using STUDIO.Core.Conditions;
using System.Linq;

namespace RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters
{
    [JsonConverter(typeof(DiscriminatedConverter<StudExtendableAxisAdjuster>))]
    public abstract class StudExtendableAxisAdjuster : AxisAdjuster, IStudExtendableAxisAdjuster
    {
        protected abstract double GetExtension(Member member, Connection connection);

        /// <summary>
        /// The getter builds the same fixed condition on each read, regardless of what the setter
        /// stored in the base.
        /// </summary>
        public sealed override ICondition<MemberConnectionPair> Condition
        {
            get => new MemberProxy(new IsStudMemberTypeSection(StudSection.R));
            set => base.Condition = value;
        }

        /// <summary>
        /// Only one of the two ref values is written, so the other end keeps whatever the caller
        /// passed in.
        /// </summary>
        public sealed override void GetExtension(Member member, Connection connection, ref double startExtension, ref double endExtension)
        {
            if (IsAtStart(member, connection))
            {
                startExtension = GetExtension(member, connection);
            }
            else
            {
                endExtension = GetExtension(member, connection);
            }
        }

        protected override bool IsAtStart(Member member, Connection connection)
        {
            if (GetCurrentOverlap(connection) is Line line)
            {
                // If both ends are the same distance from the overlap line, the strict comparison
                // picks the end.
                return line.DistanceTo(member.Axis.Start) < line.DistanceTo(member.Axis.End);
            }

            // When the axes do not intersect in a Line, the base class decides which end is the
            // start.
            return base.IsAtStart(member, connection);
        }

        /// <summary>
        /// Intersects the analytical axes of the segments of every member involved in the
        /// connection.
        /// </summary>
        protected Line GetCurrentOverlap(Connection connection)
          => Line.CreateBooleanIntersection(
              connection.MemberIds.Select(connection.GetInvolvedSegment).Select(s => s.AnalyticalAxis),
              null);
    }
}
