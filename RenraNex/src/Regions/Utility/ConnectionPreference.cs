/*
 * Pairs a connection type with a condition on member-connection pairs; construction requires the
 * type and fills in a missing condition.
 */
using RenraNex.Conditions.MemberConnection;
using RenraNex.Connections;
using STUDIO.Core.Conditions;

namespace RenraNex.Regions.Utility
{
    public class ConnectionPreference
    {
        public IConnectionType ConnectionType { get; set; }
        public ICondition<MemberConnectionPair> Condition { get; set; }

        public ConnectionPreference(IConnectionType connectionType, ICondition<MemberConnectionPair> condition)
        {
            ConnectionType = connectionType ?? throw new System.ArgumentNullException(nameof(connectionType), "Connection type cannot be null");
            // A null condition is replaced by a new TrueCondition, so the constructor never leaves
            // Condition null.
            Condition = condition ?? new STUDIO.Core.Conditions.Primitives.TrueCondition<MemberConnectionPair>();
        }
    }
}
