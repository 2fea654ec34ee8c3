/*
 * For each member just added, registers a preference for a given connection type, limited to
 * member connection pairs that meet a condition. The preferences are passed to the region builder
 * through AddConnectionPreference.
 */
using RenraNex.Regions.Builders;
using RenraNex.Regions.Utility;
using STUDIO.Core.Conditions;
using RenraNex.Connections;
using RenraNex.Conditions.MemberConnection;
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Conditions.Primitives;

namespace RenraNex.Regions.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(PreferConnectionType), "RenraNex.Regions.Modifiers.PreferConnectionType")]
    public class PreferConnectionType : ModifierBase, IPostAddModifier
    {
        public IConnectionType ConnectionType { get; set; }

        public ICondition<MemberConnectionPair> Condition { get; set; }

        public PreferConnectionType(IConnectionType connectionType, ICondition<MemberConnectionPair> condition)
        {
            // A connection type is required, but a missing condition falls back to a TrueCondition
            // instead of throwing.
            ConnectionType = connectionType ?? throw new ArgumentNullException(nameof(connectionType), "Connection type cannot be null");
            Condition = condition ?? new TrueCondition<MemberConnectionPair>();
        }

        public void Apply(PostAddContext c)
        {
            foreach (var member in c.Members)
            {
                // A separate ConnectionPreference is created for each member, and all of them
                // share the same type and condition.
                var cp = new ConnectionPreference(ConnectionType, Condition);
                c.RegionBuilder.AddConnectionPreference(member, cp);
            }
        }
    }
}
