// Formats lengths for display (decimal, inches with fractions, feet and inches).
using System.Globalization;

namespace STUDIO.Core.Geometry.Units.Utilities
{
    // A length value with its unit, for formatting with LengthFormatProvider.
    public class Length : IFormattable
    {
        public double Value { get; set; }
        public LengthUnits Units { get; set; }

        public Length(double value, LengthUnits units)
        {
            Value = value; Units = units;
        }

        public string ToString(string format, IFormatProvider formatProvider) => LengthFormatProvider.Instance.Format(format, this, formatProvider);

        public override string ToString() => ToString(null, null);
    }

    // Format codes: "I<n>" inches with fractions to 1/n (63 1/16"), "FI<n>" feet and inches with
    // fractions to 1/n (5'-3 1/16"); any other code formats the number in its own units as a
    // standard numeric format. A length in US_Imperial_Fractional_Inch_8 with no code shows as I8.
    public class LengthFormatProvider : IFormatProvider, ICustomFormatter
    {
        public static LengthFormatProvider Instance { get; } = new LengthFormatProvider();

        public object GetFormat(Type formatType) => formatType == typeof(ICustomFormatter) ? this : null;

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (!(arg is Length length))
                return arg is IFormattable f ? f.ToString(format, CultureInfo.InvariantCulture) : arg?.ToString() ?? string.Empty;

            if (string.IsNullOrEmpty(format) && length.Units == LengthUnits.US_Imperial_Fractional_Inch_8) format = "I8";
            double inches = LengthUnitHelpers.ConvertLength(length.Value, length.Units, LengthUnits.Inches);
            if (format != null && format.StartsWith("FI") && int.TryParse(format.Substring(2), out int fd) && fd > 0)
                return FeetInches(inches, fd);
            if (format != null && format.StartsWith("I") && int.TryParse(format.Substring(1), out int d) && d > 0)
                return Fraction(inches, d) + "\"";
            return length.Value.ToString(format, CultureInfo.InvariantCulture);
        }

        private static string FeetInches(double inches, int denominator)
        {
            string sign = inches < 0 ? "-" : "";
            long units = (long)Math.Round(Math.Abs(inches) * denominator);
            long feet = units / (12L * denominator);
            double rest = (units - feet * 12L * denominator) / (double)denominator;
            return $"{sign}{feet}'-{Fraction(rest, denominator)}\"";
        }

        // Whole part and reduced fraction rounded to 1/denominator, e.g. 3.0625 at 16 -> "3 1/16".
        private static string Fraction(double value, int denominator)
        {
            string sign = value < 0 ? "-" : "";
            long units = (long)Math.Round(Math.Abs(value) * denominator);
            long whole = units / denominator, num = units % denominator, den = denominator;
            if (num == 0) return sign + whole.ToString(CultureInfo.InvariantCulture);
            long g = Gcd(num, den);
            num /= g; den /= g;
            return whole == 0 ? $"{sign}{num}/{den}" : $"{sign}{whole} {num}/{den}";
        }

        private static long Gcd(long a, long b) => b == 0 ? a : Gcd(b, a % b);
    }
}
