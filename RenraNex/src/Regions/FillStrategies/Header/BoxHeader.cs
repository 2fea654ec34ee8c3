/*
 * Builds a box header on each non-void face of a region. Two stud-type members are placed on
 * either side of the region plane over the span where the face's top and bottom edges overlap, and
 * track members run along both edges. Each edge is found from the face's outer ring: the highest
 * or lowest vertex is taken, its more horizontal adjoining half-edge is chosen, and the straight
 * run of parallel half-edges around it is merged into one line. Members for every face are
 * collected first and appended to the region in one step.
 */
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.FillStrategies.Header
{
    [Serializable]
    [JsonDerivedType(typeof(BoxHeader), "RenraNex.Regions.FillStrategies.Header.BoxHeader")]
    public class BoxHeader : RegionStrategy, IHeaderStrategy
    {
        public double Height { get; set; }
        public Guid StudMemberTypeId { get; set; }
        public Guid TrackMemberTypeId { get; set; }

        [JsonIgnore]
        public IMemberType TrackMemberType => RenraNexProject.ActiveProject.MemberTypes[TrackMemberTypeId];

        [JsonConstructor]
        public BoxHeader() { }
        public BoxHeader(StudMemberType studMemberType, StudMemberType trackMemberType) 
        {
            this.Name = "BoxHeader";
            // Example: a stud 90 wide with a material thickness of 1 gives a Height of 92, which
            // is the stud width plus one thickness on each side.
            this.Height = studMemberType.Width + 2 * studMemberType.MaterialThickness;
            this.StudMemberTypeId = studMemberType.Id;
            this.TrackMemberTypeId = trackMemberType.Id;
        }


        public override void Execute(Region region)
        {
            this.AddMemberTypeToActiveProject(StudMemberTypeId);
            this.AddMemberTypeToActiveProject(TrackMemberTypeId);

            var memberList = new List<Member>();

            foreach (var face in region.Extents.Faces.Where(f => !f.IsVoid))
            {
                var topEdge = GetHeaderTopEdge(face);
                var bottomEdge = GetHeaderBottomEdge(face);

                // The header members are made only when the library returns a shared span of the
                // top and bottom edges; on null, only the two tracks are added for this face.
                var headerEdge = Line2d.CreateBooleanIntersection(new[] { topEdge, bottomEdge });

                if(headerEdge != null )
                {
                    // This shifts the header lines in the plane by half the Height, opposite to
                    // the top edge's normal.
                    var offsetpnt2d = topEdge.Direction.GetNormal().Normalized() * (this.Height / -2);
                    var offsetpnt = offsetpnt2d.To3d(region.Plane).ToTriple();

                    // The cast requires the track type to be a StudMemberType, or it throws.
                    // Example: a track 92 wide with a thickness of 1 puts each header 45 from the
                    // plane, once toward +Z and once toward -Z.
                    var offsetvec = TrackMemberType.Width / 2 - ((StudMemberType)TrackMemberType).MaterialThickness;
                    var offsetdirs = new List<Triple>() { region.Plane.Z.Normalized() * offsetvec, 
                        region.Plane.Z.Reverse().Normalized() * offsetvec };

                    foreach (var offsetdir in offsetdirs)
                    {
                        var translate = Transform.CreateTranslation((offsetpnt + offsetdir));
                        var headerline = headerEdge.Duplicate().To3d(region.Plane);
                        headerline.Transform(translate);

                        // Each header's normal points back toward the region plane, opposite to
                        // its own offset.
                        var header = new Member(headerline, "M")
                        {
                            Normal = offsetdir.Reverse(),
                            MemberTypeId = StudMemberTypeId,
                            Priority = 0
                        };
                        memberList.Add(header);
                    }
                   
                }

                // The tracks follow the full top and bottom edges rather than just the shared
                // span.
                var topTrackMember = new Member(topEdge.To3d(region.Plane), "")
                {
                    Normal = topEdge.Direction.GetNormal().Reverse().Normalized().To3d(region.Plane).ToTriple(),
                    MemberTypeId = TrackMemberTypeId,
                    Priority = 0
                };
                var bottomTrackMember =new Member(bottomEdge.To3d(region.Plane), "")
                {
                    Normal = bottomEdge.Direction.GetNormal().Reverse().Normalized().To3d(region.Plane).ToTriple(),
                    MemberTypeId = TrackMemberTypeId,
                    Priority = 0
                };


                memberList.Add(topTrackMember);
                memberList.Add(bottomTrackMember);
                
            }
            region.Members.AddRange(memberList);
        }
        /// <summary>
        /// Execute calls this before GetHeaderBottomEdge, which has no null check of its own, so an
        /// unbounded face fails here with an ArgumentException.
        /// </summary>
        private static Line2d GetHeaderTopEdge(IFace<Point2d, Line2d> face)
        {
            if (face.OuterRing == null)
                throw new ArgumentException("Header face must be bounded.");

            var outhalfedges = face.OuterRing.OrderByDescending(he => he.Origin.Location.Y);

            // The highest-origin half-edge starts at the top vertex and its Prev ends there. The
            // one with the larger absolute X component wins, so a steep side loses to a flatter
            // edge.
            var topEdgeCandidates = new List<IHalfEdge<Point2d, Line2d>>{
                outhalfedges.First(),
                outhalfedges.First().Prev,
            };
            var headertopEdges = GetContinuousParallelHalfedges(topEdgeCandidates
                .OrderBy(he => Math.Abs(he.ToVector().Dot(new Vector2d(1, 0)))).Last());

            return Line2d.CreateBooleanUnion(headertopEdges.Select(e => e.ToLine2d()))
                .First();
        }
        private static Line2d GetHeaderBottomEdge(IFace<Point2d, Line2d> face)
        {

            // This mirrors the top search but orders by ascending origin Y, so the lowest vertex
            // comes first.
            var outhalfedges = face.OuterRing.OrderBy(he => he.Origin.Location.Y);

            var bottomEdgeCandidates = new List<IHalfEdge<Point2d, Line2d>>{
                outhalfedges.First(),
                outhalfedges.First().Prev,
            };
            var headerbottomEdges = GetContinuousParallelHalfedges(bottomEdgeCandidates
                .OrderBy(he => Math.Abs(he.ToVector().Dot(new Vector2d(1, 0)))).Last());


            return Line2d.CreateBooleanUnion(headerbottomEdges.Select(e => e.ToLine2d()))
                .First();
        }
        /// <summary>
        /// This collects start plus each neighbour parallel to the last one, walking forward
        /// through Next and then backward through Prev. The result is not in ring order.
        /// </summary>
        private static List<IHalfEdge<Point2d, Line2d>> GetContinuousParallelHalfedges(IHalfEdge<Point2d, Line2d> start)
        {
            var current = start;
            var parallelHalfedges = new List<IHalfEdge<Point2d, Line2d>> { current };
            while (current.ToVector().IsParallelTo(current.Next.ToVector()))
            {
                current = current.Next;
                parallelHalfedges.Add(current);
            }
            current = start;
            while (current.ToVector().IsParallelTo(current.Prev.ToVector()))
            {
                current = current.Prev;
                parallelHalfedges.Add(current);
            }

            return parallelHalfedges;
        }

        public override void Scale(double factor)
        {
            // Only Height is scaled, because the member types are held by id.
            this.Height *= factor;
        }
    }
}
