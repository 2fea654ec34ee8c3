using Autodesk.Revit.DB;
using STUDIO.Core.Geometry;

namespace STUDIO.Revit.Geometry
{
    /// <summary>STUDIO.Core points and vectors as Revit XYZ; coordinates are taken as they are (no unit change).</summary>
    public static class StudioGeometryExtensions
    {
        public static XYZ ToRevitXYZ(this Point3d point) => new XYZ(point.X, point.Y, point.Z);

        public static XYZ ToRevitXYZ(this Vector3d vector) => new XYZ(vector.X, vector.Y, vector.Z);
    }
}
