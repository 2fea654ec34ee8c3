/*
 * Post-add modifier that attaches one fixed connection setup to the member just added, through the
 * region's AddConnectionSetup.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Regions.Utility;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Builders.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(ApplyConnectionSetup), "RenraNex.Regions.Builders.Modifiers.ApplyConnectionSetup")]
    public class ApplyConnectionSetup : ModifierBase, IPostAddModifier
    {
        public ConnectionSetup Setup {  get; set; }

        public ApplyConnectionSetup(ConnectionSetup setup)
        {
            // A null setup is refused when the modifier is constructed rather than later in Apply.
            Setup = setup ?? throw new ArgumentNullException(nameof(setup), "Connection setup cannot be null");
        }

        public void Apply(PostAddContext c)
        {
            c.Region.AddConnectionSetup(c.Member, Setup);
        }
    }
}
