// Global tolerances of the geometry library.
namespace STUDIO.Core.Geometry
{
    // Decision: one mutable global settings object (synced by the hosts from the model tolerances).
    // AbsoluteTolerance is a length in model units, AngularTolerance is in radians. The value
    // equality of points and vectors (Triple.Equals, ==) compares coordinates within AbsoluteTolerance.
    public class Settings
    {
        public static Settings ActiveSettings { get; } = new Settings();

        public double AbsoluteTolerance { get; set; } = 0.001;
        public double AngularTolerance { get; set; } = Math.PI / 180.0;
    }

    // Callers import this with `using static`; it holds the library's numeric floor.
    public static class Tolerance
    {
        // Lengths below this are treated as zero (degenerate vectors, parallel lines).
        public const double ZeroLength = 1e-12;
    }
}
