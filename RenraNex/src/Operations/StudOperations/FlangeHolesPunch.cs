/*
 * Describes a set of round holes on a stud's flanges, with one circle of Radius for every pairing
 * of an offset and a flange side. The constructor rejects any side that is not a flange, stores
 * the inputs, then builds the punches from them. An empty offsets or sides sequence is accepted
 * and yields no punches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using System.Text.Json.Serialization;

namespace RenraNex.Operations.StudOperations
{
    /// <summary>
    /// FlangeHolesPunch
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(FlangeHolesPunch), "RenraNex.Operations.StudOperations.FlangeHolesPunch")]
    public class FlangeHolesPunch : StudOperationType
    {
        /// <summary>
        /// Radius of the hole
        /// </summary>
        public double Radius { get; set; }

        /// <summary>
        /// Offsets of the holes from the center of the stud
        /// </summary>
        public IEnumerable<double> Offsets { get; set; }

        /// <summary>
        /// Which side of the web to place the holes on
        /// </summary>
        public IEnumerable<StudProfileFace> FlangeSides { get; set; }

        /// <summary>
        /// Constructor of FlangeHolesPunch
        /// </summary>
        [JsonConstructor]
        public FlangeHolesPunch(IEnumerable<double> offsets, double radius, IEnumerable<StudProfileFace> flangeSides, string fabricationName)
        {
            // Validation runs before anything is stored, so a non-flange face throws before any
            // punch exists, and a null flangeSides throws NullReferenceException from the foreach.
            foreach (var flangeSide in flangeSides)
            {
                if (flangeSide != StudProfileFace.LeftFlange && flangeSide != StudProfileFace.RightFlange)
                {
                    throw new ArgumentException("Can only create Flange Holes on a flange face");
                }
            }

            Name = "FlangeHoles";
            FabricationName = fabricationName;

            Offsets = offsets;
            Radius = radius;
            FlangeSides = flangeSides;

            CreatePunches();
        }

        /// <inheritdoc/>
        private void CreatePunches()
        {
            // Offsets are the outer loop: offsets {-100, 100} on both flanges give four punches in
            // the order -100 Left, -100 Right, 100 Left, 100 Right.
            foreach (var offset in Offsets)
            {
                foreach (var flangeSide in FlangeSides)
                {
                    Circle punchCircle = new Circle(Plane.XY, Radius);
                    Punches.Add(new StudOperationPunch(flangeSide, offset, punchCircle));
                }
            }
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            // Select is deferred, so Offsets becomes a query over the previous sequence: scaling
            // by 2 and then by 3 yields offsets times 6 when it is next enumerated. The punches
            // already built are left to base.Scale.
            Offsets = Offsets.Select(x => x * factor);
            Radius *= factor;
            base.Scale(factor);
        }
    }
}
