/*
 * Region strategy that applies the first matching EdgeSetup to one half-edge of each boundary
 * edge. It then merges the colinear results and drops those that overlap existing members.
 */
using RenraNex.Members;
using RenraNex.Members.Processors;
using RenraNex.Structures.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.BoundaryStrategies.Edges
{
    [Serializable]
    [JsonDerivedType(typeof(EdgesStrategy), "RenraNex.Regions.BoundaryStrategies.Edges.EdgesStrategy")]
    public class EdgesStrategy : RegionStrategy
    {
        public List<EdgeSetup> EdgeSetups { get; set; }
        public EdgesStrategy(List<EdgeSetup> edgeSetups) 
        {
            EdgeSetups = edgeSetups;
        }

        public override void Execute(Region region)
        {
            var edgeSetupResult = new EdgeSetupResult();

            foreach (var halfedge in BoundaryStrategy.GetOneHalfEdgePerEdge(region.Extents))
            {
                // Setups are tried in list order and only the first whose condition passes runs;
                // an edge that matches none gets no member.
                var firstSetup = EdgeSetups.FirstOrDefault(s => s.Condition.Check(halfedge));

                if (firstSetup != null)
                {
                    edgeSetupResult.Append(firstSetup.Evaluate(halfedge, region));
                }
            }

            var members = edgeSetupResult.AddedMembers.Select(id => region.Members[id]).ToList();

            // Evaluate already put these members into region.Members; they are taken out here, and
            // only the merged, non-overlapping survivors are added back.
            StructureHelpers.RemoveMembers(region, edgeSetupResult.AddedMembers);
            members = new MergeColinearMembers_MProcessor(members).Execute();
            members = BoundaryStrategy.GetNonOverlappingMembers(members, region);

            region.Members.AddRange(members);
        }

        public override void Scale(double factor)
        {
            EdgeSetups.ForEach(s => s.Scale(factor));
        }
    }
}
