// Conditions on 3d geometry.
using STUDIO.Core.Geometry;

namespace STUDIO.Core.Conditions.Geometry3d
{
    /// <summary>
    /// Passes 3d objects whose bounding box (aligned with the box's plane) lies inside Box, grown
    /// by Tolerance; with AllowPartial an overlap is enough.
    /// </summary>
    [Serializable]
    public class IsInBox : Condition<IBoundable3d>
    {
        public Box Box { get; set; }

        public bool AllowPartial { get; set; }

        public double Tolerance { get; set; }

        public IsInBox(Box box, bool allowPartial, double tolerance)
        {
            Box = box;
            AllowPartial = allowPartial;
            Tolerance = tolerance;
        }

        public override bool Check(IBoundable3d value)
        {
            var bounds = value.GetBoundingBox(Box.BasePlane);
            return Fits(bounds.X, Box.X) && Fits(bounds.Y, Box.Y) && Fits(bounds.Z, Box.Z);
        }

        private bool Fits(Domain inner, Domain outer)
        {
            var grown = outer.Inflate(Tolerance);
            return AllowPartial
                ? grown.DoesIntersect(inner)
                : grown.Includes(inner.Min) && grown.Includes(inner.Max);
        }

        public override void Scale(double factor)
        {
            Box.Transform(Transform.CreateScale(factor));
            Tolerance *= factor;
        }

        public override string ToString() => AllowPartial ? "Touches box" : "Is in box";
    }
}
