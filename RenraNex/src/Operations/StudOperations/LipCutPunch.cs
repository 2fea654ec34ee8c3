/*
 * Describes cuts across one or both lips of a stud, each a rectangle LipWidth wide and Length long
 * placed at offset 0 on its lip face. The JSON constructor, which every other constructor reaches,
 * replaces a null or empty side list with both lips and rejects any non-lip face. It then sets
 * Name from the sides present and builds one punch per listed side.
 */
using System;
using System.Collections.Generic;
using STUDIO.Core.Geometry;
using System.Text.Json.Serialization;
using System.Linq;

namespace RenraNex.Operations.StudOperations
{
    /// <summary>
    /// Lip Cut Punch
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(LipCutPunch), "RenraNex.Operations.StudOperations.LipCutPunch")]
    public class LipCutPunch : StudOperationType
    {
        /// <summary>
        /// Length of the punch
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// Width of the lip
        /// </summary>
        public double LipWidth { get; set; }

        /// <summary>
        /// Lip side of the punch
        /// </summary>
        public IEnumerable<StudProfileFace> LipSides { get; set; }

        /// <summary>
        /// Lip Cut constructor
        /// </summary>
        public LipCutPunch(double length, double lipWidth, StudProfileFace lipSide, string fabricationName) : this(length, lipWidth, new List<StudProfileFace>() { lipSide }, fabricationName) { }

        /// <summary>
        /// Lip Cut constructor
        /// </summary>
        [JsonConstructor]
        public LipCutPunch(double length, double lipWidth, IEnumerable<StudProfileFace> lipSides, string fabricationName)
        {
            // Because of this default, passing null or an empty list gives the two-lip LipCut
            // rather than an error.
            if (lipSides == null || !lipSides.Any())
            {
                lipSides = new List<StudProfileFace>() { StudProfileFace.LeftLip, StudProfileFace.RightLip };
            }

            // This check runs before naming, so a mixed list such as {LeftLip, Web} throws instead
            // of being named LipCutLeft.
            if (lipSides.Any(lip => !(lip == StudProfileFace.LeftLip || lip == StudProfileFace.RightLip)))
            {
                throw new ArgumentException("Can only create lip cut on a lip face");
            }

            // Contains ignores duplicates in the name, but CreatePunches does not: {RightLip,
            // RightLip} is named LipCutRight and gets two identical punches.
            if (lipSides.Contains(StudProfileFace.LeftLip) && lipSides.Contains(StudProfileFace.RightLip))
                Name = "LipCut";
            else if (lipSides.Contains(StudProfileFace.LeftLip))
                Name = "LipCutLeft";
            else if (lipSides.Contains(StudProfileFace.RightLip))
                Name = "LipCutRight";
            else
            {
                throw new ArgumentException("Lip cut punch must have at least one lip side");
            }

            FabricationName = fabricationName;
            Length = length;
            LipWidth = lipWidth;
            LipSides = lipSides;

            // Runs last because it reads LipWidth, Length and LipSides.
            CreatePunches();
        }

        /// <summary>
        /// Constructor for LipCutPunch that has punches on both sides.
        /// </summary>
        public LipCutPunch(double length, double lipWidth, string fabricationName) : this(length, lipWidth, new List<StudProfileFace>() { StudProfileFace.LeftLip, StudProfileFace.RightLip }, fabricationName) { }

        /// <inheritdoc/>
        private void CreatePunches()
        {
            // ToList turns the sides into a list once, and each side then becomes a punch in input
            // order.
            LipSides.ToList().ForEach(lip =>
            { 
                CreatePunchesOnSide(lip);
            });
        }

        /// <summary>
        /// Helper method for CreatePunches that creates the punches on a given lip face.
        /// </summary>
        private void CreatePunchesOnSide(StudProfileFace lip)
        {
            if (lip != StudProfileFace.LeftLip && lip != StudProfileFace.RightLip)
            {
                throw new ArgumentException("Can only create lip cut on a lip face");
            }

            // For LipWidth 10 and Length 30 the rectangle spans -5 to 5 across the lip and -15 to
            // 15 along it.
            Domain lipDomain = new Domain(-LipWidth / 2.0, LipWidth / 2.0);
            Domain lengthDomain = new Domain(-Length / 2.0, Length / 2.0);
            Rectangle punchRectancle = new Rectangle(lipDomain, lengthDomain, Plane.XY);
            Punches.Add(new StudOperationPunch(lip, 0, punchRectancle));
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            Length *= factor;
            LipWidth *= factor;
            base.Scale(factor);
        }
    }
}
