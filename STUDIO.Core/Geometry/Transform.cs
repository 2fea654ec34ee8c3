// Affine/projective transforms in 3d, 2d and 1d.
using STUDIO.Core.Maths;

namespace STUDIO.Core.Geometry
{
    // Decision: row-vector convention (p' = p * Matrix, translation in M41..M43, matching the
    // STUDIO <-> Rhino conversion in STUDIO.RhinoCommon.Drawings). So a * b means "apply a, then b".
    public class Transform
    {
        public Matrix4 Matrix { get; set; } = new Matrix4();

        public static Transform CreateTranslation(Triple v) =>
            new Transform { Matrix = new Matrix4(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, v.X, v.Y, v.Z, 1) };

        // Uniform scale about the world origin.
        public static Transform CreateScale(double s) =>
            new Transform { Matrix = new Matrix4(s, 0, 0, 0, 0, s, 0, 0, 0, 0, s, 0, 0, 0, 0, 1) };

        // Places geometry given in world XY coordinates onto the plane (local -> world):
        // (x, y, z) -> Origin + x*X + y*Y + z*Z.
        public static Transform CreateWorldToPlaneTransform(Plane p) =>
            new Transform
            {
                Matrix = new Matrix4(
                    p.X.X, p.X.Y, p.X.Z, 0,
                    p.Y.X, p.Y.Y, p.Y.Z, 0,
                    p.Z.X, p.Z.Y, p.Z.Z, 0,
                    p.Origin.X, p.Origin.Y, p.Origin.Z, 1)
            };

        // The inverse of CreateWorldToPlaneTransform: world point -> its coordinates in the plane.
        public static Transform CreatePlaneToWorldTransform(Plane p)
        {
            var o = new Vector3d(p.Origin.X, p.Origin.Y, p.Origin.Z);
            return new Transform
            {
                Matrix = new Matrix4(
                    p.X.X, p.Y.X, p.Z.X, 0,
                    p.X.Y, p.Y.Y, p.Z.Y, 0,
                    p.X.Z, p.Y.Z, p.Z.Z, 0,
                    -o.Dot(p.X), -o.Dot(p.Y), -o.Dot(p.Z), 1)
            };
        }

        // Moves geometry from one plane to another, keeping its plane-local coordinates.
        public static Transform CreatePlaneToPlaneTransform(Plane from, Plane to) =>
            CreatePlaneToWorldTransform(from) * CreateWorldToPlaneTransform(to);

        // Coordinates relative to plane a -> coordinates relative to plane b (the geometry stays put).
        public static Transform CreateChangeBasisTransform(Plane a, Plane b) =>
            CreateWorldToPlaneTransform(a) * CreatePlaneToWorldTransform(b);

        // Projects onto the plane through the world origin with the given normal.
        public static Transform CreateNormalProjection(Vector3d normal)
        {
            var n = normal.Normalized();
            return new Transform
            {
                Matrix = new Matrix4(
                    1 - n.X * n.X, -n.X * n.Y, -n.X * n.Z, 0,
                    -n.Y * n.X, 1 - n.Y * n.Y, -n.Y * n.Z, 0,
                    -n.Z * n.X, -n.Z * n.Y, 1 - n.Z * n.Z, 0,
                    0, 0, 0, 1)
            };
        }

        // Rotation by angle (radians, right hand rule) about an axis through the world origin.
        public static Transform CreateRotationAroundVector(Vector3d axis, double angle)
        {
            var ex = Vector3d.WorldX.Rotate(axis, angle);
            var ey = Vector3d.WorldY.Rotate(axis, angle);
            var ez = Vector3d.WorldZ.Rotate(axis, angle);
            return new Transform { Matrix = new Matrix4(ex.X, ex.Y, ex.Z, 0, ey.X, ey.Y, ey.Z, 0, ez.X, ez.Y, ez.Z, 0, 0, 0, 0, 1) };
        }

        // True for a uniform scale other than 1 (about any centre, so a translation part is allowed).
        public bool IsScale()
        {
            var m = Matrix;
            const double e = 1e-12;
            bool offZero = Math.Abs(m.M12) < e && Math.Abs(m.M13) < e && Math.Abs(m.M21) < e && Math.Abs(m.M23) < e
                           && Math.Abs(m.M31) < e && Math.Abs(m.M32) < e && Math.Abs(m.M14) < e && Math.Abs(m.M24) < e
                           && Math.Abs(m.M34) < e && Math.Abs(m.M44 - 1) < e;
            return offZero && Math.Abs(m.M11 - m.M22) < e && Math.Abs(m.M11 - m.M33) < e && Math.Abs(m.M11 - 1) > e;
        }

        public static Transform operator *(Transform a, Transform b) => new Transform { Matrix = a.Matrix * b.Matrix };
    }

    // 2d affine transform: p' = (x, y) * [[M11, M12], [M21, M22]] + (M31, M32).
    public class Transform2d
    {
        public double M11 { get; set; } = 1;
        public double M12 { get; set; }
        public double M21 { get; set; }
        public double M22 { get; set; } = 1;
        public double M31 { get; set; }
        public double M32 { get; set; }

        public static Transform2d CreateTranslation(Vector2d v) => new Transform2d { M31 = v.X, M32 = v.Y };

        public static Transform2d CreateScale(double s) => new Transform2d { M11 = s, M22 = s };

        // World point -> coordinates in the frame (origin, X axis, Y = X turned +90 degrees).
        public static Transform2d CreateWorldToFrame(Frame2d f)
        {
            var x = f.XAxis.Normalized();
            var y = x.GetNormal().Reverse();
            var o = f.Origin;
            return new Transform2d
            {
                M11 = x.X, M12 = y.X,
                M21 = x.Y, M22 = y.Y,
                M31 = -(o.X * x.X + o.Y * x.Y), M32 = -(o.X * y.X + o.Y * y.Y)
            };
        }

        internal void Apply(double x, double y, out double rx, out double ry)
        {
            rx = x * M11 + y * M21 + M31;
            ry = x * M12 + y * M22 + M32;
        }

        internal void ApplyVector(double x, double y, out double rx, out double ry)
        {
            rx = x * M11 + y * M21;
            ry = x * M12 + y * M22;
        }

        internal double Scale => Math.Sqrt(Math.Abs(M11 * M22 - M12 * M21));
    }

    // 1d affine map x -> Factor * x + Offset.
    public class Transform1d
    {
        public double Factor { get; set; } = 1;
        public double Offset { get; set; }

        public static Transform1d CreateTranslation(double d) => new Transform1d { Offset = d };

        // Maps [a0, a1] onto [b0, b1].
        public static Transform1d CreateRemap(double a0, double a1, double b0, double b1)
        {
            double f = Math.Abs(a1 - a0) < Tolerance.ZeroLength ? 1 : (b1 - b0) / (a1 - a0);
            return new Transform1d { Factor = f, Offset = b0 - a0 * f };
        }

        public double Apply(double x) => Factor * x + Offset;
    }
}
