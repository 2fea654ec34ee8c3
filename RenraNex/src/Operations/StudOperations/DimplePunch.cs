/*
 * Defines dimple operation types as circular punches on one or both flanges of a stud. The JSON
 * constructor fills in a missing flange list, rejects non-flange faces, derives Name from the
 * flanges present and builds one circle per listed flange. The other constructors forward to it.
 * Scale keeps Radius in step with the circles already built.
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
    [JsonDerivedType(typeof(DimplePunch), typeof(DimplePunch).FullName)]
    public class DimplePunch : StudOperationType, IFlangeHolePunch
    {
        public double VerticalOffset { get; set; }
        public double Radius { get; set; }
        public IEnumerable<StudProfileFace> FlangeSides { get; set; }

        public DimplePunch(double radius, StudProfileFace flangeSide, string fabricationName) : this(radius, new List<StudProfileFace> { flangeSide }, fabricationName, 0) { }

        [JsonConstructor]
        public DimplePunch(double radius, IEnumerable<StudProfileFace> flangeSides, string fabricationName, double verticalOffset)
        {
            // A null or empty flange list falls back to both flanges, which yields the name
            // "Dimple".
            if (flangeSides is null || !flangeSides.Any())
                flangeSides = new List<StudProfileFace>() { StudProfileFace.LeftFlange, StudProfileFace.RightFlange };

            // Any web or other non-flange face throws before Name or any punch is set.
            if (flangeSides.Any(flange => flange != StudProfileFace.LeftFlange && flange != StudProfileFace.RightFlange))
                throw new ArgumentException("Can only create Dimple on a flange face");

            // Name follows the flange set: both flanges give "Dimple", only left gives
            // "DimpleLeft" and only right gives "DimpleRight".
            if (flangeSides.Contains(StudProfileFace.LeftFlange) && flangeSides.Contains(StudProfileFace.RightFlange))
                this.Name = "Dimple";
            else if (flangeSides.Contains(StudProfileFace.LeftFlange))
                this.Name = "DimpleLeft";
            else if (flangeSides.Contains(StudProfileFace.RightFlange))
                this.Name = "DimpleRight";
            else
                throw new ArgumentException("DimplePunch must have at least one flange side");

            this.FabricationName = fabricationName;
            this.Radius = radius;
            this.FlangeSides = flangeSides;
            this.VerticalOffset = verticalOffset;
            // Radius and FlangeSides must already be set here, because CreatePunches reads both.
            CreatePunches();
        }

        public DimplePunch(double radius, string fabricationName) : this(radius, new List<StudProfileFace>() { StudProfileFace.LeftFlange, StudProfileFace.RightFlange }, fabricationName, 0) { }

        private void CreatePunches()
        {
            // Each entry gives one punch, so a duplicated list such as {LeftFlange, LeftFlange}
            // produces two identical circles while Name stays "DimpleLeft".
            this.FlangeSides.ToList().ForEach(flange => CreatePunchesOnSide(flange));
        }

        private void CreatePunchesOnSide(StudProfileFace flange)
        {
            if (flange != StudProfileFace.LeftFlange && flange != StudProfileFace.RightFlange)
                throw new ArgumentException("Can only create Dimple on a flange face");

            // Every circle sits at face position 0 and uses the radius the constructor assigned.
            this.Punches.Add(new StudOperationPunch(flange, 0, new Circle(Plane.XY, Radius)));
        }

        public override void Scale(double factor)
        {
            this.Radius *= factor;
            base.Scale(factor);
        }
    }
}
