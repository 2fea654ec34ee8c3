// The view a drawing is generated for: 3d geometry is projected into the plane's 2d coordinates.
using STUDIO.Core.Geometry;

namespace STUDIO.Core.Drawings
{
    public class ViewSettings
    {
        public ViewSettings(Plane plane)
        {
            Plane = plane;
        }

        public Plane Plane { get; }

        public override string ToString() => $"View({Plane})";
    }
}
