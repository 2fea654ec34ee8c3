/*
 * Post-build modifier that gives every member built in the current pass the same connection setup,
 * through the region builder's AddConnectionSetup. The setup is required when the modifier is
 * constructed, and passing null throws.
 */
using RenraNex.Regions.Builders;
using RenraNex.Regions.Utility;
using System;
using System.Text.Json.Serialization;


namespace RenraNex.Regions.Modifiers
{

    [Serializable]
    [JsonDerivedType(typeof(ApplyConnectionSetup), "RenraNex.Regions.Modifiers.ApplyConnectionSetup")]
    public class ApplyConnectionSetup : ModifierBase, IPostBuildModifier
    {
        public ConnectionSetup Setup { get; set; }

        public ApplyConnectionSetup(ConnectionSetup setup)
        {
            Setup = setup ?? throw new ArgumentNullException(nameof(setup), "Connection setup cannot be null");
        }

        public void Apply(PostBuildContext c)
        {
            foreach (var m in c.Members)
                c.RegionBuilder.AddConnectionSetup(m, Setup);
        }
    }
}
