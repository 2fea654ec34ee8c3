/*
 * Describes a notch cut through a stud's flange together with its adjoining lip, on one or both
 * sides. The constructor checks that every requested side is a flange, chooses Name from which
 * flanges appear, and stores the dimensions. It then adds two rectangles for each listed side, all
 * at offset 0: one FlangeHeight by Length on the flange and one LipWidth by Length on the matching
 * lip.
 */
using System;
using System.Collections.Generic;
using STUDIO.Core.Geometry;
using System.Text.Json.Serialization;
using System.Linq;

namespace RenraNex.Operations.StudOperations
{
    /// <summary>
    /// FlangeNotchPunch
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(FlangeNotchPunch), "RenraNex.Operations.StudOperations.FlangeNotchPunch")]
    public class FlangeNotchPunch : StudOperationType
    {
        /// <summary>
        /// Length of the punch
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// Height of the flanges
        /// </summary>
        public double FlangeHeight { get; set; }

        /// <summary>
        /// Width of the lips
        /// </summary>
        public double LipWidth { get; set; }

        /// <summary>
        /// Which side of the web to place the notch on
        /// </summary>
        public IEnumerable<StudProfileFace> FlangeSides { get; set; }

        /// <summary>
        /// FlangeNotchPunch constructor
        /// </summary>
        public FlangeNotchPunch(double length, double flangeHeight, double lipWidth, StudProfileFace flangeSide, string fabricationName) : this(length, flangeHeight, lipWidth, new List<StudProfileFace>() { flangeSide }, fabricationName) { }

        /// <summary>
        /// FlangeNotchPunch constructor from enumerable
        /// </summary>
        [JsonConstructor]
        public FlangeNotchPunch(double length, double flangeHeight, double lipWidth, IEnumerable<StudProfileFace> flangeSides, string fabricationName)
        {
            // A non-flange face throws here, before naming, so the later "at least one" error is
            // reached only with an empty sequence.
            foreach (var flangeSide in flangeSides)
            {
                if (flangeSide != StudProfileFace.LeftFlange && flangeSide != StudProfileFace.RightFlange)
                {
                    throw new ArgumentException("Can only create Flange Notch on a flange face");
                }
            }
            // Naming uses Contains, so duplicates do not change the name. {Left, Left} is named
            // FlangeNotchLeft, yet CreatePunches walks every element and adds the left pair twice.
            if (flangeSides.Contains(StudProfileFace.LeftFlange) && flangeSides.Contains(StudProfileFace.RightFlange))
                Name = "FlangeNotch";
            else if (flangeSides.Contains(StudProfileFace.LeftFlange))
                Name = "FlangeNotchLeft";
            else if (flangeSides.Contains(StudProfileFace.RightFlange))
                Name = "FlangeNotchRight";
            else
            {
                throw new ArgumentException("FlangeNotchPunch must have at least one flange side");
            }

            FabricationName = fabricationName;
            Length = length;
            FlangeHeight = flangeHeight;
            LipWidth = lipWidth;
            FlangeSides = flangeSides;

            // Must follow the assignments, since the punch sizes come from the properties.
            CreatePunches();
        }

        /// <inheritdoc/>
        private void CreatePunches()
        {
            foreach (var flangeSide in FlangeSides)
            {
                CreatePunchesOnSide(flangeSide);
            }
        }

        /// <summary>
        /// Helper method for CreatePunches that creates the punches on a given flange face.
        /// </summary>
        private void CreatePunchesOnSide(StudProfileFace flange)
        {
            if (flange != StudProfileFace.LeftFlange && flange != StudProfileFace.RightFlange)
            {
                throw new ArgumentException("Can only create Flange Notch on a flange");
            }

            // The guard above leaves only the two flanges, so every flange other than LeftFlange
            // maps to RightLip.
            StudProfileFace lip = flange == StudProfileFace.LeftFlange ? StudProfileFace.LeftLip : StudProfileFace.RightLip;

            // For FlangeHeight 40 and Length 50 the flange rectangle spans -20 to 20 by -25 to 25,
            // centred on the origin of Plane.XY.
            Domain flangeDomain = new Domain(-FlangeHeight / 2.0, FlangeHeight / 2.0);
            Domain lengthDomain = new Domain(-Length / 2.0, Length / 2.0);
            Rectangle punchRectangle = new Rectangle(flangeDomain, lengthDomain, Plane.XY);
            Punches.Add(new StudOperationPunch(flange, 0, punchRectangle));

            // The lip rectangle shares the notch Length. With both sides listed there are four
            // punches, in the order flange, lip, flange, lip, following the input order of the
            // sides.
            Domain lipDomain = new Domain(-LipWidth / 2.0, LipWidth / 2.0);
            Domain lipLengthDomain = new Domain(-Length / 2.0, Length / 2.0);
            Rectangle lipPunchRectangle = new Rectangle(lipDomain, lipLengthDomain, Plane.XY);
            Punches.Add(new StudOperationPunch(lip, 0, lipPunchRectangle));
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            Length *= factor;
            FlangeHeight *= factor;
            LipWidth *= factor;
            base.Scale(factor);
        }
    }
}
