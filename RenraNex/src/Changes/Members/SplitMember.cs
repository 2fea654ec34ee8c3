/*
 * Splits a member at the points where any of the given intersectors hit it. Hits from all
 * intersectors are pooled, and locations within Tolerance of each other are merged, before
 * Split.Execute cuts the member. A member with no hits is left unchanged.
 */
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Members.Helpers;
using STUDIO.Core.Changes;
using STUDIO.Core.Geometry.Utility.Comparers;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Changes.Members
{
    public class SplitMember : Change<Member>
    {
        public IEnumerable<IMemberIntersector> Intersectors { get; set; }
        public double Tolerance { get; set; }

        public SplitMember(IEnumerable<IMemberIntersector> intersectors, double tolerance)
        {
            Intersectors = intersectors;
            Tolerance = tolerance;
        }


        public override void Apply(Member member)
        {
            List<double> hitLocations = new();
            foreach (IMemberIntersector intersector in Intersectors)
            {
                if(intersector.TryGetIntersection(member, Tolerance, out var locations))
                {
                    hitLocations.AddRange(locations);
                }
            }

            if (hitLocations.Count == 0) { return; }

            // Distinct keeps the first location met from each group that compares equal within
            // Tolerance, so near-identical hits from different intersectors do not cause repeated
            // cuts.
            Split.Execute(member, hitLocations.Distinct(new DoubleTolerantEqualityComparer(Tolerance)), Tolerance);
        }
    }
}
