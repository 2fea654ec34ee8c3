using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Operations.StudOperations
{
    /// <summary>
    /// FlangeHolePunch
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(FlangeHolePunch), "RenraNex.Operations.StudOperations.FlangeHolePunch")]
    public class FlangeHolePunch : StudOperationType, IFlangeHolePunch
    {
        /// <summary>
        /// Vertical offset of the hole from the center of the stud
        /// </summary>
        public double VerticalOffset { get; set; }

        /// <summary>
        /// Radius of the hole
        /// </summary>
        public double HoleRadius { get; set; }

        /// <summary>
        /// Which side of the web to place the holes on
        /// </summary>
        public IEnumerable<StudProfileFace> FlangeSides { get; set; }

        /// <summary>
        /// Constructor of FlangeHolePunch with left and right side flanges holes
        /// </summary>
        public FlangeHolePunch(double verticalOffset, double holeRadius, string fabricationName) : this(verticalOffset, holeRadius, new List<StudProfileFace>() { StudProfileFace.LeftFlange, StudProfileFace.RightFlange }, fabricationName) { }

        /// <summary>
        /// Constructor of FlangeHolePunch with an enumeration of flange sides to place the punch on
        /// </summary>
        [JsonConstructor]
        public FlangeHolePunch(double verticalOffset, double holeRadius, IEnumerable<StudProfileFace> flangeSides, string fabricationName)
        {
            // Any face other than a flange throws before anything is assigned. An empty list
            // passes this loop and is rejected further down.
            foreach (var flangeSide in flangeSides)
            {
                if (flangeSide != StudProfileFace.LeftFlange && flangeSide != StudProfileFace.RightFlange)
                {
                    throw new ArgumentException("Can only create Flange Hole on a flange face");
                }
            }

            // The name shows which flanges get the hole. Duplicate entries do not change it.
            if (flangeSides.Contains(StudProfileFace.LeftFlange) && flangeSides.Contains(StudProfileFace.RightFlange))
                Name = "FlangeHole";
            else if (flangeSides.Contains(StudProfileFace.LeftFlange))
                Name = "FlangeHoleLeft";
            else if (flangeSides.Contains(StudProfileFace.RightFlange))
                Name = "FlangeHoleRight";
            else
            {
                // This is only reached when the sides list is empty, because every other face has
                // already thrown.
                throw new ArgumentException("FlangeHolePunch must have at least one flange side");
            }
                
            FabricationName = fabricationName;
            VerticalOffset = verticalOffset;
            HoleRadius = holeRadius;
            FlangeSides = flangeSides;

            // Punches are built last because they read the properties set just above.
            CreatePunches();
        }
        
        /// <summary>
        /// Constructor for FlangeHolePunch with single hole punch in middle of plan.
        /// </summary>
        /// <param name="radius"></param>
        public FlangeHolePunch(double radius, string fabricationName) : this(0.0, radius, new List<StudProfileFace>() { StudProfileFace.LeftFlange, StudProfileFace.RightFlange }, fabricationName) { }

        /// <inheritdoc/>
        private void CreatePunches()
        {
            // One circle is made per listed side. A side that appears twice gets two identical
            // punches.
            foreach (var flangeSide in FlangeSides)
            {
                CreatePunchesOnSide(flangeSide);
            }
        }

        /// <summary>
        /// Helper method for CreatePunches that creates the punches on a given flange face.
        /// </summary>
        /// <param name="flange"></param>
        private void CreatePunchesOnSide(StudProfileFace flange)
        {
            // This repeats the constructor's check, so the helper also rejects a non-flange face
            // on its own.
            if (flange != StudProfileFace.LeftFlange && flange != StudProfileFace.RightFlange)
            {
                throw new ArgumentException("Can only create Flange hole on a flange");
            }
            Circle punchCircle = new Circle(Plane.XY, HoleRadius);
            // The circle is centred at the local origin, and VerticalOffset places it along the
            // stud.
            Punches.Add(new StudOperationPunch(flange, VerticalOffset, punchCircle));
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            VerticalOffset *= factor;
            HoleRadius *= factor;
            base.Scale(factor);
        }
    }
}
