/*
 * Lengthens a member's axis by a fixed amount at whichever end faces the connection. The JSON
 * attribute registers the full type name as the discriminator for polymorphic serialization.
 */
using RenraNex.Members;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Connections.DetailGenerators
{
    [Serializable]
    [JsonDerivedType(typeof(FixedExtensionAxisAdjuster), "RenraNex.Connections.DetailGenerators.FixedExtensionAxisAdjuster")]
    public class FixedExtensionAxisAdjuster : AxisAdjuster
    {
        public double Extension { get; set; }

        public FixedExtensionAxisAdjuster(double extension)
        {
            Extension = extension;
        }

        public override void GetExtension(Member member, Connection connection,
            ref double startExtension, ref double endExtension)
        {
            // Adds onto the value the caller passed in rather than replacing it, and touches only
            // one end.
            if (IsAtStart(member, connection))
                startExtension += Extension;
            else
                endExtension += Extension;
        }

        /// <summary>
        /// Returns true whatever the old and new values are.
        /// </summary>
        protected override bool ShouldSet(double oldExtension, double newExtension)
            => true;
    }
}
