using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core.Geometry;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.BoundaryStrategies
{
    /// <summary>
    /// Picks the member type from how close each edge is to the Y axis.
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(SimilarityToLoadDirection), "RenraNex.Regions.BoundaryStrategies.SimilarityToLoadDirection")]
    public class SimilarityToLoadDirection : BoundaryStrategy
    {
        public double Threshold { get; set; }
        public Guid VerticalMemberTypeId { get; set; }
        public Guid HorizontalMemberTypeId { get; set; }

        [JsonConstructor]
        public SimilarityToLoadDirection() { }

        public SimilarityToLoadDirection(double threshold, Guid verticalMemberTypeId, Guid horizontalMemberTypeId)
        {
            Name = "SimilarityToLoadDirection";
            Threshold = threshold;
            VerticalMemberTypeId = verticalMemberTypeId;
            HorizontalMemberTypeId = horizontalMemberTypeId;
        }

        public override void Execute(Region region)
        {
            AddMemberTypeToActiveProject(VerticalMemberTypeId);
            AddMemberTypeToActiveProject(HorizontalMemberTypeId);

            CreateMembers(region);
        }

        protected override Guid GetMemberTypeId(Line2d segment)
        {
            var wallDirection = segment.Direction.Normalized();
            var horizontalWallSimilarity = Math.Abs(wallDirection * new Vector2d(0, 1));

            // A value of 1 is a vertical segment, so edges at or above the threshold get the
            // vertical type. Example: threshold 0.7 and a 45 degree edge (about 0.707) gives
            // vertical.
            if (horizontalWallSimilarity >= Threshold)
            {
                return VerticalMemberTypeId;
            }
            else
            {
                return HorizontalMemberTypeId;
            }
        }

        /// <summary>
        /// Threshold is a ratio and the type ids carry no lengths, so scaling changes nothing.
        /// </summary>
        public override void Scale(double factor)
        {
        }
    }
}
