/*
 * Defines dimple slot operation types as rectangular punches on one or both stud flanges. The JSON
 * constructor fills in a missing flange list, rejects non-flange faces, picks the name and then
 * builds one rectangle per listed flange. VerticalOffset always reports 0 and is left out of JSON.
 * Scale keeps Height and Length in step with the rectangles already built.
 */
using System.Text.Json.Serialization;
using RenraNex.Operations;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Operations.StudOperations
{
    [Serializable]
    [JsonDerivedType(typeof(DimpleSlotPunch), typeof(DimpleSlotPunch).FullName)]
    public class DimpleSlotPunch : StudOperationType, IFlangeHolePunch
    {
        public double Height { get; set; }
        public double Length { get; set; }
        public IEnumerable<StudProfileFace> FlangeSides { get; set; }

        [JsonIgnore]
        public double VerticalOffset { get => 0; }

        public DimpleSlotPunch(double height, double length, StudProfileFace flangeSide, string fabricationName) : this(height, length, new List<StudProfileFace> { flangeSide }, fabricationName) { }

        [JsonConstructor]
        public DimpleSlotPunch(double height, double length, IEnumerable<StudProfileFace> flangeSides, string fabricationName)
        {
            // A null or empty list means both flanges, which gives the name "DimpleSlot".
            if (flangeSides is null || !flangeSides.Any())
                flangeSides = new List<StudProfileFace>() { StudProfileFace.LeftFlange, StudProfileFace.RightFlange };

            // A non-flange face throws here, before any property is assigned.
            if (flangeSides.Any(flange => flange != StudProfileFace.LeftFlange && flange != StudProfileFace.RightFlange))
                throw new ArgumentException("Can only create Dimple Slot on a flange face");

            // Only left gives "DimpleSlotLeft" and only right gives "DimpleSlotRight".
            if (flangeSides.Contains(StudProfileFace.LeftFlange) && flangeSides.Contains(StudProfileFace.RightFlange))
                this.Name = "DimpleSlot";
            else if (flangeSides.Contains(StudProfileFace.LeftFlange))
                this.Name = "DimpleSlotLeft";
            else if (flangeSides.Contains(StudProfileFace.RightFlange))
                this.Name = "DimpleSlotRight";
            else
                throw new ArgumentException("Dimple Slot must have at least one flange side");

            this.FabricationName = fabricationName;
            this.Height = height;
            this.Length = length;
            this.FlangeSides = flangeSides;

            // Height, Length and FlangeSides are assigned first because punch creation reads all
            // three.
            CreatePunches();
        }

        public DimpleSlotPunch(double height, double length, string fabricationName) : this(height, length, new List<StudProfileFace>() { StudProfileFace.LeftFlange, StudProfileFace.RightFlange }, fabricationName) { }

        private void CreatePunches()
        {
            // One rectangle is added per list entry, so a repeated flange yields repeated
            // rectangles.
            this.FlangeSides.ToList().ForEach(flange => CreatePunchesOnSide(flange));
        }

        private void CreatePunchesOnSide(StudProfileFace flange)
        {
            if (flange != StudProfileFace.LeftFlange && flange != StudProfileFace.RightFlange)
                throw new ArgumentException("Can only create Dimple Slot on a flange face");

            // The rectangle is centred on zero in both directions and is given a null Plane.
            // Height 10 and Length 40 give the domains -5 to 5 and -20 to 20.
            this.Punches.Add(new StudOperationPunch(flange, 0, new Rectangle(new Domain(-Height / 2, Height / 2), new Domain(-Length / 2, Length / 2), (Plane)null)));
        }

        public override void Scale(double factor)
        {
            // The stored sizes are scaled together with the rectangles so they keep describing the
            // scaled shapes.
            this.Height *= factor;
            this.Length *= factor;

            base.Scale(factor);
        }
    }
}
