using System;
using System.Globalization;
using System.Linq;

using RenraNex.Stud.IO.FrameCad.Spec;
using RenraNex.Stud.IO.FrameCad.Xml.Abstractions;

using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;

namespace RenraNex.Stud.IO.FrameCad.Xml.Format
{
    /// <summary>
    /// Single source of truth for converting between XML scalars (strings)
    /// and project types (double, Point3, enums, etc.) using the “one unit per file” rule.
    /// </summary>
    public sealed class XmlValueFormatter : IXmlValueFormatter
    {
        private static readonly string DateFormat = "dd-MM-yyyy"; // culture-invariant
        private static readonly CultureInfo Culture = CultureInfo.InvariantCulture;

        #region Units / Lengths

        /// <summary>
        /// Parse a file length (string) in the header unit and convert to project units.
        /// </summary>
        public double Length(string s, XmlIoOptions opts)
        {
            // XML -> Project
            var k = LengthUnitHelpers.GetConversionFactor(opts.SourceUnits, opts.TargetUnits);
            // AllowThousands with the invariant culture accepts commas as group separators, so
            // "1,200" reads as 1200; in points the commas are split first.
            return double.Parse(
                   s.Trim(),
                   NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign
                   | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent,
                   Culture) * k;
        }

        /// <summary>
        /// Convert a project-length (double) to the file’s declared unit and format.
        /// </summary>
        public string Length(double projectValue, XmlIoOptions ctx)
        {
            // Uses the same Source-to-Target factor as parsing, not its inverse, so a write-read
            // round trip applies it twice unless the factor is 1.
            var k = LengthUnitHelpers.GetConversionFactor(ctx.SourceUnits, ctx.TargetUnits);
            // Rounds to three decimals and drops trailing zeros: 12.34567 gives "12.346", 5.0
            // gives "5".
            return (projectValue * k).ToString("0.###", CultureInfo.InvariantCulture);
        }

        #endregion

        #region Booleans / Enums

        /// <summary>
        /// Parse flexible boolean strings (true/yes/1/y, false/no/0/n → bool; else bool.Parse).
        /// </summary>
        public bool Bool(string s)
        {
            // Anything outside the listed words goes to bool.Parse, which throws FormatException.
            var t = s.Trim().ToLowerInvariant();
            return t switch
            {
                "true" or "yes" or "1" or "y" => true,
                "false" or "no" or "0" or "n" => false,
                _ => bool.Parse(t)
            };
        }

        /// <summary>
        /// Parse a .NET enum by name (e.g., "Regular").
        /// </summary>
        public T Enum<T>(string s) where T : struct, Enum
        {
            // Parsing is case-sensitive, and numeric strings are accepted as enum values.
            return (T)System.Enum.Parse(typeof(T), s.Trim());
        }

        #endregion

        #region Points / Dates

        /// <summary>
        /// Parse "x,y,z" into lengths and convert each via <see cref="Length(string,XmlIoOptions)"/>.
        /// </summary>
        public Point3d Point(string s, XmlIoOptions opts)
        {
            // Empty pieces are dropped, so "1,,2,3" counts as three parts, while "1,2" fails the
            // count check.
            var parts = s.Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).ToList();
            if (parts.Count != 3)
                throw new FormatException($"Point3 requires 'x,y,z' but got '{s}'.");

            return new Point3d(
                Length(parts[0], opts),
                Length(parts[1], opts),
                Length(parts[2], opts)
            );
        }

        /// <summary>
        /// Format a point using the file’s length formatter and join with commas.
        /// </summary>
        public string Point(Point3d p, XmlIoOptions ctx)
            => string.Join(",", Length(p.X, ctx), Length(p.Y, ctx), Length(p.Z, ctx));

        /// <summary>
        /// Parse DateDrawn in FrameCAD V1 format: dd-MM-yyyy.
        /// </summary>
        public DateTime Date(string s) => DateTime.ParseExact(s, DateFormat, Culture);

        /// <summary>
        /// Format DateDrawn in FrameCAD V1 format: dd-MM-yyyy.
        /// </summary>
        public string Date(DateTime dt) => dt.ToString(DateFormat, Culture);

        #endregion
    }
}
