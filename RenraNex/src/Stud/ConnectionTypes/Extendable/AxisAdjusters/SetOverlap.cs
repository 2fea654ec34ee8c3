/*
 * Extends a member's axis so that its overlap at the connection reaches a fixed target length, and
 * keeps that target in proportion when the model is scaled.
 */
using RenraNex.Connections;
using RenraNex.Members;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters
{
    [Serializable]
    [JsonDerivedType(typeof(SetOverlap),
        typeDiscriminator: "RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters.SetOverlap")]
    public class SetOverlap : StudExtendableAxisAdjuster
    {
        // If you add new properties specific to this class, add them to constructors and clone methods

        // Properties

        public double Overlap { get; set; }


        // Constructors

        public SetOverlap(double overlap)
        {
            Overlap = overlap;
        }


        // Methods

        protected override double GetExtension(Member member, Connection connection)
        {
            // When GetCurrentOverlap returns null, the current overlap counts as zero, so the
            // whole target becomes the extension.
            double currentOverlap = GetCurrentOverlap(connection)?.Length ?? 0;
            // For example, a target of 300 with a current overlap of 120 gives 180, and a current
            // overlap of 400 gives -100.
            return Overlap - currentOverlap;
        }

        public override void Scale(double factor)
        {
            // Overlap is a length, so it is multiplied along with the values the base class
            // scales.
            Overlap *= factor;
            base.Scale(factor);
        }
    }
}
