/*
 * Reports connections that join exactly the same set of members. Connections are grouped by the
 * set of their member ids, and every group with more than one connection becomes a line in a
 * failing result that lists the members and the repeated connections.
 */
using RenraNex.Connections;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RenraNex.Utility.QC.Structures
{
    public class DuplicateConnections : IHealthChecker<Structure>
    {
        public string Name => "Duplicate Connections";


        public HealthCheckResult Check(Structure objectToCheck) {
            // The set comparer ignores id order and repeats, so connections with MemberIds [A,B]
            // and [B,A,A] share a group.
            var duplicates = objectToCheck.Connections.GroupBy(
                c => new HashSet<Guid>(c.MemberIds),
                HashSet<Guid>.CreateSetComparer()
                ).Where(c => c.Count() > 1);

            if (!duplicates.Any()) {
                return new HealthCheckResult(true, "No duplicate connections found.");
            }

            var stringBuilder = new StringBuilder();
            stringBuilder.Append("Duplicate connections found: \n\n");

            foreach (var duplicate in duplicates) {
                // Every connection in a group has the same member id set, so the first one stands
                // for the whole group.
                stringBuilder.AppendLine("\tInvolved Members: " + String.Join(", ", 
                    duplicate.First().Members.Select(m => String.Format("{0} ({1})", m.Name, m.Id))));
                stringBuilder.AppendLine("\tDuplicate Connections: " + String.Join(", ", 
                    duplicate.Select(c => String.Format("{0} ({1})", c.Name, c.Id))));
                stringBuilder.AppendLine();
            }

            // The check fails whenever at least one group is found.
            return new HealthCheckResult(false, stringBuilder.ToString());
        }

    }
}
