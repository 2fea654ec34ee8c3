/*
 * Extension methods on a stud member type turn a member's axis and the type's profile sizes
 * (height, width, lip width, material thickness, section) into Rhino geometry. The outputs are
 * outline curves, a name label, a flat 2D strip, surface breps, cut face breps, thickened solids
 * and a mesh. GetMemberSegements projects the axis segments into straight base lines, and
 * GetProfileFaceBoundaries turns a base line into rectangles for the web, both flanges and any
 * lips. GetDetailBrep cuts stud operation curves out of those rectangles and joins the faces;
 * GetVeryDetailBrep offsets them to material thickness and subtracts swage reliefs, and
 * GetDetailMesh meshes them. Tolerances and label dimension styles are read from Rhino's active
 * document, so those methods need one open.
 */
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Stud.MemberTypes;
using RenraNex.Stud.Operations;
using RenraNex.Stud.Operations.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Line = STUDIO.Core.Geometry.Line;
using Vector3d = STUDIO.Core.Geometry.Vector3d;
using Point3d = Rhino.Geometry.Point3d;
using Mesh = Rhino.Geometry.Mesh;
using Surface = Rhino.Geometry.Surface;

namespace RenraNexRhinoCommon.Extensions
{
    public static class StudMemberTypeExtensions
    {
        /// <summary>
        /// Gets the curves that outline the faces of the stud member.
        /// </summary>
        public static List<Rhino.Geometry.Curve> GetMemberOutline(this StudMemberType memberType, RenraNex.Members.Member member)
        {
            var outlineCurves = new List<Rhino.Geometry.Curve>();
            var memberSegements = new List<Line>();

            // The analytical axis decides the segment list: a line gives one segment and a
            // polyline gives one per span. Any other curve type throws NotImplementedException, so
            // those axes get no outline.
            if (member.Axis.Analytical is STUDIO.Core.Geometry.Line line)
            {
                memberSegements.Add(line);
            }
            else if (member.Axis.Analytical is STUDIO.Core.Geometry.Polyline polyline)
            {
                memberSegements.AddRange(polyline.Segments);
            }
            else
            {
                throw new NotImplementedException();
            }

            foreach (var segment in memberSegements)
            {
                // Every segment uses the axis normal at parameter 0, so all spans of a polyline
                // axis share one profile orientation. The boundaries come back keyed by profile
                // face: three faces, plus two lips when LipWidth is positive.
                var boundaries = GetProfileFaceBoundaries(memberType, segment, member.Axis.NormalAt(0));

                foreach(var boundary in boundaries.Values)
                {
                    // Null polylines and failed curve conversions are skipped rather than
                    // aborting, so the result can hold fewer curves than there are faces.
                    if(boundary == null) continue;

                    var crv = boundary.ToPolylineCurve();

                    if(crv == null) continue;

                    outlineCurves.Add(crv);
                }
            }

            return outlineCurves;
        }

        /// <summary>
        /// Builds a text entity with the member name on the plane from GetMemberLabelPlane, pushed
        /// along the axis start direction by 1.25 times the profile height; e.g. Height 90 moves
        /// the label 112.5 units.
        /// </summary>
        public static TextEntity GetMemberLabel(this StudMemberType memberType, RenraNex.Members.Member member)
        {
            var plane = memberType.GetMemberLabelPlane(member).ToRhinoPlane();


            var offsetVector = member.Axis.DirectionAtParameter(0) * memberType.Height * 1.25;

            var dimStyleName = "RenraNexDisplay::" + memberType.Name + "_3D";
            // One dimension style per member type is kept in the active document under a derived
            // name, so all labels of that type share its text height and alignment.
            var dimStyle = Rhino.RhinoDoc.ActiveDoc.DimStyles.FindName(dimStyleName);

            if (dimStyle == null)
            {
                dimStyle = new DimensionStyle();
                dimStyle.Name = dimStyleName;
                // Text height is three quarters of the profile height, e.g. 67.5 for Height 90,
                // with the text centred vertically and left-aligned at its insertion point.
                dimStyle.TextHeight = memberType.Height * 0.75;
                dimStyle.TextVerticalAlignment = TextVerticalAlignment.Middle;
                dimStyle.TextHorizontalAlignment = TextHorizontalAlignment.Left;
                Rhino.RhinoDoc.ActiveDoc.DimStyles.Add(dimStyle, false);
                // The style is looked up again after Add so the variable refers to the style as
                // stored in the document's table.
                dimStyle = Rhino.RhinoDoc.ActiveDoc.DimStyles.FindName(dimStyleName);
            }

            if (member.Assembly is Frame frame)
            {
                // Compares frame Z with the unit vector from axis direction crossed with normal. A
                // result below -0.5 means that vector points more than 120 degrees away from frame
                // Z; exactly opposite gives -1.
                var dot = frame.Plane.Z.Dot((member.Axis.DirectionAtParameter(0).Cross(member.Axis.NormalAt(0)).Normalized()));

                if (dot < -0.5)
                {
                    // Duplicating before switching to right alignment leaves the shared document
                    // style untouched. The field override marks the alignment as differing from
                    // the parent style for this label only.
                    dimStyle = dimStyle.Duplicate();
                    dimStyle.TextHorizontalAlignment = TextHorizontalAlignment.Right;
                    dimStyle.SetFieldOverride(DimensionStyle.Field.TextHorizontalAlignment);
                }
            }

            // The label plane, a local value, is moved by the offset so the text starts beyond the
            // member start.
            var transform = Rhino.Geometry.Transform.Translation(offsetVector.ToRhinoVector3d());
            plane.Transform(transform);

            return TextEntity.Create(member.Name, plane, dimStyle, false, 0, 0);
        }

        /// <summary>
        /// Extrudes the analytical axis along its start normal into a strip whose width depends on
        /// the section. SigmaStud adds the lip width, SigmaTrack subtracts two material
        /// thicknesses, and other sections use Height as is. For example, Height 90 with LipWidth
        /// 10 gives 100, while a track of Height 92 and thickness 1 gives 90.
        /// </summary>
        public static GeometryBase Get2DRepresentation(this StudMemberType memberType, RenraNex.Members.Member member)
        {
            var axis = member.Axis.Analytical.ToRhinoCurve();
            double height = memberType.Height;

            if (memberType.Section == StudSection.SigmaStud)
            {
                height += memberType.LipWidth;
            }
            else if (memberType.Section == StudSection.SigmaTrack)
            {
                height -= memberType.MaterialThickness * 2;
            }


            // The normal at parameter 0 is used for the whole axis, so a polyline axis extrudes in
            // a single direction.
            var normal = member.Axis.NormalAt(0) * height;

            return Surface.CreateExtrusion(axis, normal.ToRhinoVector3d());
        }

        /// <summary>
        /// Gives the same strip as Get2DRepresentation, but as a closed four-sided polyline built
        /// only from the axis end points, so a bent axis is reduced to the chord between its ends.
        /// </summary>
        public static Rhino.Geometry.Curve Get2DRepresentationCurve(this StudMemberType memberType, RenraNex.Members.Member member)
        {
            var curve = member.Axis.Analytical.ToRhinoCurve();
            double height = memberType.Height;

            if (memberType.Section == StudSection.SigmaStud)
            {
                height += memberType.LipWidth;
            }
            else if (memberType.Section == StudSection.SigmaTrack)
            {
                height -= memberType.MaterialThickness * 2;
            }

            var normal = member.Axis.NormalAt(0) * height;
            var transform = Rhino.Geometry.Transform.Translation(normal.ToRhinoVector3d());

            var l1 = curve.PointAtStart;
            var l2 = curve.PointAtEnd;
            var u2 = curve.PointAtEnd;
            var u1 = curve.PointAtStart;
            // Point3d is a value type, so transforming u1 and u2 moves only these copies while l1
            // and l2 stay on the axis.
            u2.Transform(transform);
            u1.Transform(transform);

            // The order lower start, lower end, upper end, upper start, lower start traces the
            // rectangle without crossing itself and closes it.
            return new PolylineCurve(new List<Point3d>() { l1, l2, u2, u1, l1 });
        }
        /// <summary>
        /// Turns each axis segment into a straight line. Each end point is projected onto the plane
        /// GetPlane gives for XJustification.Center, then onto the one for YJustification.Bottom,
        /// both at the segment's start parameter, so the line lies in the second plane. These lines
        /// are the base edges for GetDetailBrep, GetVeryDetailBrep and GetBrep.
        /// </summary>
        private static List<Line> GetMemberSegements(RenraNex.Members.Member member)
        {
            var result = new List<Line>();

            foreach (var axisSegment in member.Axis.Segments)
            {
                var plane1 = member.GetPlane(XJustification.Center, axisSegment.Domain.Start);
                var plane2 = member.GetPlane(YJustification.Bottom, axisSegment.Domain.Start);

                var proj1 = plane2.Project(plane1.Project(axisSegment.Axis.Start));
                var proj2 = plane2.Project(plane1.Project(axisSegment.Axis.End));

                result.Add(new Line(proj1, proj2));

            }

            return result;
        }
        /// <summary>
        /// Turns the zero-thickness face breps from GetDetailBrep into solids and cuts swage
        /// reliefs into their flanges, adding exactly one entry to the result per input brep.
        /// </summary>
        public static List<Rhino.Geometry.Brep> GetVeryDetailBrep(this StudMemberType memberType, RenraNex.Members.Member member)
        {
            // The breps are read by index in step with the segments below when GetDetailBrep
            // returns one joined brep per segment; otherwise each brep is matched against the
            // span of the whole member.
            var outlineBreps = GetDetailBrep(memberType, member);
            // GetDetailBrep catches its own errors and returns null, so that case becomes an
            // exception here.
            if (outlineBreps == null)
                throw new Exception("Failed to create stud detail brep");
            var memberSegements = GetMemberSegements(member);
            var perSegment = outlineBreps.Count == memberSegements.Count;

            // The tolerance never exceeds a tenth of the sheet thickness; e.g. document tolerance
            // 0.01 with thickness 1.2 gives 0.01, while thickness 0.05 gives 0.005.
            double tolerance = Math.Min(Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance, memberType.MaterialThickness / 10);
            var localHelper = new RenraNex.Members.StudMemberTypeHelpers.OperationCurves3d(member);


            var results = new List<Rhino.Geometry.Brep>();

            for (int i = 0; i < outlineBreps.Count; i++)
            {
                var segment = perSegment ? memberSegements[i] : new Line(memberSegements.First().Start, memberSegements.Last().End);
                var brp = outlineBreps[i];

                var h = -memberType.MaterialThickness;

                // Offsetting by minus the material thickness with the solid flag set makes a
                // closed sheet body. The sign picks the side relative to each face normal, which
                // GetDetailBrep orients.
                var res = Rhino.Geometry.Brep.CreateOffsetBrep(brp, h, true, false, tolerance, out var _, out var _);

                var offBrp = res.FirstOrDefault();

                if (offBrp == null)
                {
                    throw new Exception("Failed to offset stud brep");
                }
                else if (offBrp.SolidOrientation == BrepSolidOrientation.Inward)
                {
                    // An inward-facing solid is flipped so the boolean difference below works on
                    // an outward-oriented body.
                    offBrp.Flip();
                }

                // The segment ends are mapped back to axis parameters to form the span whose
                // operations apply.
                var start = member.Axis.ParameterAtPoint(segment.Start);
                var end = member.Axis.ParameterAtPoint(segment.End);

                var segmentDomain = new STUDIO.Core.Geometry.Domain(start, end);

                // Keeps only stud operations whose type is a swage and whose Location passes the
                // span inclusion test. Location is compared with the span parameters as it stands,
                // without division by the member length.
                var ops = member.Operations.Where(o => segmentDomain.TestNumberInclusion(o.Location, double.NaN) > 0).OfType<StudOperation>().Where(o => o.Type is SwageOperation);
                var localDomains = new List<STUDIO.Core.Geometry.Domain>();

                foreach (var op in ops)
                {
                    if (!(op.Type is SwageOperation swageType))
                    {
                        continue;
                    }

                    var midpoint = op.Location;
                    // This is half the swage length as a fraction of the member length. A 40-long
                    // swage on a 2000-long member gives 0.01, so a swage at 0.5 covers 0.49 to
                    // 0.51.
                    double percent = swageType.Length / (2 * member.Length);

                    var domain = new STUDIO.Core.Geometry.Domain(midpoint - percent, midpoint + percent);

                    localDomains.Add(domain);
                }

                // A span without swages keeps the plain offset solid.
                if (localDomains.Count == 0)
                {
                    results.Add(offBrp);
                    continue;
                }

                // Overlapping swage ranges are merged, so neighbouring swages produce one relief
                // rather than overlapping boxes.
                localDomains = STUDIO.Core.Geometry.Domain.CreateUnion(localDomains);

                var localDomainsCorrected = new List<STUDIO.Core.Geometry.Domain>();

                var localSegmentDomain = new STUDIO.Core.Geometry.Domain(0, 1);

                foreach (var localDomain in localDomains)
                {
                    localDomainsCorrected.Add(localDomain);
                }

                var boxes = new List<Rhino.Geometry.Brep>();
                foreach (var localDomain in localDomainsCorrected)
                {
                    // Each relief box starts at the range start, oriented by the axis direction
                    // and normal there; the plane's X is the width direction and its Y the normal.
                    var t = localDomain.Start;
                    var point = member.Axis.PointAtParameter(t).ToRhinoPoint3d();
                    var directionVector = member.Axis.DirectionAtParameter(t).ToRhinoVector3d();
                    var localNormal = member.Axis.NormalAt(t).ToRhinoVector3d();
                    var widthVector = Rhino.Geometry.Vector3d.CrossProduct(directionVector, localNormal);
                    widthVector.Unitize();

                    var plane = new Rhino.Geometry.Plane(point, widthVector, localNormal);

                    // The box is half the material thickness across the width and twice the height
                    // along the normal, centred on the axis point, so it spans the flange's full
                    // height.
                    var intX = new Rhino.Geometry.Interval(-memberType.MaterialThickness / 4.0, memberType.MaterialThickness / 4.0);
                    var intY = new Rhino.Geometry.Interval(-memberType.Height, memberType.Height);
                    // With X along the width and Y along the normal, the plane's Z points against
                    // the axis direction. This negative-to-zero interval therefore extends the box
                    // forward along the member by range size times length, e.g. 0.02 × 2000 = 40.
                    var intZ = new Rhino.Geometry.Interval(-localDomain.Size * member.Length, 0);

                    var box = new Rhino.Geometry.Box(plane, intX, intY, intZ);

                    // Each flange gets its own copy, shifted sideways by half the width minus a
                    // quarter thickness; the centred box itself is not used. With Width 50 and
                    // thickness 1 the shift is 24.75, so a copy spans 24.5 to 25 from the centre
                    // line, ending at the flange plane at Width/2.
                    var dist = (memberType.Width / 2) - memberType.MaterialThickness / 4.0;

                    var transformVectors = new List<Rhino.Geometry.Vector3d>();

                    transformVectors.Add(widthVector * dist);
                    transformVectors.Add(widthVector * -dist);

                    foreach (var vector in transformVectors)
                    {
                        var transform = Rhino.Geometry.Transform.Translation(vector);
                        var boxFlange = new Rhino.Geometry.Box(box);
                        boxFlange.Transform(transform);
                        var boxBrep = boxFlange.ToBrep();

                        boxes.Add(boxBrep);
                    }
                }

                // All relief boxes are subtracted at once. If the difference yields no brep, null
                // is added in this segment's place.
                var testBrep = Rhino.Geometry.Brep.CreateBooleanDifference(new[] { offBrp }, boxes, tolerance).FirstOrDefault();

                results.Add(testBrep);
            }

            return results;
        }

        /// <summary>
        /// Builds zero-thickness face breps for every segment. Each face boundary from
        /// GetProfileFaceBoundaries has the closed operation curves on that face cut out, then all
        /// faces are joined. Any exception is written to the console and returned as null.
        /// </summary>
        public static List<Rhino.Geometry.Brep> GetDetailBrep(this StudMemberType memberType, RenraNex.Members.Member member)
        {
            try
            {
                var results = new List<Rhino.Geometry.Brep>();
                var tolerance = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;



                var memberSegements = GetMemberSegements(member);

                var localHelper = new RenraNex.Members.StudMemberTypeHelpers.OperationCurves3d(member);

                foreach (var segment in memberSegements)
                {
                    var start = member.Axis.ParameterAtPoint(segment.Start);
                    var end = member.Axis.ParameterAtPoint(segment.End);

                    var domain = new STUDIO.Core.Geometry.Domain(start, end);

                    // Locations are divided by the member length before the span test, so a
                    // Location of 500 on a 2000-long member is tested as 0.25. The as-cast plus
                    // null filter drops operations that are not stud operations.
                    var localOps = member.Operations.Where(o => domain.TestNumberInclusion(o.Location / member.Length, double.NaN) > 0).Select(o => o as StudOperation).Where(o => o != null);

                    // The helper groups the 3D cut curves of these operations by profile face; the
                    // result is indexed by face below.
                    var dictionary = localHelper.Get3dOperationCurvesByFace(localOps);

                    // Unlike GetMemberOutline and GetBrep, the normal is read at this segment's
                    // start parameter, so each span of a bent axis gets its own profile
                    // orientation.
                    var boundaries = GetProfileFaceBoundaries(memberType, segment, member.Axis.NormalAt(start));


                    // Looping over every profile face and skipping those without a boundary leaves
                    // out the lip faces when LipWidth is zero.
                    foreach (var op in (StudProfileFace[])Enum.GetValues(typeof(StudProfileFace)))
                    {
                        if (!boundaries.TryGetValue(op, out var boundary))
                        {
                            continue;
                        }

                        var boundaryCrv = boundary.ToPolylineCurve();
                        // Only the fitted plane is used; its Z axis is the reference for orienting
                        // the cut faces below.
                        var boundaryPlane = boundaryCrv.TryGetPlane(out var plane);

                        // Only closed operation curves can be subtracted from a region, so open
                        // ones are dropped.
                        var curves = dictionary[op].Select(c => c.ToRhinoCurve()).Where(c => c.IsClosed).ToList();

                        if (curves.Any())
                        {
                            // Subtracting the operation outlines can split the face into several
                            // regions, each becoming its own planar brep.
                            var boundaryRegions = Rhino.Geometry.Curve.CreateBooleanDifference(boundaryCrv, curves, tolerance);
                            var brep = Rhino.Geometry.Brep.CreatePlanarBreps(boundaryRegions, tolerance);



                            if (brep != null && brep.Any())
                            {
                                foreach (var brp in brep)
                                {
                                    var normal = brp.Surfaces.First().NormalAt(0.5, 0.5);

                                    // A face whose mid-surface normal points against the boundary
                                    // plane's Z is flipped to match it; a face flagged as reversed
                                    // is then flipped once more.
                                    if (Rhino.Geometry.Vector3d.Multiply(plane.ZAxis, normal) < 0)
                                        brp.Flip();

                                    if (brp.Faces[0].OrientationIsReversed)
                                        brp.Flip();

                                    results.Add(brp);
                                }
                            }
                        }
                        else
                        {
                            // A face without closed operation curves becomes a single planar brep
                            // straight from its boundary.
                            var curveList = new Rhino.Collections.CurveList();
                            curveList.Add(boundaryCrv);

                            var brep = Rhino.Geometry.Brep.CreatePlanarBreps(curveList, tolerance);
                            results.AddRange(brep);
                        }
                    }
                }

                // Joining merges faces that share edges within tolerance across all segments, so
                // the number of returned breps depends on how the segment faces meet.
                var joinBreps = Rhino.Geometry.Brep.JoinBreps(results, tolerance);
                var finalResults = new List<Rhino.Geometry.Brep>(joinBreps.Length);

                finalResults.AddRange(joinBreps);

                return finalResults;
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Meshes every non-null brep from GetDetailBrep with default meshing parameters and
        /// appends them into one mesh. If GetDetailBrep returns null, the loop throws, the catch
        /// writes the message, and null is returned.
        /// </summary>
        public static Mesh GetDetailMesh(this StudMemberType memberType, RenraNex.Members.Member member)
        {
            try
            {
                var breps = memberType.GetDetailBrep(member);

                var mesh = new Mesh();

                foreach (var brep in breps)
                {
                    if (brep != null)
                    {
                        var meshAdd = Rhino.Geometry.Mesh.CreateFromBrep(brep, new MeshingParameters());
                        mesh.Append(meshAdd);
                    }
                }

                return mesh;
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                return null;
            }
        }


        /// <summary>
        /// Builds the flat face rectangles of the profile along one segment, keyed by face. The
        /// segment is the web's centre line, and the normal runs from the web towards the flange
        /// tips. Flange2 lies on the side of direction × normal, Flange1 on the opposite side, and
        /// the web joins their lower edges.
        /// </summary>
        public static Dictionary<StudProfileFace, Rhino.Geometry.Polyline> GetProfileFaceBoundaries(StudMemberType memberType, Line segment, Vector3d normal)
        {
            // The normal is rescaled to exactly Height, so its input length does not matter; with
            // Height 90 any input gives a 90-long vector.
            normal = normal.Normalized() * memberType.Height;

            // This is the half-width vector: with Width 50, each flange lies 25 units to one side
            // of the segment. The segment direction and normal must not be parallel, or the cross
            // product is zero.
            var widthVector = segment.Direction.Cross(normal).Normalized() * (memberType.Width / 2.0);
            var widthVectorRev = widthVector.Reverse();

            // faces
            var flat_Upper_West = (segment.Start + normal + widthVector).ToRhinoPoint3d();
            var flat_Upper_East = (segment.End + normal + widthVector).ToRhinoPoint3d();

            var flat_Lower_West = (segment.Start + widthVector).ToRhinoPoint3d();
            var flat_Lower_East = (segment.End + widthVector).ToRhinoPoint3d();

            var flat_Upper_West2 = (segment.Start + normal + widthVectorRev).ToRhinoPoint3d();
            var flat_Upper_East2 = (segment.End + normal + widthVectorRev).ToRhinoPoint3d();

            var flat_Lower_West2 = (segment.Start + widthVectorRev).ToRhinoPoint3d();
            var flat_Lower_East2 = (segment.End + widthVectorRev).ToRhinoPoint3d();


            // For SigmaStud, the width offsets are lengthened along the normal by LipWidth, so
            // each lip continues its flange outward; Height 90 with LipWidth 10 puts the lip edge
            // 100 above the web. For other sections, the offsets shrink to half width minus
            // LipWidth, so each lip folds inward at the flange top; Width 50 with LipWidth 10
            // leaves the lip edge 15 from the centre line.
            if (memberType.Section == StudSection.SigmaStud)
            {
                widthVectorRev = widthVectorRev + normal.Normalized() * memberType.LipWidth;
                widthVector = widthVector + normal.Normalized() * memberType.LipWidth;
            }
            else
            {
                widthVector = widthVector.Normalized() * (memberType.Width / 2.0 - memberType.LipWidth);
                widthVectorRev = widthVectorRev.Normalized() * (memberType.Width / 2.0 - memberType.LipWidth);
            }


            // Lips
            var lip_oRev = (segment.Start + widthVectorRev + normal).ToRhinoPoint3d();
            var lip_oFwd = (segment.End + widthVectorRev + normal).ToRhinoPoint3d();

            var lip_o = (segment.Start + widthVector + normal).ToRhinoPoint3d();
            var lip_o1 = (segment.End + widthVector + normal).ToRhinoPoint3d();


            var regions = new Dictionary<StudProfileFace, Rhino.Geometry.Polyline>()
            {
                [StudProfileFace.Flange2] = new Rhino.Geometry.Polyline(new List<Point3d>() { flat_Upper_West, flat_Lower_West, flat_Lower_East, flat_Upper_East, flat_Upper_West }),
                [StudProfileFace.Flange1] = new Rhino.Geometry.Polyline(new List<Point3d> { flat_Lower_West2, flat_Upper_West2, flat_Upper_East2, flat_Lower_East2, flat_Lower_West2 }),

                [StudProfileFace.Web] = new Rhino.Geometry.Polyline(new List<Point3d>() { flat_Lower_West, flat_Lower_West2, flat_Lower_East2, flat_Lower_East, flat_Lower_West }),
            };

            // Lip faces are added only for a positive LipWidth; at zero their corners would
            // coincide with the flange tops, so the dictionary then holds just the three main
            // faces.
            if (memberType.LipWidth > 0)
            {
                regions.Add(StudProfileFace.FlangeLip2, new Rhino.Geometry.Polyline(new List<Point3d>() { flat_Upper_West, flat_Upper_East, lip_o1, lip_o, flat_Upper_West }));
                regions.Add(StudProfileFace.FlangeLip1, new Rhino.Geometry.Polyline(new List<Point3d>() { flat_Upper_West2, lip_oRev, lip_oFwd, flat_Upper_East2, flat_Upper_West2 }));
            }


            return regions;
        }

        /// <summary>
        /// Builds an untrimmed zero-thickness surface model per segment, with the same corner
        /// layout as GetProfileFaceBoundaries. It uses three surfaces for the web and flanges, plus
        /// two lip surfaces when LipWidth is positive, joined into one brep. No operations are
        /// applied.
        /// </summary>
        public static List<Rhino.Geometry.Brep> GetBrep(this StudMemberType memberType, RenraNex.Members.Member member)
        {
            var results = new List<Rhino.Geometry.Brep>();

            var memberSegements = GetMemberSegements(member);

            foreach (var segment in memberSegements)
            {
                var res = new List<Rhino.Geometry.Brep>();

                var v1 = segment.Start;
                var v2 = segment.End;

                var w = memberType.Width;
                var h = memberType.Height;
                var lip = memberType.LipWidth;

                var am = v2 - v1;

                // Every segment takes the normal at parameter 0, as in GetMemberOutline.
                var normal = member.Axis.NormalAt(0);

                var cross = new STUDIO.Core.Geometry.Vector3d(am.X, am.Y, am.Z).Cross(normal);

                cross = cross.Normalized();
                cross *= w / 2;


                normal = normal.Normalized();
                normal *= h;

                // The width offset towards the opposite flange, the reverse of the cross vector.
                var crossRev = new STUDIO.Core.Geometry.Vector3d(cross.X * -1, cross.Y * -1, cross.Z * -1);

                var v3 = (v1 + normal + cross).ToRhinoPoint3d();
                var v4 = (v2 + normal + cross).ToRhinoPoint3d();

                var v5 = (v1 + cross).ToRhinoPoint3d();
                var v6 = (v2 + cross).ToRhinoPoint3d();

                var v7 = (v1 + normal + crossRev).ToRhinoPoint3d();
                var v8 = (v2 + normal + crossRev).ToRhinoPoint3d();

                var v9 = (v1 + crossRev).ToRhinoPoint3d();
                var v10 = (v2 + crossRev).ToRhinoPoint3d();

                // The same lip rule as in GetProfileFaceBoundaries applies: SigmaStud lips extend
                // the flanges along the normal, and other sections fold inward to half width minus
                // the lip width.
                if (memberType.Section == StudSection.SigmaStud)
                {
                    crossRev = crossRev + (normal.Normalized()) * memberType.LipWidth;
                    cross = cross + (normal.Normalized()) * memberType.LipWidth;
                }
                else
                {
                    cross = (cross.Normalized() * (w / 2 - lip));
                    crossRev = (crossRev.Normalized() * (w / 2 - lip));
                }

                var v11 = (v1 + crossRev + normal).ToRhinoPoint3d();
                var v12 = (v2 + crossRev + normal).ToRhinoPoint3d();

                var v13 = (v1 + cross + normal).ToRhinoPoint3d();
                var v14 = (v2 + cross + normal).ToRhinoPoint3d();

                // Corners are given in loop order around each face so CreateFromCorners forms a
                // flat rectangle rather than a twisted patch; srf1 and srf2 are the flanges and
                // srf3 the web.
                var srf1 = Rhino.Geometry.NurbsSurface.CreateFromCorners(v3, v4, v6, v5);
                var srf2 = Rhino.Geometry.NurbsSurface.CreateFromCorners(v9, v10, v8, v7);
                var srf3 = Rhino.Geometry.NurbsSurface.CreateFromCorners(v5, v6, v10, v9);
                var brep = new List<Rhino.Geometry.NurbsSurface>() { srf1, srf2, srf3 };

                if (memberType.LipWidth > 0)
                {
                    var srf4 = Rhino.Geometry.NurbsSurface.CreateFromCorners(v3, v4, v14, v13);
                    var srf5 = Rhino.Geometry.NurbsSurface.CreateFromCorners(v7, v8, v12, v11);

                    brep.Add(srf4);
                    brep.Add(srf5);
                }

                res.AddRange(brep.Select(s => Rhino.Geometry.Brep.CreateFromSurface(s)));

                // The surfaces are joined at a fixed 0.00001 tolerance, independent of the
                // document setting. Only the first joined brep is kept, so any surface left
                // unjoined is dropped from this segment's result.
                var result = Rhino.Geometry.Brep.JoinBreps(res, 0.00001)[0];
                results.Add(result);
            }

            return results;
        }
    }
}
