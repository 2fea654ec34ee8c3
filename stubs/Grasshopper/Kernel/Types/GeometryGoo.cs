// Stand-in for Grasshopper (Grasshopper is not available here): goo for Rhino geometry types and their casts, and GH_Convert to geometry.
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    /// <summary>
    /// This interface declares only Boundingbox. Grasshopper's IGH_GeometricGoo also declares
    /// DuplicateGeometry, GetBoundingBox, Transform and Morph. Here those exist only on
    /// GH_GeometricGoo&lt;T&gt;, so code that holds just the interface cannot call them.
    /// </summary>
    public interface IGH_GeometricGoo : IGH_Goo
    {
        BoundingBox Boundingbox { get; }
    }

    public abstract class GH_GeometricGoo<T> : GH_Goo<T>, IGH_GeometricGoo
    {
        protected GH_GeometricGoo() { }
        protected GH_GeometricGoo(T internal_data) : base(internal_data) { }

        /// <summary>
        /// Boundingbox and GetBoundingBox are virtual here, and GetBoundingBox gives a fixed empty
        /// box unless a type overrides it. In Grasshopper both are abstract, so every geometric goo
        /// there must supply its own box.
        /// </summary>
        public virtual BoundingBox Boundingbox => GetBoundingBox(Rhino.Geometry.Transform.Identity);
        public virtual BoundingBox GetBoundingBox(Transform xform) => BoundingBox.Empty;
        public abstract IGH_GeometricGoo DuplicateGeometry();
        public abstract IGH_GeometricGoo Transform(Transform xform);
        /// <summary>
        /// Any type that does not override Morph gives null here. In Grasshopper, Morph is abstract
        /// on geometric goo, so each type there implements it.
        /// </summary>
        public virtual IGH_GeometricGoo Morph(SpaceMorph xmorph) => null;
        public override IGH_Goo Duplicate() => DuplicateGeometry();
    }

    internal static partial class GooConvert
    {
        /// <summary>The goo for a Rhino value, or null when it is not one.</summary>
        internal static IGH_Goo GeometryGoo(object data) => data switch
        {
            Point3d p => new GH_Point(p),
            Vector3d v => new GH_Vector(v),
            Plane pl => new GH_Plane(pl),
            Line l => new GH_Line(l),
            Box b => new GH_Box(b),
            Interval i => new GH_Interval(i),
            Rectangle3d r => new GH_Rectangle(r),
            Rhino.Geometry.Transform x => new GH_Transform(x),
            Polyline pl => new GH_Curve(new PolylineCurve(pl)),
            Curve c => new GH_Curve(c),
            Brep br => new GH_Brep(br),
            Surface s => new GH_Surface(s.ToBrep()),
            Mesh m => new GH_Mesh(m),
            _ => null,
        };

        internal static IGH_Goo GeometryGooFor(Type type)
        {
            if (type == typeof(Point3d)) return new GH_Point();
            if (type == typeof(Vector3d)) return new GH_Vector();
            if (type == typeof(Plane)) return new GH_Plane();
            if (type == typeof(Line)) return new GH_Line();
            if (type == typeof(Box)) return new GH_Box();
            if (type == typeof(Interval)) return new GH_Interval();
            if (type == typeof(Rectangle3d)) return new GH_Rectangle();
            if (type == typeof(Rhino.Geometry.Transform)) return new GH_Transform();
            if (typeof(Curve).IsAssignableFrom(type)) return new GH_Curve();
            if (type == typeof(Brep)) return new GH_Brep();
            if (type == typeof(Mesh)) return new GH_Mesh();
            return null;
        }

        internal static bool Set<Q, V>(ref Q target, V value)
        {
            if (value is Q q) { target = q; return true; }
            return false;
        }
    }

    public class GH_Point : GH_GeometricGoo<Point3d>
    {
        public GH_Point() { }
        public GH_Point(Point3d point) : base(point) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Point";
        public override string TypeDescription => "A 3D point";
        public override string ToString() => $"{{{m_value.X}, {m_value.Y}, {m_value.Z}}}";
        public override BoundingBox GetBoundingBox(Transform xform) => new BoundingBox(new[] { m_value }, xform);
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Point(m_value);
        public override IGH_GeometricGoo Transform(Transform xform) { var p = m_value; p.Transform(xform); return new GH_Point(p); }
        public override IGH_GeometricGoo Morph(SpaceMorph xmorph) => new GH_Point(xmorph.MorphPoint(m_value));
        public override bool CastFrom(object source)
        {
            switch (GooConvert.Unwrap(source))
            {
                case Point3d p: m_value = p; return true;
                case Point pt: m_value = pt.Location; return true;
                case Vector3d v: m_value = new Point3d(v); return true;
                case Plane pl: m_value = pl.Origin; return true;
                case string s:
                    var parts = s.Trim('{', '}', '(', ')', ' ').Split(',');
                    if (parts.Length != 3) return false;
                    var c = new double[3];
                    for (int i = 0; i < 3; i++) if (!GooConvert.ToDouble(parts[i].Trim(), out c[i])) return false;
                    m_value = new Point3d(c[0], c[1], c[2]);
                    return true;
                default: return false;
            }
        }
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(GH_Vector)) return GooConvert.Set(ref target, new GH_Vector(new Vector3d(m_value)));
            if (typeof(Q) == typeof(Vector3d)) return GooConvert.Set(ref target, new Vector3d(m_value));
            if (typeof(Q).IsAssignableFrom(typeof(Point))) return GooConvert.Set(ref target, new Point(m_value));
            return base.CastTo(ref target);
        }
    }

    public class GH_Vector : GH_Goo<Vector3d>
    {
        public GH_Vector() { }
        public GH_Vector(Vector3d vector) : base(vector) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Vector";
        public override string TypeDescription => "A 3D vector";
        public override IGH_Goo Duplicate() => new GH_Vector(m_value);
        public override string ToString() => $"{{{m_value.X}, {m_value.Y}, {m_value.Z}}}";
        public override bool CastFrom(object source)
        {
            object raw = GooConvert.Unwrap(source);
            if (raw is Vector3d v) { m_value = v; return true; }
            var point = new GH_Point();
            if (!(raw is Plane) && point.CastFrom(raw)) { m_value = new Vector3d(point.Value); return true; }
            return false;
        }
    }

    public class GH_Plane : GH_GeometricGoo<Plane>
    {
        public GH_Plane() { m_value = Plane.WorldXY; }
        public GH_Plane(Plane plane) : base(plane) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Plane";
        public override string TypeDescription => "A 3D plane (origin and axes)";
        public override string ToString() => $"O:{m_value.Origin} Z:{m_value.ZAxis}";
        public override BoundingBox GetBoundingBox(Transform xform) => new BoundingBox(new[] { m_value.Origin }, xform);
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Plane(m_value);
        public override IGH_GeometricGoo Transform(Transform xform) { var p = m_value; p.Transform(xform); return new GH_Plane(p); }
        public override bool CastFrom(object source)
        {
            switch (GooConvert.Unwrap(source))
            {
                case Plane p: m_value = p; return true;
                case Point3d pt: m_value = new Plane(pt, Vector3d.ZAxis); return true;
                case Rectangle3d r: m_value = r.Plane; return true;
                case Curve c when c.TryGetPlane(out Plane cp): m_value = cp; return true;
                default: return false;
            }
        }
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(Point3d)) return GooConvert.Set(ref target, m_value.Origin);
            if (typeof(Q) == typeof(GH_Point)) return GooConvert.Set(ref target, new GH_Point(m_value.Origin));
            return base.CastTo(ref target);
        }
    }

    public class GH_Line : GH_GeometricGoo<Line>
    {
        public GH_Line() { }
        public GH_Line(Line line) : base(line) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Line";
        public override string TypeDescription => "A line segment";
        public override string ToString() => $"Line (L:{m_value.Length})";
        public override BoundingBox GetBoundingBox(Transform xform) => new BoundingBox(new[] { m_value.From, m_value.To }, xform);
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Line(m_value);
        public override IGH_GeometricGoo Transform(Transform xform) { var l = m_value; l.Transform(xform); return new GH_Line(l); }
        public override IGH_GeometricGoo Morph(SpaceMorph xmorph) => new GH_Line(new Line(xmorph.MorphPoint(m_value.From), xmorph.MorphPoint(m_value.To)));
        public override bool CastFrom(object source)
        {
            switch (GooConvert.Unwrap(source))
            {
                case Line l: m_value = l; return true;
                case LineCurve lc: m_value = lc.Line; return true;
                case Curve c when c.IsLinear(): m_value = new Line(c.PointAtStart, c.PointAtEnd); return true;
                default: return false;
            }
        }
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q).IsAssignableFrom(typeof(LineCurve))) return GooConvert.Set(ref target, new LineCurve(m_value));
            if (typeof(Q) == typeof(GH_Curve)) return GooConvert.Set(ref target, new GH_Curve(new LineCurve(m_value)));
            return base.CastTo(ref target);
        }
    }

    public class GH_Curve : GH_GeometricGoo<Curve>
    {
        public GH_Curve() { }
        public GH_Curve(Curve curve) : base(curve) { }
        public override bool IsValid => m_value != null && m_value.IsValid;
        public override string TypeName => "Curve";
        public override string TypeDescription => "A curve";
        public override string ToString() => m_value == null ? "Null Curve" : $"{m_value.GetType().Name}";
        public override BoundingBox GetBoundingBox(Transform xform) => m_value?.GetBoundingBox(xform) ?? BoundingBox.Empty;
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Curve(m_value?.DuplicateCurve());
        public override IGH_GeometricGoo Transform(Transform xform) { var c = m_value?.DuplicateCurve(); c?.Transform(xform); return new GH_Curve(c); }
        public override IGH_GeometricGoo Morph(SpaceMorph xmorph) { var c = m_value?.DuplicateCurve(); if (c != null) xmorph.Morph(c); return new GH_Curve(c); }
        public override bool CastFrom(object source)
        {
            switch (GooConvert.Unwrap(source))
            {
                case Curve c: m_value = c; return true;
                case Line l: m_value = new LineCurve(l); return true;
                case Polyline pl: m_value = new PolylineCurve(pl); return true;
                case Rectangle3d r: m_value = r.ToNurbsCurve(); return true;
                case Circle ci: m_value = new ArcCurve(ci); return true;
                case Arc a: m_value = new ArcCurve(a); return true;
                default: return false;
            }
        }
        public override bool CastTo<Q>(ref Q target)
        {
            if (m_value == null) return false;
            if (typeof(Q) == typeof(Line) && m_value.IsLinear()) return GooConvert.Set(ref target, new Line(m_value.PointAtStart, m_value.PointAtEnd));
            if (typeof(Q) == typeof(GH_Line) && m_value.IsLinear()) return GooConvert.Set(ref target, new GH_Line(new Line(m_value.PointAtStart, m_value.PointAtEnd)));
            if (typeof(Q) == typeof(Polyline) && m_value.TryGetPolyline(out Polyline pl)) return GooConvert.Set(ref target, pl);
            return base.CastTo(ref target);
        }
    }

    public class GH_Brep : GH_GeometricGoo<Brep>
    {
        public GH_Brep() { }
        public GH_Brep(Brep brep) : base(brep) { }
        public override bool IsValid => m_value != null && m_value.IsValid;
        public override string TypeName => "Brep";
        public override string TypeDescription => "A boundary representation";
        public override string ToString() => m_value == null ? "Null Brep" : $"Brep ({m_value.Faces.Count} faces)";
        public override BoundingBox GetBoundingBox(Transform xform) => m_value?.GetBoundingBox(xform) ?? BoundingBox.Empty;
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Brep(m_value?.DuplicateBrep());
        public override IGH_GeometricGoo Transform(Transform xform) { var b = m_value?.DuplicateBrep(); b?.Transform(xform); return new GH_Brep(b); }
        public override IGH_GeometricGoo Morph(SpaceMorph xmorph) { var b = m_value?.DuplicateBrep(); if (b != null) xmorph.Morph(b); return new GH_Brep(b); }
        public override bool CastFrom(object source)
        {
            switch (GooConvert.Unwrap(source))
            {
                case Brep b: m_value = b; return true;
                case Surface s: m_value = s.ToBrep(); return true;
                case Box box: m_value = box.ToBrep(); return m_value != null;
                case BoundingBox bb: m_value = Brep.CreateFromBox(bb); return m_value != null;
                default: return false;
            }
        }
    }

    /// <summary>A surface, held (as in Grasshopper) as a single-face Brep.</summary>
    public class GH_Surface : GH_GeometricGoo<Brep>
    {
        public GH_Surface() { }
        public GH_Surface(Brep brep) : base(brep) { }
        public override bool IsValid => m_value != null && m_value.IsValid && m_value.Faces.Count == 1;
        public override string TypeName => "Surface";
        public override string TypeDescription => "A single-face surface";
        public override string ToString() => m_value == null ? "Null Surface" : "Surface";
        public override BoundingBox GetBoundingBox(Transform xform) => m_value?.GetBoundingBox(xform) ?? BoundingBox.Empty;
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Surface(m_value?.DuplicateBrep());
        public override IGH_GeometricGoo Transform(Transform xform) { var b = m_value?.DuplicateBrep(); b?.Transform(xform); return new GH_Surface(b); }
        public override bool CastFrom(object source)
        {
            switch (GooConvert.Unwrap(source))
            {
                case Brep b when b.Faces.Count == 1: m_value = b; return true;
                case Surface s: m_value = s.ToBrep(); return true;
                default: return false;
            }
        }
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(GH_Brep)) return GooConvert.Set(ref target, new GH_Brep(m_value));
            return base.CastTo(ref target);
        }
    }

    public class GH_Mesh : GH_GeometricGoo<Mesh>
    {
        public GH_Mesh() { }
        public GH_Mesh(Mesh mesh) : base(mesh) { }
        public override bool IsValid => m_value != null && m_value.IsValid;
        public override string TypeName => "Mesh";
        public override string TypeDescription => "A polygon mesh";
        public override string ToString() => m_value == null ? "Null Mesh" : "Mesh";
        public override BoundingBox GetBoundingBox(Transform xform) => m_value?.GetBoundingBox(xform) ?? BoundingBox.Empty;
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Mesh((Mesh)m_value?.Duplicate());
        public override IGH_GeometricGoo Transform(Transform xform) { var m = (Mesh)m_value?.Duplicate(); m?.Transform(xform); return new GH_Mesh(m); }
        public override bool CastFrom(object source)
        {
            // Only a Mesh is accepted here, so casting a Brep fails in this stub. Grasshopper's
            // mesh goo meshes a Brep when one is cast to it.
            if (GooConvert.Unwrap(source) is Mesh m) { m_value = m; return true; }
            return false;
        }
    }

    public class GH_Box : GH_GeometricGoo<Box>
    {
        public GH_Box() { }
        public GH_Box(Box box) : base(box) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Box";
        public override string TypeDescription => "An oriented box";
        public override string ToString() => $"Box (V:{m_value.Volume})";
        public override BoundingBox GetBoundingBox(Transform xform) => new BoundingBox(m_value.GetCorners(), xform);
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Box(m_value);
        public override IGH_GeometricGoo Transform(Transform xform) { var b = m_value; b.Transform(xform); return new GH_Box(b); }
        /// <summary>Boxes come from boxes, bounding boxes, or the world-aligned bounding box of other geometry.</summary>
        public override bool CastFrom(object source)
        {
            switch (GooConvert.Unwrap(source))
            {
                case Box b: m_value = b; return true;
                case BoundingBox bb: m_value = new Box(bb); return true;
                case Rectangle3d r: m_value = new Box(r.Plane, r.X, r.Y, new Interval(0, 0)); return true;
                case GeometryBase g: m_value = new Box(g.GetBoundingBox(true)); return true;
                default: return false;
            }
        }
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(Brep)) return GooConvert.Set(ref target, m_value.ToBrep());
            if (typeof(Q) == typeof(GH_Brep)) return GooConvert.Set(ref target, new GH_Brep(m_value.ToBrep()));
            return base.CastTo(ref target);
        }
    }

    public class GH_Interval : GH_Goo<Interval>
    {
        public GH_Interval() { }
        public GH_Interval(Interval interval) : base(interval) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Domain";
        public override string TypeDescription => "A numeric interval";
        public override IGH_Goo Duplicate() => new GH_Interval(m_value);
        public override string ToString() => $"{m_value.T0} To {m_value.T1}";
        /// <summary>A single number n gives the domain 0 To n.</summary>
        public override bool CastFrom(object source)
        {
            object raw = GooConvert.Unwrap(source);
            if (raw is Interval i) { m_value = i; return true; }
            if (GooConvert.ToDouble(raw, out double d)) { m_value = new Interval(0, d); return true; }
            return false;
        }
    }

    public class GH_Rectangle : GH_GeometricGoo<Rectangle3d>
    {
        public GH_Rectangle() { }
        public GH_Rectangle(Rectangle3d rectangle) : base(rectangle) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Rectangle";
        public override string TypeDescription => "A rectangle on a plane";
        public override string ToString() => $"Rectangle ({m_value.Width} x {m_value.Height})";
        public override BoundingBox GetBoundingBox(Transform xform) => new BoundingBox(m_value.ToPolyline(), xform);
        public override IGH_GeometricGoo DuplicateGeometry() => new GH_Rectangle(m_value);
        public override IGH_GeometricGoo Transform(Transform xform) { var r = m_value; r.Transform(xform); return new GH_Rectangle(r); }
        public override bool CastFrom(object source)
        {
            if (GooConvert.Unwrap(source) is Rectangle3d r) { m_value = r; return true; }
            return false;
        }
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q).IsAssignableFrom(typeof(NurbsCurve))) return GooConvert.Set(ref target, m_value.ToNurbsCurve());
            if (typeof(Q) == typeof(GH_Curve)) return GooConvert.Set(ref target, new GH_Curve(m_value.ToNurbsCurve()));
            return base.CastTo(ref target);
        }
    }

    public class GH_Transform : GH_Goo<Transform>
    {
        public GH_Transform() { m_value = Rhino.Geometry.Transform.Identity; }
        public GH_Transform(Transform transform) : base(transform) { }
        public override bool IsValid => m_value.IsValid;
        public override string TypeName => "Transform";
        public override string TypeDescription => "A 4x4 transformation matrix";
        public override IGH_Goo Duplicate() => new GH_Transform(m_value);
        public override string ToString() => "Transform";
        public override bool CastFrom(object source)
        {
            if (GooConvert.Unwrap(source) is Transform x) { m_value = x; return true; }
            return false;
        }
    }
}

namespace Grasshopper.Kernel
{
    public static class GH_Convert
    {
        /// <summary>The Rhino geometry that goo or a value holds, or null when it holds none.</summary>
        public static GeometryBase ToGeometryBase(object data) => Types.GooConvert.Unwrap(data) switch
        {
            GeometryBase g => g,
            Point3d p => new Point(p),
            Line l => new LineCurve(l),
            Polyline pl => new PolylineCurve(pl),
            Rectangle3d r => r.ToNurbsCurve(),
            Box b => b.ToBrep(),
            _ => null,
        };
    }
}
