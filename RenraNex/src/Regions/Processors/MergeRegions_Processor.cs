/*
 * Combines several regions into one structure. Members from all regions pass through
 * MergeColinearMembers, and their connections are remapped to the merged result. A single
 * assembly, copied from the first region's first assembly, is given every merged member id.
 */
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Members.Helpers;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Regions.Processors
{
    public static class MergeRegions_Processor
    {
        public static Structure MergeRegions(IEnumerable<Region> regions, String structureName)
        {
            // first merge any member axes that are collinear.
            var mmProcessor = new MergeColinearMembers(regions.SelectMany(r => r.Members), new List<Member>());

            var sb = new StructureBuilder();
            List<Member> members = mmProcessor.Execute();
            sb.AddMembers(members);
            // Called after Execute, so the connections are remapped to the members that Execute
            // returned.
            sb.AddConnections(mmProcessor.GetUpdatedConnections(regions.SelectMany(r => r.Connections)));
            sb.SetStructureName(structureName);
            // At least one region with at least one assembly is needed, because First throws on an
            // empty sequence.
            var assembly = regions.First().Assemblies.First().Duplicate();
            assembly.MemberIds.Clear();
            assembly.MemberIds = members.Select(m => m.Id).ToList();
            sb.AddAssemblies(new IAssembly[] { assembly });
            return sb.GetStructure();
        }
    }
}
