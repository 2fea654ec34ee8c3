/*
 * Collects the ids of members added while evaluating edge setups; Append concatenates another
 * result's ids in order and keeps duplicates.
 */
using System;
using System.Collections.Generic;

namespace RenraNex.Regions.BoundaryStrategies.Edges
{
    public class EdgeSetupResult
    {
        public List<Guid> AddedMembers { get; set; } = new List<Guid>();

        public EdgeSetupResult()
        {
        }

        public EdgeSetupResult(List<Guid> addedMembers)
        {
            AddedMembers = addedMembers;
        }

        public void Append(EdgeSetupResult other)
        {
            AddedMembers.AddRange(other.AddedMembers);
        }
    }
}
