/*
 * Converts geometry, transforms, length units and text between the STUDIO core model and
 * RhinoCommon, mostly as extension methods in matching pairs. Simple value types are copied
 * component by component, and composite types are built from them: a box goes through its plane,
 * and the plane goes through its origin point and axis vectors. Curves are dispatched by runtime
 * type, and a polycurve calls back into that dispatch for each segment. The brep, planar-face and
 * text conversions read tolerance, dimension style or fonts from Rhino's active document, so they
 * need an open document. Face and polygon conversions first lift 2D data onto a reference plane.
 */
#region Assemblies
using System;
using System.Collections.Generic;
using System.Linq; 
using Rhino.DocObjects;
using STUDIO.Core.Drawings.Objects; 
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Maths;
#endregion

namespace STUDIO.RhinoCommon.Extensions
{
    /// <summary>
    /// Stateless; every method builds a new object from its input and shares nothing between calls.
    /// </summary>
    public static class GeometryConversions
    {
        #region Methods

        public static Vector3d ToStudioVector3d(this Rhino.Geometry.Vector3d v)
        {
            return new Vector3d(v.X, v.Y, v.Z);
        }

        public static Point3d ToStudioPoint3d(this Rhino.Geometry.Point3d p)
        {
            return new Point3d(p.X, p.Y, p.Z);
        }

        public static Rhino.Geometry.Vector3d ToRhinoVector3d(this Vector3d t)
        {
            return new Rhino.Geometry.Vector3d(t.X, t.Y, t.Z);
        }

        public static Rhino.Geometry.Point3d ToRhinoPoint3d(this Point3d t)
        {
            return new Rhino.Geometry.Point3d(t.X, t.Y, t.Z);
        }

        public static Curve ToStudioCurve(this Rhino.Geometry.Curve c)
        {
            // The linear test comes first, so a straight polyline or a degenerate curve with only
            // two meaningful points becomes a Line built from its endpoints alone.
            if(c.IsLinear())
            {
                return new Line(c.PointAtStart.ToStudioPoint3d(), c.PointAtEnd.ToStudioPoint3d());
            }

            // If IsPolyline is true but TryGetPolyline fails, the else-if below is skipped and
            // control reaches the throw.
            if (c.IsPolyline())
            {
                if (c.TryGetPolyline(out Rhino.Geometry.Polyline polyline))
                {
                    return new Polyline(polyline.ToList().Select(p => p.ToStudioPoint3d()));
                }
            }
            else if (c.TryGetCircle(out Rhino.Geometry.Circle circle))
            {
                return new Circle(circle.Plane.ToStudioPlane(), circle.Radius);
            }
            // Any curve that matched none of the branches above, such as a free-form NURBS curve,
            // ends here.
            throw new NotImplementedException();
        }

        public static Rhino.Geometry.Curve ToRhinoCurve(this ICurve curve)
        {
            // Pattern cases are tested top to bottom, so the first type that matches decides the
            // conversion.
            switch (curve)
            {
                case Line line:
                    return line.ToRhinoLineCurve();

                case Polyline polyline:
                    return polyline.ToRhinoPolyline().ToPolylineCurve();

                case Rectangle rectangle:
                    // A rectangle has no Rhino curve of its own here; it becomes a closed polyline
                    // first.
                    return rectangle.ToPolyline().ToRhinoPolyline().ToPolylineCurve();

                case Circle circle:
                    return new Rhino.Geometry.ArcCurve(new Rhino.Geometry.Circle(circle.Plane.ToRhinoPlane(), circle.Radius));

                case Arc arc:
                    return arc.ToRhinoArcCurve();

                case PolyCurve polycurve:
                    return polycurve.ToRhinoPolyCurve();

                default:
                    throw new NotImplementedException("Conversion for this type of curve is not implemented.");
            }
        }

        private static Rhino.Geometry.ArcCurve ToRhinoArcCurve(this Arc arc)
        {
            // Built up front but used only in the full-turn branch.
            var circle = new Rhino.Geometry.Circle(arc.Plane.ToRhinoPlane(), arc.Radius);

            // Rhino.Geometry.Arc fails to construct if endAngle - startAngle == 360°.
            // Workaround: Create the geometry as a full Circle and convert it to ArcCurve.
            if (Math.Abs(arc.EndAngle - arc.StartAngle) >= 6.283185307178586)
            {
                return new Rhino.Geometry.ArcCurve(circle);
            }

            // A three-point arc keeps direction and extent from the start point, the point at
            // parameter 0.5 and the end point, rather than from the plane and angles.
            return new Rhino.Geometry.ArcCurve(new Rhino.Geometry.Arc(arc.Start.ToRhinoPoint3d(), arc.PointAtParameter(0.5).ToRhinoPoint3d(), arc.End.ToRhinoPoint3d()));
        }

        public static Rhino.Geometry.PolyCurve ToRhinoPolyCurve(this PolyCurve polyCurve)
        {
            // An empty STUDIO polycurve, or one whose segments are all near zero length, yields an
            // empty Rhino PolyCurve.
            var rhinoPolyCurve = new Rhino.Geometry.PolyCurve();

            foreach (var subCurve in polyCurve.SubCurves)
            {
                // Segments of length 1e-12 or less are dropped before conversion, so they never
                // reach AppendSegment.
                if (subCurve.Length <= 1e-12) continue; 

                // Goes back through the type dispatch, so nested polycurves, arcs and rectangles
                // are all handled recursively.
                var rhinoSubCurve = ToRhinoCurve(subCurve);

                bool success = rhinoPolyCurve.AppendSegment(rhinoSubCurve);
                if (!success)
                {
                    // One rejected segment aborts the whole conversion; segments already appended
                    // are discarded with the partial curve.
                    throw new InvalidOperationException("Failed to append a subcurve to the Rhino PolyCurve.");
                }
            }

            return rhinoPolyCurve;
        }

        public static STUDIO.Core.Geometry.Line ToStudioLine(this Rhino.Geometry.Curve c)
        {
            // Only the endpoints are read, so any curve, curved or not, becomes the straight chord
            // between them.
            return new STUDIO.Core.Geometry.Line(c.PointAtStart.ToStudioPoint3d(), c.PointAtEnd.ToStudioPoint3d());
        }

        public static STUDIO.Core.Geometry.Line ToStudioLine(this Rhino.Geometry.Line c)
        {
            return new STUDIO.Core.Geometry.Line(c.From.ToStudioPoint3d(), c.To.ToStudioPoint3d());
        }

        public static Rhino.Geometry.Line ToRhinoLine(this Line l)
        {
            return new Rhino.Geometry.Line(l.Start.ToRhinoPoint3d(), l.End.ToRhinoPoint3d());
        }

        public static Rhino.Geometry.Curve ToRhinoLineCurve(this Line l)
        {
            return new Rhino.Geometry.LineCurve(l.Start.ToRhinoPoint3d(), l.End.ToRhinoPoint3d());
        }

        public static Rhino.Geometry.Plane ToRhinoPlane(this Plane p)
        {
            // Only origin, X axis and Y axis are passed; the plane's normal is not copied and is
            // left for each library to derive from the two axes.
            return new Rhino.Geometry.Plane(p.Origin.ToRhinoPoint3d(), p.X.ToRhinoVector3d(), p.Y.ToRhinoVector3d());
        }

        public static STUDIO.Core.Geometry.Plane ToStudioPlane(this Rhino.Geometry.Plane p)
        {
            return new STUDIO.Core.Geometry.Plane(p.Origin.ToStudioPoint3d(), p.XAxis.ToStudioVector3d(), p.YAxis.ToStudioVector3d());
        }

        public static STUDIO.Core.Geometry.Polyline ToStudioPolyline(this Rhino.Geometry.Polyline pl)
        {
            return new STUDIO.Core.Geometry.Polyline(pl.Select(p => p.ToStudioPoint3d()));
        }

        public static Rhino.Geometry.Polyline ToRhinoPolyline(this STUDIO.Core.Geometry.Polyline pl)
        {
            return new Rhino.Geometry.Polyline(pl.Points.Select(p => p.ToRhinoPoint3d()));
        }

        /// <summary>
        /// Reads control points by index from the curve, for the case where a PolylineCurve object
        /// is given rather than a Polyline.
        /// </summary>
        public static STUDIO.Core.Geometry.Polyline ToStudioPolyline(this Rhino.Geometry.PolylineCurve pl)
        {
            var pointCount = pl.PointCount;
            List<Point3d> points = new List<Point3d>();
            for (int i = 0; i < pointCount; i++)
            {
                points.Add(pl.Point(i).ToStudioPoint3d());
            }
            return new STUDIO.Core.Geometry.Polyline(points);
        }

        public static STUDIO.Core.Geometry.Box ToStudioBox(this Rhino.Geometry.Box box)
        {
            // Argument order differs between the libraries: the STUDIO box takes the three
            // intervals first and the plane last, while Rhino takes the plane first.
            return new STUDIO.Core.Geometry.Box(box.X.ToStudioDomain(), box.Y.ToStudioDomain(), box.Z.ToStudioDomain(), box.Plane.ToStudioPlane());
        }

        public static Rhino.Geometry.Box ToRhinoBox(this STUDIO.Core.Geometry.Box box)
        {
            return new Rhino.Geometry.Box(box.BasePlane.ToRhinoPlane(), box.X.ToRhinoInterval(), box.Y.ToRhinoInterval(), box.Z.ToRhinoInterval());
        }

        public static STUDIO.Core.Geometry.Domain ToStudioDomain(this Rhino.Geometry.Interval interval)
        {
            // Uses Min and Max rather than T0 and T1, so a decreasing interval is stored
            // ascending. Example: Interval(5, 2) becomes Domain(2, 5).
            return new STUDIO.Core.Geometry.Domain(interval.Min, interval.Max);
        }

        public static Rhino.Geometry.Interval ToRhinoInterval(this STUDIO.Core.Geometry.Domain domain)
        {
            return new Rhino.Geometry.Interval(domain.Start, domain.End);
        }

        public static STUDIO.Core.Geometry.Point2d ToStudioPoint2d(this Rhino.Geometry.Point2d point)
        {
            return new STUDIO.Core.Geometry.Point2d(point.X, point.Y);
        }

        public static Rhino.Geometry.Point2d ToRhinoPoint2d(this STUDIO.Core.Geometry.Point2d point)
        {
            return new Rhino.Geometry.Point2d(point.X, point.Y);
        }

        public static STUDIO.Core.Geometry.Vector2d ToStudioVector2d(this Rhino.Geometry.Vector2d vector)
        {
            return new STUDIO.Core.Geometry.Vector2d(vector.X, vector.Y);
        }

        public static Rhino.Geometry.Vector2d ToRhinoVector2d(this STUDIO.Core.Geometry.Vector2d vector)
        {
            return new Rhino.Geometry.Vector2d(vector.X, vector.Y);
        }
        
        public static Rhino.Geometry.Brep ToRhinoBrep(this Polygon polygon, Rhino.Geometry.Plane referencePlane)
        {
            // The polygon is lifted onto the plane, made into a closed curve, and filled with the
            // document's absolute tolerance; only the first brep of the result is returned.
            return Rhino.Geometry.Brep.CreatePlanarBreps(polygon.To3d(referencePlane.ToStudioPlane()).ToRhinoCurve(), Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)[0];
        }

        public static Rhino.Geometry.Mesh ToRhinoMesh(this Polygon polygon, Rhino.Geometry.Plane referencePlane)
        {
            // Needs the lifted polyline to be closed for Rhino to build a mesh from it.
            return Rhino.Geometry.Mesh.CreateFromClosedPolyline(polygon.To3d(referencePlane.ToStudioPlane()).ToRhinoPolyline());
        }

        public static Rhino.Geometry.Polyline ToRhinoPolyline(this IEnumerable<HalfEdge2d> ring, Rhino.Geometry.Plane referencePlane)
        {
            // An empty ring gives null, which callers such as ToBrep test for.
            if (!ring.Any()) return null;

            // Convert and close the loop.
            var studioPlane = referencePlane.ToStudioPlane();
            // Each half-edge contributes its origin vertex, so the points follow the ring's order.
            var points = ring.Select(he => he.Origin.Location.To3d(studioPlane).ToRhinoPoint3d()).ToList();
            // Repeats the first point to close the loop. Example: a ring of 4 half-edges yields a
            // 5-point closed polyline.
            points.Add(points.First());
            return new Rhino.Geometry.Polyline(points);
        }

        public static Rhino.Geometry.Brep ToBrep(this Face2d face, Rhino.Geometry.Plane referencePlane)
        {
            // Without an outer boundary there is nothing to fill, so null is returned rather than
            // an empty brep.
            if (face.OuterRing == null) return null;

            // 1. Create Outer Breps
            var outerPolyline = face.OuterRing.GetCycleWithoutTails().ToRhinoPolyline(referencePlane)?.ToPolylineCurve();
            if (outerPolyline == null) return null;
            // The outer curve's direction is reversed before the planar brep is built.
            outerPolyline.Reverse();
            var breps = Rhino.Geometry.Brep.CreatePlanarBreps(new List<Rhino.Geometry.Curve>() { outerPolyline }, Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);

            // 2. Process Holes (Inner Rings)
            if (face.InnerRings != null)
            {
                // Holes that convert to null are filtered out. The query is deferred, so it is
                // evaluated again by each Any and Select call below.
                var innerPolylines = face.InnerRings.Select(c => c.GetCycleWithoutTails().ToRhinoPolyline(referencePlane)).Where(c => c != null);

                if (innerPolylines.Any())
                {
                    // All hole loops go into one call, which can give several hole breps at once.
                    Rhino.Geometry.Brep[] holeBreps = Rhino.Geometry.Brep.CreatePlanarBreps(innerPolylines.Select(p => p?.ToPolylineCurve()), Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
                    if (breps != null && holeBreps != null && holeBreps.Any())
                    {
                        // The holes are cut out of the outer fill using the document tolerance.
                        // The difference runs only when both fills exist and at least one hole
                        // brep was made.
                        breps = Rhino.Geometry.Brep.CreateBooleanDifference(breps, holeBreps, Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
                    }

                }
            }

            // Null if planar filling or the boolean difference produced nothing.
            if (breps == null || breps.Length == 0) return null;
            var result = breps[0];

            {
                // Sample the UV center of the first face
                var normal = result.Faces[0].NormalAt(0.5, 0.5);

                // Check if the normal is opposing the reference plane
                var dot = Rhino.Geometry.Vector3d.Multiply(normal, referencePlane.ZAxis);
                // A negative dot product means the face normal points against the reference
                // plane's Z axis, so the brep is flipped to align with it.
                if (dot < 0)
                {
                    // Changes the brep in place; result and breps[0] are the same object, so the
                    // brep returned below is the flipped one.
                    result.Flip();
                }
            }

            // Return the first brep (assuming we only want the single split result, or just taking the outer)
            return breps[0];
        }

        public static STUDIO.Core.Geometry.Transform ToStudioTransform(this Rhino.Geometry.Transform t)
        {
            // Rhino's matrix is passed column by column: the first four arguments are Rhino column
            // 0 (M00, M10, M20, M30), and so on.
            Matrix4 Matrix = new Matrix4(
                t.M00, t.M10, t.M20, t.M30,
                t.M01, t.M11, t.M21, t.M31,
                t.M02, t.M12, t.M22, t.M32,
                t.M03, t.M13, t.M23, t.M33
                );
            // Only Matrix is set; no other state of the STUDIO transform is filled in here.
            return new STUDIO.Core.Geometry.Transform { Matrix = Matrix };
        }

        public static Rhino.Geometry.Transform ToRhinoTransform(this STUDIO.Core.Geometry.Transform t)
        {
            Matrix4 Matrix = t.Matrix;
            // Each Rhino Mij is taken from Matrix.M(j+1)(i+1), a transpose with one-based indices.
            // Example: Rhino's translation terms M03, M13 and M23 come from Matrix.M41, M42 and
            // M43.
            return new Rhino.Geometry.Transform
            {
                M00 = Matrix.M11, M01 = Matrix.M21, M02 = Matrix.M31, M03 = Matrix.M41,
                M10 = Matrix.M12, M11 = Matrix.M22, M12 = Matrix.M32, M13 = Matrix.M42,
                M20 = Matrix.M13, M21 = Matrix.M23, M22 = Matrix.M33, M23 = Matrix.M43,
                M30 = Matrix.M14, M31 = Matrix.M24, M32 = Matrix.M34, M33 = Matrix.M44
            };
        }

        public static Rhino.UnitSystem ToRhinoUnits(this LengthUnits units) 
        {
            // A one-to-one mapping of 22 units, kept in the same order as ToStudioUnits so each
            // method undoes the other.
            switch (units)
            {
                case LengthUnits.Angstrom: return Rhino.UnitSystem.Angstroms;
                case LengthUnits.Nanometer: return Rhino.UnitSystem.Nanometers;
                case LengthUnits.Micrometer: return Rhino.UnitSystem.Microns;
                case LengthUnits.Millimeter: return Rhino.UnitSystem.Millimeters;
                case LengthUnits.Centimeter: return Rhino.UnitSystem.Centimeters;
                case LengthUnits.Decimeter: return Rhino.UnitSystem.Decimeters;
                case LengthUnits.Meter: return Rhino.UnitSystem.Meters;
                case LengthUnits.Dekameter: return Rhino.UnitSystem.Dekameters;
                case LengthUnits.Hectometer: return Rhino.UnitSystem.Hectometers;
                case LengthUnits.Kilometer: return Rhino.UnitSystem.Kilometers;
                case LengthUnits.Megameter: return Rhino.UnitSystem.Megameters;
                case LengthUnits.Gigameter: return Rhino.UnitSystem.Gigameters;
                case LengthUnits.Inch: return Rhino.UnitSystem.Inches;
                case LengthUnits.Microinch: return Rhino.UnitSystem.Microinches;
                case LengthUnits.Mil: return Rhino.UnitSystem.Mils;
                case LengthUnits.Feet: return Rhino.UnitSystem.Feet;
                case LengthUnits.Yard: return Rhino.UnitSystem.Yards;
                case LengthUnits.Mile: return Rhino.UnitSystem.Miles;
                case LengthUnits.NauticalMile: return Rhino.UnitSystem.NauticalMiles;
                case LengthUnits.Astronomical: return Rhino.UnitSystem.AstronomicalUnits;
                case LengthUnits.Lightyear: return Rhino.UnitSystem.LightYears;
                case LengthUnits.Parsec: return Rhino.UnitSystem.Parsecs;
                // A LengthUnits value with no case here throws.
                default: throw new NotImplementedException();
            }
        }

        public static LengthUnits ToStudioUnits(this Rhino.UnitSystem units)
        {
            // Rhino values with no STUDIO counterpart, such as UnitSystem.None or custom units,
            // fall through to the throw.
            switch (units)
            {
                case Rhino.UnitSystem.Angstroms: return LengthUnits.Angstrom;
                case Rhino.UnitSystem.Nanometers: return LengthUnits.Nanometer;
                case Rhino.UnitSystem.Microns: return LengthUnits.Micrometer;
                case Rhino.UnitSystem.Millimeters: return LengthUnits.Millimeter;
                case Rhino.UnitSystem.Centimeters: return LengthUnits.Centimeter;
                case Rhino.UnitSystem.Decimeters: return LengthUnits.Decimeter;
                case Rhino.UnitSystem.Meters: return LengthUnits.Meter;
                case Rhino.UnitSystem.Dekameters: return LengthUnits.Dekameter;
                case Rhino.UnitSystem.Hectometers: return LengthUnits.Hectometer;
                case Rhino.UnitSystem.Kilometers: return LengthUnits.Kilometer;
                case Rhino.UnitSystem.Megameters: return LengthUnits.Megameter;
                case Rhino.UnitSystem.Gigameters: return LengthUnits.Gigameter;
                case Rhino.UnitSystem.Inches: return LengthUnits.Inch;
                case Rhino.UnitSystem.Microinches: return LengthUnits.Microinch;
                case Rhino.UnitSystem.Mils: return LengthUnits.Mil;
                case Rhino.UnitSystem.Feet: return LengthUnits.Feet;
                case Rhino.UnitSystem.Yards: return LengthUnits.Yard;
                case Rhino.UnitSystem.Miles: return LengthUnits.Mile;
                case Rhino.UnitSystem.NauticalMiles: return LengthUnits.NauticalMile;
                case Rhino.UnitSystem.AstronomicalUnits: return LengthUnits.Astronomical;
                case Rhino.UnitSystem.LightYears: return LengthUnits.Lightyear;
                case Rhino.UnitSystem.Parsecs: return LengthUnits.Parsec;
                default: throw new NotImplementedException();
            }
        }

        // -----------------------------------------------------------------
        // Text
        // -----------------------------------------------------------------
        #region Text Conversions

        public static Rhino.Geometry.TextEntity ToRhinoTextEntity(
            this STUDIO.Core.Geometry.Text3d text,
            Rhino.DocObjects.DimensionStyle dimensionStyle = null)
        {
            // With no style given, the document's current dimension style supplies every property
            // the text style leaves unset.
            var style = dimensionStyle ?? Rhino.RhinoDoc.ActiveDoc.DimStyles.Current;

            // Created unwrapped, with zero rectangle width and zero rotation, so orientation comes
            // only from the plane.
            var te = Rhino.Geometry.TextEntity.Create(
                text.Content,
                text.Plane.ToRhinoPlane(),
                style,
                false, 0, 0
            );

            // Each style property overrides the dimension style only when it has a value; unset
            // properties keep the style's own settings.
            if (text.TextStyle.HJustification.HasValue)
                te.TextHorizontalAlignment = MapHorizontal(text.TextStyle.HJustification.Value);

            if (text.TextStyle.VJustification.HasValue)
                te.TextVerticalAlignment = MapVertical(text.TextStyle.VJustification.Value);

            if (text.TextStyle.Height.HasValue)
                te.TextHeight = text.TextStyle.Height.Value;

            if (text.TextStyle.Font is not null)
            {
                // Matches the first document font whose face name equals the requested name,
                // ignoring case.
                var rhinoFont = Rhino.RhinoDoc.ActiveDoc.Fonts
                    .FirstOrDefault(f => f.FaceName.Equals(
                        text.TextStyle.Font, StringComparison.OrdinalIgnoreCase));
                // A font name that no document font matches is ignored, and the dimension style's
                // font stays.
                if (rhinoFont is not null)
                    te.Font = rhinoFont;
            }

            return te;
        }

        /// <summary>Converts a Text2d by projecting it onto the given reference plane.</summary>
        public static Rhino.Geometry.TextEntity ToRhinoTextEntity(
            this STUDIO.Core.Geometry.Text2d text2d,
            Rhino.Geometry.Plane referencePlane,
            Rhino.DocObjects.DimensionStyle dimensionStyle = null)
        {
            // Lifts the 2D text onto the plane, then reuses the 3D conversion so both overloads
            // follow the same styling rules.
            return text2d.To3d(referencePlane.ToStudioPlane()).ToRhinoTextEntity(dimensionStyle);
        }

        /// <summary>
        /// Any justification value other than Left, Center or Right becomes Center.
        /// </summary>
        private static Rhino.DocObjects.TextHorizontalAlignment MapHorizontal(
            STUDIO.Core.Drawings.Objects.HorizontalJustification h) => h switch
            {
                STUDIO.Core.Drawings.Objects.HorizontalJustification.Left => Rhino.DocObjects.TextHorizontalAlignment.Left,
                STUDIO.Core.Drawings.Objects.HorizontalJustification.Center => Rhino.DocObjects.TextHorizontalAlignment.Center,
                STUDIO.Core.Drawings.Objects.HorizontalJustification.Right => Rhino.DocObjects.TextHorizontalAlignment.Right,
                _ => Rhino.DocObjects.TextHorizontalAlignment.Center,
            };

        /// <summary>
        /// Any justification value other than Top, Middle or Bottom becomes Middle.
        /// </summary>
        private static Rhino.DocObjects.TextVerticalAlignment MapVertical(
            STUDIO.Core.Drawings.Objects.VerticalJustification v) => v switch
            {
                STUDIO.Core.Drawings.Objects.VerticalJustification.Top => Rhino.DocObjects.TextVerticalAlignment.Top,
                STUDIO.Core.Drawings.Objects.VerticalJustification.Middle => Rhino.DocObjects.TextVerticalAlignment.Middle,
                STUDIO.Core.Drawings.Objects.VerticalJustification.Bottom => Rhino.DocObjects.TextVerticalAlignment.Bottom,
                _ => Rhino.DocObjects.TextVerticalAlignment.Middle,
            };

        #endregion
        #endregion

    }
}
