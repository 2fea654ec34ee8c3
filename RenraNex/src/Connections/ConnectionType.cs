/*
 * Base for connection types. It decides which member of a connection takes precedence by comparing
 * that member's Priority with the highest priority among the other members. InvertPriority on the
 * connection flips the outcome, and equal priorities are broken by comparing hash codes.
 */
using RenraNex.Members;
using RenraNex.Model;
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization.Discriminated;

namespace RenraNex.Connections
{
    [JsonConverter(typeof(DiscriminatedConverter<ConnectionType>))]
    public abstract class ConnectionType : RenraNex.Model.ComponentType<Connection, IConnectionType>, IConnectionType
    {
        protected ConnectionType()
        {
        }

        public virtual bool IsHighestPriority(Member member, Connection connection)
        {
            // Local priority
            int localP = GetLocalPriority(member, connection);
            if (localP == 0)
            {
                // With equal priorities, the member wins only if its hash code is strictly greater
                // than every other member's. Equal hash codes therefore make every member return
                // false.
                int max = connection.Members.Where(m => m.Id != member.Id).Select(m => m.GetHashCode()).Max();
                return member.GetHashCode() > max; // If all priorities are equal, the highest hash code wins.
            }
            else
            {
                return localP > 0;
            }
        }

        protected int GetLocalPriority(Member member, Connection connection)
        {
            // Max throws InvalidOperationException on an empty sequence, so the connection needs
            // at least one other member.
            int memberMaxPriority = connection.Members.Where(m => m.Id != member.Id).Select(m => m.Priority).Max();
            // Get Priority for the member being checked
            // Higher absolute priority is always a resolution
            int priority = 0;
            // Priorities 3 against a maximum of 2 give 1, 2 against 2 give 0, and 1 against 2 give
            // -1.
            if (member.Priority > memberMaxPriority)
            {
                priority = 1;
            }
            else if (member.Priority == memberMaxPriority)
            {
                priority = 0;
            }
            else
            {
                priority = -1;
            }

            // Check if the connection inverts priority:
            if (connection.InvertPriority)
            {
                // Inverting turns 1 into -1, so the lower priority wins.
                priority *= -1;
            }
            return priority;
        }
    }
}
