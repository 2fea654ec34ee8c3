// Gives a sequence of distinct colours: hues step by the golden ratio around the colour wheel.
using System.Drawing;

namespace STUDIO.Core.Visualization
{
    public class ColorGenerator
    {
        private const double GoldenRatioConjugate = 0.618033988749895;
        private double _hue;
        private readonly object _lock = new object();

        /// <summary>A generator shared by callers that only need "another colour".</summary>
        public static ColorGenerator GlobalGenerator { get; } = new ColorGenerator();

        private const double Saturation = 0.6, Value = 0.95;

        public ColorGenerator() { _hue = 0.1; }

        public Color Next()
        {
            lock (_lock)
            {
                var c = ColorHelpers.FromHsv(_hue * 360.0, Saturation, Value);
                _hue = (_hue + GoldenRatioConjugate) % 1.0;
                return c;
            }
        }
    }
}
