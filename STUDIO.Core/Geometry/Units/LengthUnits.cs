// Length and weight units and their conversions.
namespace STUDIO.Core.Geometry.Units
{
    // The Rhino unit list plus the spellings callers use; aliases share a value, so Inch == Inches
    // and the four millimetre spellings are one unit. US_Imperial_Fractional_Inch_8 is inches shown
    // as fractions to 1/8 (same length factor as inches, a unit of its own for display).
    public enum LengthUnits
    {
        Millimeters,
        Millimetre = Millimeters,
        Millimetres = Millimeters,
        Millimeter = Millimeters,
        Centimeter,
        Decimeter,
        Meter,
        Dekameter,
        Hectometer,
        Kilometer,
        Megameter,
        Gigameter,
        Angstrom,
        Nanometer,
        Micrometer,
        Inches,
        Inch = Inches,
        Feet,
        Yard,
        Mile,
        Microinch,
        Mil,
        NauticalMile,
        Astronomical,
        Lightyear,
        Parsec,
        US_Imperial_Fractional_Inch_8
    }

    public enum WeightUnits
    {
        Pounds,
        Kilograms
    }

    public interface ILengthUnitAware
    {
        LengthUnits LengthUnits { get; set; }
    }

    public static class LengthUnitHelpers
    {
        // Metres per unit.
        internal static double MetersPerUnit(LengthUnits u)
        {
            switch (u)
            {
                case LengthUnits.Millimeters: return 1e-3;
                case LengthUnits.Centimeter: return 1e-2;
                case LengthUnits.Decimeter: return 1e-1;
                case LengthUnits.Meter: return 1;
                case LengthUnits.Dekameter: return 1e1;
                case LengthUnits.Hectometer: return 1e2;
                case LengthUnits.Kilometer: return 1e3;
                case LengthUnits.Megameter: return 1e6;
                case LengthUnits.Gigameter: return 1e9;
                case LengthUnits.Angstrom: return 1e-10;
                case LengthUnits.Nanometer: return 1e-9;
                case LengthUnits.Micrometer: return 1e-6;
                case LengthUnits.Inches:
                case LengthUnits.US_Imperial_Fractional_Inch_8: return 0.0254;
                case LengthUnits.Feet: return 0.3048;
                case LengthUnits.Yard: return 0.9144;
                case LengthUnits.Mile: return 1609.344;
                case LengthUnits.Microinch: return 0.0254e-6;
                case LengthUnits.Mil: return 0.0254e-3;
                case LengthUnits.NauticalMile: return 1852;
                case LengthUnits.Astronomical: return 149597870700;
                case LengthUnits.Lightyear: return 9460730472580800;
                case LengthUnits.Parsec: return 3.0856775814913673e16;
                default: throw new ArgumentOutOfRangeException(nameof(u), u, null);
            }
        }

        // Multiplier taking a length in `from` units to `to` units.
        public static double GetConversionFactor(LengthUnits from, LengthUnits to) => from == to ? 1 : MetersPerUnit(from) / MetersPerUnit(to);

        public static double ConvertLength(double value, LengthUnits from, LengthUnits to) => value * GetConversionFactor(from, to);

        // Kilograms per unit.
        internal static double KilogramsPerUnit(WeightUnits u)
        {
            switch (u)
            {
                case WeightUnits.Pounds: return 0.45359237;
                case WeightUnits.Kilograms: return 1;
                default: throw new ArgumentOutOfRangeException(nameof(u), u, null);
            }
        }
    }

    // A weight per unit length, e.g. 1.2 pounds per inch.
    public class WeightPerLength
    {
        public double Value { get; set; }
        public WeightUnits WeightUnits { get; set; }
        public LengthUnits LengthUnits { get; set; }

        public WeightPerLength() { }

        public WeightPerLength(double value, WeightUnits weightUnits, LengthUnits lengthUnits)
        {
            Value = value; WeightUnits = weightUnits; LengthUnits = lengthUnits;
        }

        public static WeightPerLength Zero(WeightUnits weightUnits, LengthUnits lengthUnits) => new WeightPerLength(0, weightUnits, lengthUnits);

        // Weight of a length given in lengthUnits, expressed in weightUnits.
        public double GetTotalWeight(double length, LengthUnits lengthUnits, WeightUnits weightUnits)
        {
            double lengthHere = LengthUnitHelpers.ConvertLength(length, lengthUnits, LengthUnits);
            return Value * lengthHere * LengthUnitHelpers.KilogramsPerUnit(WeightUnits) / LengthUnitHelpers.KilogramsPerUnit(weightUnits);
        }
    }
}
