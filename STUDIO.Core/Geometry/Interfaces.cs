// Interfaces of the geometry library (in-tree classes implement these with exactly these members).
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization.Discriminated;

namespace STUDIO.Core.Geometry
{
    public interface ITransformable
    {
        void Transform(Transform transform);
    }

    public interface ITransformable1d
    {
        void Transform(Transform1d transform);
    }

    public interface ITransformable2d
    {
        void Transform(Transform2d transform);
    }

    public interface IGeometry1d
    {
    }

    // 2d geometry lives in plane-local coordinates; every 2d shape transforms in 2d (callers cast
    // IGeometry2d to ITransformable2d). Polymorphic in JSON ($type discriminator).
    [JsonConverter(typeof(DiscriminatedConverter<IGeometry2d>))]
    public interface IGeometry2d : ITransformable2d
    {
    }

    // 3d geometry; its Transform is the one of ITransformable, so curve.Transform(t) is not ambiguous.
    [JsonConverter(typeof(DiscriminatedConverter<IGeometry3d>))]
    public interface IGeometry3d : ITransformable
    {
    }

    public interface IBoundable1d
    {
        Domain GetBounds(Frame1d frame);
    }

    public interface IBoundable2d
    {
        // The bounding rectangle whose first axis runs along xDirection.
        Rectangle2d GetBoundingRectangle(Vector2d xDirection);
    }

    public interface IBoundable3d
    {
        // The bounding box aligned with the plane (domains in plane coordinates).
        Box GetBoundingBox(Plane plane);
    }

    public interface IParameterized1d
    {
        Point3d PointAtParameter(double parameter);
        double ParameterAtPoint(Point3d point);
    }

    // Decision: curves are parameterised on [0, 1] in proportion to arc length. Polymorphic in
    // JSON ($type discriminator).
    [JsonConverter(typeof(DiscriminatedConverter<ICurve>))]
    public interface ICurve : IGeometry3d, IBoundable3d, IParameterized1d
    {
        Point3d Start { get; }
        Point3d End { get; }
        double Length { get; }
        // Straight pieces of the curve (circles and arcs give a fine polyline approximation).
        List<Line> Segments { get; }
        ICurve Duplicate();
        ICurve Reverse();
        // Lengthened by startLength before the start and endLength after the end (negative shortens).
        ICurve Extend(double startLength, double endLength);
        void Scale(double factor);
        double ParameterAtPoint(Triple point);
        double DistanceTo(Point3d point);
        Point3d ClosestPointTo(ICurve other);
    }

    public interface ISegmentedCurve : ICurve
    {
        List<Point3d> Points { get; }
        // Unit direction of the segment at the parameter.
        Vector3d DirectionAtParameter(double parameter);
    }
}
