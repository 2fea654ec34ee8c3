using RenraNex.Conditions.MemberMember;
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Sandbox.GH.Mellafen.Functions
{
    /// <summary>
    /// Finds member pairs that satisfy a condition and picks a point along their shared axis for a
    /// label.
    /// </summary>
    public static class MemberPairs
    {
        /// <summary>
        /// Tests each unordered pair once, so N members give N*(N-1)/2 checks and no pair appears
        /// as both (a,b) and (b,a).
        /// </summary>
        public static List<MemberMemberPair> GetPairs(Structure structure, ICondition<MemberMemberPair> condition)
        {
            List<MemberMemberPair> pairs = new List<MemberMemberPair>();
            for(int i=0; i< structure.Members.Count; i++)
            {
                // Starting at i+1 skips self-pairs and mirrored duplicates; Member1 always comes
                // before Member2 in structure order.
                for(int j= i+1; j< structure.Members.Count; j++)
                {
                    MemberMemberPair pair = new MemberMemberPair(structure.Members.ElementAt(i), structure.Members.ElementAt(j));
                    if(condition.Check(pair))
                    {
                        pairs.Add(pair);
                    }
                }
            }
            return pairs;
        }

        /// <summary>
        /// Returns null when no free stretch of the shared axis remains.
        /// </summary>
        public static Point3d PickTagPoint(MemberMemberPair pair)
        {
            Member m1 = pair.Member1;
            Member m2 = pair.Member2;
            
            //1. Get plane of shears and line of intersection
            Plane plane = ((m1.Assembly as Assemblies.Frame)).Plane;
            Line l1 = m1.Axis.Segments.First().Axis;
            Line l2 = m2.Axis.Segments.First().Axis;
            // The axis is built only from the first segment of each member, so later segments do
            // not affect the tag point.
            Line axis = Line.CreateBooleanIntersection(new[] { l1, l2 });

            //2. Calculate all boxes along axis
            List<Box> boxes = new List<Box>();
            boxes.AddRange(m1.Connections.Select(c => c.GetBoundingBox(plane)));
            boxes.AddRange(m2.Connections.Select(c => c.GetBoundingBox(plane)));

            //3. Calculate Free Domains along axis
            IEnumerable<Domain> domains = boxes.Select(b => new Domain(b.CornerPoints.Select(p => axis.ParameterAtPoint(p))).Inflate(0.001));
            // Subtracting the occupied ranges from the normal domain leaves the free stretches of
            // the axis.
            List<Domain> source = Domain.CreateDifference(Domain.Normal, domains);
            //4. Find Largest Free Domain
            List<Domain> filtered = source.OrderByDescending(d => d.Size).Where(c => c.Size * axis.Length > 2).ToList();
            if(filtered.Count == 0)
            {
                // If nothing is long enough, falls back to every free stretch so a tag can still
                // be placed.
                filtered = source.OrderByDescending(d => d.Size).ToList();
            }

            //removing the smallest one, almost always zero since it is the space between the two members
            if (filtered.Count > 1)
            {
                filtered.RemoveAt(filtered.Count - 1);
            }
            //5. Check for free domain
            if (filtered.Count == 0)
            {
                return null;
            }
            //6. Take the middle of the free domain, project it to the axes of the two members and average both points
            Domain d = filtered.First();
            // 0.5 picks the midpoint of the chosen free range, e.g. 0.2..0.6 gives parameter 0.4.
            Point3d tagpoint = axis.PointAtParameter(d.RemapParameterToValue(0.5));
            Point3d start = l1.ClosestPointOnLine(tagpoint, false);
            Point3d end = l2.ClosestPointOnLine(tagpoint, false);
            // Averaging the two projections puts the tag between the members rather than on either
            // axis.
            return Point3d.Average(new[] { start, end });
        }
    }
}
