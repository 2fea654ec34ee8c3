// Colour helpers: HSV conversion, rainbow palettes, and lightness/opacity extensions on System.Drawing.Color.
using System.Drawing;

namespace STUDIO.Core.Visualization
{
    public static class ColorHelpers
    {
        /// <summary>n colours with hues spread evenly from red over the spectrum (hue 0..300 degrees).</summary>
        public static List<Color> GetRainbowColors(int n, float saturation, float value)
        {
            var colors = new List<Color>(Math.Max(n, 0));
            for (int i = 0; i < n; i++)
                colors.Add(FromHsv(n == 1 ? 0 : 300.0 * i / (n - 1), saturation, value));
            return colors;
        }

        /// <summary>Colour from hue (degrees), saturation and value (0..1).</summary>
        public static Color FromHsv(double hue, double saturation, double value, int alpha = 255)
        {
            hue = ((hue % 360) + 360) % 360;
            saturation = Clamp01(saturation); value = Clamp01(value);
            double c = value * saturation, x = c * (1 - Math.Abs(hue / 60 % 2 - 1)), m = value - c;
            double r, g, b;
            if (hue < 60) (r, g, b) = (c, x, 0);
            else if (hue < 120) (r, g, b) = (x, c, 0);
            else if (hue < 180) (r, g, b) = (0, c, x);
            else if (hue < 240) (r, g, b) = (0, x, c);
            else if (hue < 300) (r, g, b) = (x, 0, c);
            else (r, g, b) = (c, 0, x);
            return Color.FromArgb(alpha, ToByte(r + m), ToByte(g + m), ToByte(b + m));
        }

        /// <summary>True when the perceived brightness (0..1, ITU-R BT.601 weights) exceeds the threshold.</summary>
        public static bool IsLight(this Color color, double threshold = 0.5) =>
            (0.299 * color.R + 0.587 * color.G + 0.114 * color.B) / 255.0 > threshold;

        /// <summary>Moves each channel towards black by the fraction (0..1).</summary>
        public static Color Darken(this Color color, double fraction)
        {
            double k = 1 - Clamp01(fraction);
            return Color.FromArgb(color.A, ToByte(color.R * k / 255), ToByte(color.G * k / 255), ToByte(color.B * k / 255));
        }

        /// <summary>Moves each channel towards white by the fraction (0..1).</summary>
        public static Color Lighten(this Color color, double fraction)
        {
            double f = Clamp01(fraction);
            return Color.FromArgb(color.A, ToByte((color.R + (255 - color.R) * f) / 255), ToByte((color.G + (255 - color.G) * f) / 255), ToByte((color.B + (255 - color.B) * f) / 255));
        }

        /// <summary>The colour with alpha set from the opacity (0 transparent .. 1 opaque).</summary>
        public static Color WithOpacity(this Color color, double opacity) =>
            Color.FromArgb(ToByte(Clamp01(opacity)), color.R, color.G, color.B);

        private static double Clamp01(double v) => v < 0 ? 0 : v > 1 ? 1 : v;
        private static int ToByte(double unit) => (int)Math.Round(Clamp01(unit) * 255);
    }
}
