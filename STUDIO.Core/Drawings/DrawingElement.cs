// One element of a drawing: 2d geometry (view-plane coordinates), a style and attributes.
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Geometry;

namespace STUDIO.Core.Drawings
{
    /// <summary>
    /// Contract for every drawing element. Drawing.Transform moves its elements through this
    /// interface, and Drawing.Duplicate copies them through it, so Transform changes the geometry
    /// in place and Duplicate returns a new element.
    /// </summary>
    public interface IDrawingElement
    {
        List<IGeometry2d> Geometry { get; }

        ElementStyle Style { get; set; }

        AttributeCollection Attributes { get; }

        void Transform(Transform2d transform);

        IDrawingElement Duplicate();
    }

    public class DrawingElement : IDrawingElement
    {
        public DrawingElement(IEnumerable<IGeometry2d> geometries, ElementStyle style, AttributeCollection attributes)
        {
            // Null entries are dropped and a null sequence becomes an empty list, so Geometry
            // starts non-null with no null items. The list is a new list, not the caller's.
            Geometry = geometries?.Where(g => g != null).ToList() ?? new List<IGeometry2d>();
            // A null style or null attributes are replaced with fresh defaults.
            Style = style ?? new ElementStyle();
            Attributes = attributes ?? new AttributeCollection();
        }

        public List<IGeometry2d> Geometry { get; }

        public ElementStyle Style { get; set; }

        public AttributeCollection Attributes { get; }

        /// <summary>
        /// Each geometry is moved in place; the element itself stores no transform.
        /// </summary>
        public void Transform(Transform2d transform)
        {
            foreach (var geometry in Geometry)
                geometry.Transform(transform);
        }

        public IDrawingElement Duplicate() =>
            new DrawingElement(Geometry.Select(GeometryCopy.Duplicate), Style.Duplicate(), Attributes.Duplicate());

        public override string ToString() => $"DrawingElement({string.Join(", ", Geometry.Select(g => g.GetType().Name))})";
    }

    // IGeometry2d has no Duplicate member; the geometry classes each have their own. This calls it.
    internal static class GeometryCopy
    {
        public static IGeometry2d Duplicate(IGeometry2d geometry)
        {
            // Looks for a public parameterless Duplicate on the runtime type. If its return type
            // is not assignable to IGeometry2d, the method falls through and shares the geometry.
            var method = geometry.GetType().GetMethod("Duplicate", Type.EmptyTypes);
            if (method != null && typeof(IGeometry2d).IsAssignableFrom(method.ReturnType))
                return (IGeometry2d)method.Invoke(geometry, null);
            // Geometry without a Duplicate method is shared by the copy.
            return geometry;
        }
    }
}
