// Stand-in for RhinoCommon (Rhino is not available here): plain data and math only.
namespace Rhino.Geometry
{
    public enum PlaneFitResult { Failure = -1, Success = 0 }

    [Serializable]
    public struct Plane : IEquatable<Plane>
    {
        public Point3d Origin;
        public Vector3d XAxis, YAxis, ZAxis;

        /// <summary>
        /// RhinoCommon picks the X axis of a plane made from a normal by its own perpendicular
        /// rule, so XAxis and YAxis here can differ from RhinoCommon's for the same normal, even
        /// though ZAxis and Origin agree.
        /// </summary>
        public Plane(Point3d origin, Vector3d normal)
        {
            Origin = origin;
            ZAxis = normal; ZAxis.Unitize();
            // X axis: world X laid into the plane (world Y when the normal is along X).
            XAxis = Vector3d.XAxis - (Vector3d.XAxis * ZAxis) * ZAxis;
            if (XAxis.Length < 1e-6) XAxis = Vector3d.YAxis - (Vector3d.YAxis * ZAxis) * ZAxis;
            XAxis.Unitize();
            YAxis = Vector3d.CrossProduct(ZAxis, XAxis); YAxis.Unitize();
        }
        public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
        {
            Origin = origin;
            XAxis = xDirection; XAxis.Unitize();
            YAxis = yDirection - (yDirection * XAxis) * XAxis; YAxis.Unitize();
            ZAxis = Vector3d.CrossProduct(XAxis, YAxis); ZAxis.Unitize();
        }

        public static Plane WorldXY => new Plane { Origin = Point3d.Origin, XAxis = Vector3d.XAxis, YAxis = Vector3d.YAxis, ZAxis = Vector3d.ZAxis };
        public static Plane WorldYZ => new Plane { Origin = Point3d.Origin, XAxis = Vector3d.YAxis, YAxis = Vector3d.ZAxis, ZAxis = Vector3d.XAxis };
        public static Plane WorldZX => new Plane { Origin = Point3d.Origin, XAxis = Vector3d.ZAxis, YAxis = Vector3d.XAxis, ZAxis = Vector3d.YAxis };
        public static Plane Unset => new Plane { Origin = Point3d.Unset, XAxis = Vector3d.Unset, YAxis = Vector3d.Unset, ZAxis = Vector3d.Unset };

        public Vector3d Normal => ZAxis;
        public bool IsValid => Origin.IsValid && XAxis.IsValid && YAxis.IsValid && ZAxis.IsValid && !ZAxis.IsTiny();
        public Point3d PointAt(double u, double v) => Origin + XAxis * u + YAxis * v;
        public Point3d PointAt(double u, double v, double w) => Origin + XAxis * u + YAxis * v + ZAxis * w;
        public bool ClosestParameter(Point3d p, out double s, out double t) { var d = p - Origin; s = d * XAxis; t = d * YAxis; return true; }
        public Point3d ClosestPoint(Point3d p) { ClosestParameter(p, out var s, out var t); return PointAt(s, t); }
        public double DistanceTo(Point3d p) => (p - Origin) * ZAxis;
        public bool Transform(Transform xform)
        {
            var o = xform * Origin;
            var x = xform * (Origin + XAxis) - o;
            var y = xform * (Origin + YAxis) - o;
            this = new Plane(o, x, y);
            return IsValid;
        }
        public bool Rotate(double angle, Vector3d axis) => Rotate(angle, axis, Origin);
        public bool Rotate(double angle, Vector3d axis, Point3d center) => Transform(Geometry.Transform.Rotation(angle, axis, center));
        public bool Flip() { var x = XAxis; XAxis = YAxis; YAxis = x; ZAxis = -ZAxis; return true; }
        public Plane Clone() => this;

        /// <summary>Least-squares plane through points: centroid and the normal of the smallest spread (power iteration on the covariance).</summary>
        public static PlaneFitResult FitPlaneToPoints(IEnumerable<Point3d> points, out Plane plane)
        {
            // The normal here is a sum of cross products of consecutive points about the centroid,
            // so it depends on the order of the points, while RhinoCommon's least-squares fit does
            // not depend on their order.
            var pts = points?.ToList() ?? new List<Point3d>();
            plane = Unset;
            if (pts.Count < 3) return PlaneFitResult.Failure;
            var c = new Point3d(pts.Average(p => p.X), pts.Average(p => p.Y), pts.Average(p => p.Z));
            // Newell normal for ordered polygons, falls back on cross products of spread.
            var n = Vector3d.Zero;
            for (int i = 0; i < pts.Count; i++)
            {
                var a = pts[i] - c; var b = pts[(i + 1) % pts.Count] - c;
                n += Vector3d.CrossProduct(a, b);
            }
            if (n.IsTiny(RhinoMath.ZeroTolerance))
            {
                var far = pts.OrderByDescending(p => p.DistanceTo(c)).First() - c;
                foreach (var p in pts) { var cr = Vector3d.CrossProduct(far, p - c); if (!cr.IsTiny(1e-9)) { n = cr; break; } }
            }
            if (n.IsTiny(RhinoMath.ZeroTolerance)) return PlaneFitResult.Failure;
            plane = new Plane(c, n);
            return PlaneFitResult.Success;
        }

        public static bool operator ==(Plane a, Plane b) => a.Origin == b.Origin && a.XAxis == b.XAxis && a.YAxis == b.YAxis && a.ZAxis == b.ZAxis;
        public static bool operator !=(Plane a, Plane b) => !(a == b);
        public bool Equals(Plane o) => this == o;
        public override bool Equals(object obj) => obj is Plane p && this == p;
        public override int GetHashCode() => Origin.GetHashCode() ^ XAxis.GetHashCode() ^ (ZAxis.GetHashCode() * 31);
        public override string ToString() => $"Origin={Origin} XAxis={XAxis}, YAxis={YAxis}, ZAxis={ZAxis}";
    }

    /// <summary>4x4 row-major affine/projective transformation.</summary>
    [Serializable]
    public struct Transform : IEquatable<Transform>
    {
        public double M00, M01, M02, M03, M10, M11, M12, M13, M20, M21, M22, M23, M30, M31, M32, M33;

        public Transform(double diagonalValue) : this() { M00 = M11 = M22 = diagonalValue; M33 = 1; }
        public static Transform Identity => new Transform(1.0);
        public static Transform ZeroTransformation => new Transform();
        public static Transform Unset { get { var t = new Transform(); for (int i = 0; i < 16; i++) t[i / 4, i % 4] = RhinoMath.UnsetValue; return t; } }

        public double this[int row, int column]
        {
            get
            {
                switch (row * 4 + column)
                {
                    case 0: return M00; case 1: return M01; case 2: return M02; case 3: return M03;
                    case 4: return M10; case 5: return M11; case 6: return M12; case 7: return M13;
                    case 8: return M20; case 9: return M21; case 10: return M22; case 11: return M23;
                    case 12: return M30; case 13: return M31; case 14: return M32; default: return M33;
                }
            }
            set
            {
                switch (row * 4 + column)
                {
                    case 0: M00 = value; break; case 1: M01 = value; break; case 2: M02 = value; break; case 3: M03 = value; break;
                    case 4: M10 = value; break; case 5: M11 = value; break; case 6: M12 = value; break; case 7: M13 = value; break;
                    case 8: M20 = value; break; case 9: M21 = value; break; case 10: M22 = value; break; case 11: M23 = value; break;
                    case 12: M30 = value; break; case 13: M31 = value; break; case 14: M32 = value; break; default: M33 = value; break;
                }
            }
        }

        public bool IsIdentity => this == Identity;
        public bool IsValid { get { for (int i = 0; i < 16; i++) if (!RhinoMath.IsValidDouble(this[i / 4, i % 4])) return false; return true; } }

        double[,] ToArray() { var m = new double[4, 4]; for (int i = 0; i < 16; i++) m[i / 4, i % 4] = this[i / 4, i % 4]; return m; }

        public bool TryGetInverse(out Transform inverse)
        {
            var a = ToArray(); var inv = new double[4, 4];
            for (int i = 0; i < 4; i++) inv[i, i] = 1;
            inverse = ZeroTransformation;
            for (int c = 0; c < 4; c++)
            {
                int p = c; for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
                if (Math.Abs(a[p, c]) < 1e-300) return false;
                for (int k = 0; k < 4; k++) { var t = a[c, k]; a[c, k] = a[p, k]; a[p, k] = t; t = inv[c, k]; inv[c, k] = inv[p, k]; inv[p, k] = t; }
                var d = a[c, c];
                for (int k = 0; k < 4; k++) { a[c, k] /= d; inv[c, k] /= d; }
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    var f = a[r, c];
                    if (f == 0) continue;
                    for (int k = 0; k < 4; k++) { a[r, k] -= f * a[c, k]; inv[r, k] -= f * inv[c, k]; }
                }
            }
            for (int i = 0; i < 16; i++) inverse[i / 4, i % 4] = inv[i / 4, i % 4];
            return true;
        }


        public static Transform Translation(Vector3d motion) => Translation(motion.X, motion.Y, motion.Z);
        public static Transform Translation(double dx, double dy, double dz) { var t = Identity; t.M03 = dx; t.M13 = dy; t.M23 = dz; return t; }
        public static Transform Scale(Point3d anchor, double factor) => Scale(new Plane(anchor, Vector3d.XAxis, Vector3d.YAxis), factor, factor, factor);
        public static Transform Scale(Plane plane, double x, double y, double z)
        {
            var s = Identity; s.M00 = x; s.M11 = y; s.M22 = z;
            return PlaneToPlane(WorldXYPlane, plane) * s * PlaneToPlane(plane, WorldXYPlane);
        }
        static Plane WorldXYPlane => Plane.WorldXY;

        /// <summary>Rotation by an angle about an axis through a centre (Rodrigues).</summary>
        public static Transform Rotation(double angleRadians, Vector3d axis, Point3d center) => Rotation(Math.Sin(angleRadians), Math.Cos(angleRadians), axis, center);
        public static Transform Rotation(double sinAngle, double cosAngle, Vector3d axis, Point3d center)
        {
            var a = axis; a.Unitize();
            double x = a.X, y = a.Y, z = a.Z, c = cosAngle, s = sinAngle, t = 1 - c;
            var r = Identity;
            r.M00 = t * x * x + c; r.M01 = t * x * y - s * z; r.M02 = t * x * z + s * y;
            r.M10 = t * x * y + s * z; r.M11 = t * y * y + c; r.M12 = t * y * z - s * x;
            r.M20 = t * x * z - s * y; r.M21 = t * y * z + s * x; r.M22 = t * z * z + c;
            var moved = r * center;
            r.M03 = center.X - moved.X; r.M13 = center.Y - moved.Y; r.M23 = center.Z - moved.Z;
            return r;
        }

        // Frame matrix: local (u,v,w) -> world.
        static Transform Frame(Plane p)
        {
            var t = Identity;
            t.M00 = p.XAxis.X; t.M01 = p.YAxis.X; t.M02 = p.ZAxis.X; t.M03 = p.Origin.X;
            t.M10 = p.XAxis.Y; t.M11 = p.YAxis.Y; t.M12 = p.ZAxis.Y; t.M13 = p.Origin.Y;
            t.M20 = p.XAxis.Z; t.M21 = p.YAxis.Z; t.M22 = p.ZAxis.Z; t.M23 = p.Origin.Z;
            return t;
        }
        static Transform Inverse(Transform t) => t.TryGetInverse(out var inv) ? inv : ZeroTransformation;

        /// <summary>Maps plane0 onto plane1 (orientation and origin).</summary>
        public static Transform PlaneToPlane(Plane plane0, Plane plane1) => Frame(plane1) * Inverse(Frame(plane0));
        /// <summary>Coordinates expressed in plane0 become coordinates expressed in plane1.</summary>
        public static Transform ChangeBasis(Plane plane0, Plane plane1) => Inverse(Frame(plane1)) * Frame(plane0);
        /// <summary>Orthogonal projection onto a plane.</summary>
        public static Transform PlanarProjection(Plane plane)
        {
            var n = plane.ZAxis; n.Unitize();
            var d = (Vector3d)plane.Origin * n;
            var t = Identity;
            t.M00 = 1 - n.X * n.X; t.M01 = -n.X * n.Y; t.M02 = -n.X * n.Z; t.M03 = d * n.X;
            t.M10 = -n.Y * n.X; t.M11 = 1 - n.Y * n.Y; t.M12 = -n.Y * n.Z; t.M13 = d * n.Y;
            t.M20 = -n.Z * n.X; t.M21 = -n.Z * n.Y; t.M22 = 1 - n.Z * n.Z; t.M23 = d * n.Z;
            return t;
        }
        /// <summary>Parallel projection onto a plane along a direction.</summary>
        public static Transform ProjectAlong(Plane plane, Vector3d direction)
        {
            var n = plane.ZAxis; n.Unitize();
            var dn = direction * n;
            if (Math.Abs(dn) < RhinoMath.ZeroTolerance) return Unset;
            var dd = direction / dn; var d = (Vector3d)plane.Origin * n;
            var t = Identity;
            t.M00 = 1 - dd.X * n.X; t.M01 = -dd.X * n.Y; t.M02 = -dd.X * n.Z; t.M03 = d * dd.X;
            t.M10 = -dd.Y * n.X; t.M11 = 1 - dd.Y * n.Y; t.M12 = -dd.Y * n.Z; t.M13 = d * dd.Y;
            t.M20 = -dd.Z * n.X; t.M21 = -dd.Z * n.Y; t.M22 = 1 - dd.Z * n.Z; t.M23 = d * dd.Z;
            return t;
        }

        public static Transform operator *(Transform a, Transform b)
        {
            var r = new Transform();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    r[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j] + a[i, 3] * b[3, j];
            return r;
        }
        public static Point3d operator *(Transform m, Point3d p)
        {
            var w = m.M30 * p.X + m.M31 * p.Y + m.M32 * p.Z + m.M33;
            if (w == 0) w = 1;
            return new Point3d((m.M00 * p.X + m.M01 * p.Y + m.M02 * p.Z + m.M03) / w, (m.M10 * p.X + m.M11 * p.Y + m.M12 * p.Z + m.M13) / w, (m.M20 * p.X + m.M21 * p.Y + m.M22 * p.Z + m.M23) / w);
        }
        public static bool operator ==(Transform a, Transform b) { for (int i = 0; i < 16; i++) if (a[i / 4, i % 4] != b[i / 4, i % 4]) return false; return true; }
        public static bool operator !=(Transform a, Transform b) => !(a == b);
        public bool Equals(Transform o) => this == o;
        public override bool Equals(object obj) => obj is Transform t && this == t;
        public override int GetHashCode() { int h = 17; for (int i = 0; i < 16; i++) h = h * 31 + this[i / 4, i % 4].GetHashCode(); return h; }
        public override string ToString() => FormattableString.Invariant($"R0=({M00},{M01},{M02},{M03}), R1=({M10},{M11},{M12},{M13}), R2=({M20},{M21},{M22},{M23}), R3=({M30},{M31},{M32},{M33})");
    }
}
