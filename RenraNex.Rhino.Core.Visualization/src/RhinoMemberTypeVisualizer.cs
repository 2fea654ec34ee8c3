/*
 * Builds Rhino curves, breps, meshes, outlines and text labels for members. For each axis segment
 * the member-type profile polyline is placed on a justification-offset plane at the segment start,
 * then projected along the segment direction onto a start and an end plane. Each pair of
 * consecutive projected vertices becomes one face, either a lofted brep strip or a mesh quad.
 * Medium and high detail cut closed curves from the effect provider out of those faces, grouped by
 * profile face index, and high detail also offsets them by material thickness. The static
 * dispatcher picks a visualizer by the exact runtime type of the member type, and tolerances come
 * from RhinoDoc.ActiveDoc, so an active document is required.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.RhinoCommon;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.RhinoCommon.RhinoGeometryExtensions;
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Systems.HSS.MemberTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using ICurve = STUDIO.Core.Geometry.ICurve;

namespace RenraNex.Rhino.Core.Visualization;
public class RhinoMemberTypeVisualizer : IRhinoMemberTypeVisualizer
{
    /// <summary>
    /// Supplies the cut curves for medium and high detail, keyed by profile face index; the
    /// parameterless constructor uses a MachinePunchBrepOperationEffectProvider.
    /// </summary>
    readonly IMemberBrepOperationEffectProvider _operationEffectProvider;
    public RhinoMemberTypeVisualizer() : this(new MachinePunchBrepOperationEffectProvider()) { }
    protected RhinoMemberTypeVisualizer(IMemberBrepOperationEffectProvider operationEffectProvider)
    {
        _operationEffectProvider = operationEffectProvider;
    }

    public virtual List<Curve> GetCurves(Member member)
    {
        // Only the curve items of the operation geometry are kept; any other geometry kinds are
        // dropped.
        OperationGeometry3d geometry = new(member, null);

        IEnumerable<OperationCurve3d> curves = geometry.Geometry
                                                    .OfType<OperationCurve3d>();
        IEnumerable<ICurve> trimmedCurves = curves.Select(g => g.Curve).ToList();
        return trimmedCurves.Select(c => c.ToRhinoCurve()).ToList();
    }
    public List<Brep> GetBreps(Member member, MemberMeshDetailLevel detailLevel)
    {
        // One tolerance is read here and reused for every join, offset and boolean of every
        // segment.
        double tol = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
        return member.Axis.Segments
                     .SelectMany(segment => GetSegmentBrep(member, segment, detailLevel, tol))
                     .ToList();
    }

    public virtual Mesh GetMesh(Member member, MemberMeshDetailLevel detailLevel)
    {
        // Segment meshes are appended in axis segment order into one combined mesh.
        Mesh allMeshes = new Mesh();
        foreach (MemberSegment segment in member.Axis.Segments)
        {
            Mesh brepMesh = GetSegmentMesh(member, segment);
            allMeshes.Append(brepMesh);
        }
        return allMeshes;
    }

    public virtual TextEntity GetLabel(Member member)
    {
        if (member.MemberType == null)
        {
            throw new InvalidOperationException($"{nameof(member.MemberType)} was null");
        }
        IMemberType profile = member.MemberType;

        // Both the label plane alignment and the offset use the axis direction at parameter 0, so
        // the label sits near the start of the axis.
        Plane labelPlane = profile.GetMemberLabelPlane(member).ToRhinoPlane().GetAlignedPlane(member.Axis.DirectionAtParameter(0).ToRhinoVector3d());
        // The label is pushed along the axis by 1.75 times the profile height, e.g. a height of 4
        // gives an offset of 7, with text height 3.
        var offsetVector = member.Axis.DirectionAtParameter(0) * profile.Height * 1.75;

        string dimStyleName = "RenraNexDisplay::" + profile.Name + "_3D";
        // One dimension style per profile name is created on first use and then reused by later
        // labels.
        DimensionStyle dimstyle = RhinoDoc.ActiveDoc.DimStyles.FindName(dimStyleName);
        if (dimstyle == null)
        {
            dimstyle = new()
            {
                Name = dimStyleName,
                TextHeight = profile.Height * 0.75,
                TextVerticalAlignment = TextVerticalAlignment.Middle,
                TextHorizontalAlignment = TextHorizontalAlignment.Left,
            };
            RhinoDoc.ActiveDoc.DimStyles.Add(dimstyle, false);
            // Looked up again after Add so the style used is the instance held by the document
            // table.
            dimstyle = RhinoDoc.ActiveDoc.DimStyles.FindName(dimStyleName);
        }

        // For a frame member, the side vector (direction × normal, normalized) is compared with
        // the frame plane Z; a dot product below -0.5 (more than 120° apart) right-aligns the
        // text.
        if (member.Assembly is Frame && ((PlanarAssembly<Frame>)member.Assembly!).Plane.Z.Dot(member.Axis.DirectionAtParameter(0).Cross(member.Axis.NormalAt(0)).Normalized()) < -.5)
        {
            // The shared document style is duplicated so the right alignment applies to this label
            // only, and the field override records the changed alignment on the copy.
            dimstyle = dimstyle.Duplicate();
            dimstyle.TextHorizontalAlignment = TextHorizontalAlignment.Right;
            dimstyle.SetFieldOverride(DimensionStyle.Field.TextHorizontalAlignment);
        }

        Transform placementTransform = Transform.Translation(offsetVector.ToRhinoVector3d());
        labelPlane.Transform(placementTransform);
        var txt = TextEntity.Create
        (
            member.Name,
            labelPlane,
            dimstyle,
            false, 0, 0
        );
        txt.Justification = TextJustification.MiddleLeft;
        txt.DrawForward = false;
        return txt;
    }

    public virtual List<Curve> GetOutline(Member member, MemberMeshDetailLevel detailLevel)
    {
        // The outline is built from the mesh hard edges, each turned into a straight line curve.
        return GetMesh(member, detailLevel)
            .GetHardEdges()
            .Select(l => (Curve)new LineCurve(l))
            .ToList();
    }

    protected IEnumerable<Brep> GetSegmentBrep(Member member, MemberSegment segment, MemberMeshDetailLevel detailLevel, double tol)
    {
        // Any detail level other than Medium or High falls back to the low detail path.
        return detailLevel switch
        {
            MemberMeshDetailLevel.Low => GetSegmentBrep_Low(member, segment, tol),
            MemberMeshDetailLevel.Medium => GetSegmentBrep_Medium(member, segment, tol),
            MemberMeshDetailLevel.High => GetSegmentBrep_High(member, segment, tol),
            _ => GetSegmentBrep_Low(member, segment, tol),
        };
    }

    protected IEnumerable<Brep> GetSegmentBrep_Low(Member member, MemberSegment segment, double tol)
    {
        // Null placeholders for degenerate edges are filtered out by OfType before the strips are
        // joined.
        Brep?[] joinedBrep = Brep.JoinBreps
        (
            GetFaceExtrusions
            (
                member,
                segment
            )
            .OfType<Brep>(),
            tol
        );

        return PostProcessSegmentBrep_Low(joinedBrep, member, segment, tol);
    }

    protected IEnumerable<Brep> GetSegmentBrep_Medium(Member member, MemberSegment segment, double tol)
    {
        Brep?[] joinedBrep = Brep.JoinBreps
        (
            GetMediumDetailBrepsByFace(member, segment, tol).SelectMany(b => b),
            tol
        );

        return PostProcessSegmentBrep_Med(joinedBrep, member, segment, tol);
    }

    protected IEnumerable<Brep> GetSegmentBrep_High(Member member, MemberSegment segment, double tol)
    {
        Brep?[] joinedBrep = Brep.JoinBreps
        (
            GetMediumDetailBrepsByFace(member, segment, tol).SelectMany(b => b),
            tol
        );

        // Member types without a material thickness stop at the joined medium detail result.
        if (member.MemberType is not IHasMaterialThickness sectionInfo) return joinedBrep;

        List<Brep?> fullDetailBreps = new();


        foreach (Brep mediumDetailBrep in joinedBrep)
        {

            // Each medium brep is offset inward by the material thickness into a solid; if that
            // yields nothing, the medium brep is kept unchanged.
            Brep[] faceBreps = Brep.CreateOffsetBrep(mediumDetailBrep, -sectionInfo.MaterialThickness, true, false, tol, out Brep[] _, out Brep[] _);

            if (faceBreps == null || faceBreps.Length == 0)
            {
                fullDetailBreps.Add(mediumDetailBrep);
                continue;
            }

            foreach (Brep faceBrep in faceBreps)
            {
                // Inward-oriented solids are flipped so their normals point outward before
                // coplanar faces are merged.
                if (faceBrep.SolidOrientation == BrepSolidOrientation.Inward)
                {
                    faceBrep.Flip();
                }

                faceBrep.MergeCoplanarFaces(tol);
            }
            IEnumerable<Brep> joinedBreps = PostProcessSegmentBrep_High(faceBreps, member, segment, tol);
            fullDetailBreps.AddRange(joinedBreps);
        }

        return fullDetailBreps;
    }

    /// <summary>
    /// Overridable hooks for subclasses to adjust each detail level's joined breps; by default they
    /// return their input unchanged.
    /// </summary>
    protected virtual IEnumerable<Brep> PostProcessSegmentBrep_Low(IEnumerable<Brep?> breps, Member member, MemberSegment segment, double tol) => breps;
    protected virtual IEnumerable<Brep> PostProcessSegmentBrep_Med(IEnumerable<Brep?> breps, Member member, MemberSegment segment, double tol) => breps;
    protected virtual IEnumerable<Brep> PostProcessSegmentBrep_High(IEnumerable<Brep?> breps, Member member, MemberSegment segment, double tol) => breps;



    private List<List<Brep>> GetMediumDetailBrepsByFace(Member member, MemberSegment segment, double tol)
    {
        List<Brep?> faceExtrusions = GetFaceExtrusions(member, segment);
        // Cuts are grouped by ProfileFaceIndex, and that index is matched against a position in
        // faceExtrusions.
        Dictionary<int, IEnumerable<Curve>> operations = _operationEffectProvider
            .GetEffects(member, segment, faceExtrusions, tol)
            .OfType<MemberBrepCut>()
            .GroupBy(cut => cut.ProfileFaceIndex)
            .ToDictionary
            (
                group => group.Key,
                group => group.Select(cut => cut.Curve)
            );

        var result = new List<List<Brep>>();
        // faceExtrusions keeps null entries for degenerate edges, so index i still matches profile
        // edge i and the cut grouping; a null face yields an empty list.
        for (int i = 0; i < faceExtrusions.Count; i++)
        {
            Brep? faceExtrusion = faceExtrusions[i];
            IEnumerable<Curve> faceOperationCurves = operations.TryGetValue(i, out var curves) ? curves : Array.Empty<Curve>();

            result.Add(GetFaceDetailedBreps(faceExtrusion, faceOperationCurves, tol));
        }

        return result;
    }

    private static List<Brep> GetFaceDetailedBreps(Brep? face, IEnumerable<Curve> remove, double tol)
    {
        // Null or invalid faces contribute nothing; faces with more than one surface or outer loop
        // throw.
        if (face is null || !face.IsValid) return new();
        if (face.Surfaces.Count != 1) throw new Exception("Expected single surface per face");

        // Only closed cut curves are subtracted; open curves are ignored, and with none left the
        // face is returned unchanged.
        var cuts = remove.Where(static c => c.IsClosed);
        if (!cuts.Any()) return new List<Brep>() { face };

        var surface = face.Surfaces.FirstOrDefault();
        if (surface is null) return new List<Brep>() { face };

        var outerLoops = face.Loops.Where(static l => l.LoopType == BrepLoopType.Outer);
        if (outerLoops.Count() != 1) throw new Exception("Expected single outer loop per face");

        Curve boundary = outerLoops.First().To3dCurve();

        // The face outer boundary minus the closed cuts is rebuilt as planar breps, so a punched
        // hole becomes an inner loop.
        var cutCurves = Curve.CreateBooleanDifference(boundary, cuts, tol);
        Brep[]? detailedFaces = Brep.CreatePlanarBreps(cutCurves, tol);
        if (detailedFaces == null)
            throw new Exception("Failed to create medium detail level brep");
        return detailedFaces.ToList();
    }

    private List<Brep?> GetFaceExtrusions(Member member, MemberSegment segment)
    {
        Polyline profilePolyline = GetProfileOnSegment(member, segment);

        List<Point3d> startVertices = ProjectProfilePointsToPlane
        (
            segment,
            GetStartPlane(member, segment),
            profilePolyline
        );

        List<Point3d> endVertices = ProjectProfilePointsToPlane
        (
            segment,
            GetEndPlane(member, segment),
            profilePolyline
        );

        var faceExtrusions = new List<Brep?>();
        // A profile of n points gives n - 1 edge strips, e.g. a closed four-sided polyline with 5
        // points gives 4 strips.
        for (int i = 0; i < startVertices.Count - 1; i++)
        {
            Point3d p1Start = startVertices[i];
            Point3d p2Start = startVertices[i + 1];
            Point3d p1End = endVertices[i];
            Point3d p2End = endVertices[i + 1];

            // An edge shorter than the model tolerance at either end gets a null placeholder
            // instead of a loft, keeping indices aligned.
            if (p1Start.DistanceTo(p2Start) < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance
            || p1End.DistanceTo(p2End) < RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)
            {
                faceExtrusions.Add(null);
                continue;
            }

            LineCurve lineStart = new(p1Start, p2Start);
            LineCurve lineEnd = new(p1End, p2End);
            // Lofting the start and end copies of the edge gives one ruled strip for that profile
            // face.
            var brep = Brep.CreateFromLoft
            (
                new[] { lineStart, lineEnd },
                Point3d.Unset,
                Point3d.Unset,
                LoftType.Normal,
                false
            );

            faceExtrusions.AddRange(brep);
        }

        return faceExtrusions;
    }

    protected Mesh GetSegmentMesh(Member member, MemberSegment segment)
    {

        Polyline profilePolyline = GetProfileOnSegment(member, segment);
        List<Point3d> startVertices = ProjectProfilePointsToPlane
        (
            segment,
            GetStartPlane(member, segment),
            profilePolyline
        );

        List<Point3d> endVertices = ProjectProfilePointsToPlane
        (
            segment,
            GetEndPlane(member, segment),
            profilePolyline
        );

        // Start vertices take indices 0..n-1 and end vertices n..2n-1.
        var mesh = new Mesh();
        foreach (Point3d pt in startVertices)
        {
            mesh.Vertices.Add(pt);
        }
        foreach (Point3d pt in endVertices)
        {
            mesh.Vertices.Add(pt);
        }


        var n = startVertices.Count;
        for (int i = 0; i < n - 1; i++)
        {
            // Quad i links edge i at the start to the same edge at the end, e.g. n = 5 and i = 0
            // gives 0, 1, 6, 5.
            var a = i;
            var b = i + 1;
            var c = i + 1 + n;
            var d = i + n;
            mesh.Faces.AddFace(a, b, c, d);
        }

        mesh.Normals.ComputeNormals();
        // Unwelding at angle 0 splits every shared edge, so each face has its own vertices;
        // normals are recomputed so each face shades flat, and Compact drops unused vertices.
        mesh.Unweld(0, true);
        mesh.Normals.ComputeNormals();
        mesh.Compact();

        return mesh;
    }

    private List<Point3d> ProjectProfilePointsToPlane(MemberSegment segment, Plane plane, Polyline profile)
    {
        // Points move along the segment direction rather than perpendicular to the plane, so an
        // oblique start or end plane trims the extrusion at an angle without moving it sideways.
        Transform projection = Transform.ProjectAlong(plane, segment.Direction.ToRhinoVector3d());
        List<Point3d> points = new();
        foreach (Point3d point in profile)
        {
            // Each point is transformed as a separate copy and added in profile order, so index i
            // of the start and end lists refers to the same profile vertex.
            Point3d newPt = new(point);
            newPt.Transform(projection);
            points.Add(newPt);
        }
        return points;
    }

    /// <summary>
    /// The plane axes are normal × direction and the normal, whose cross product gives the segment
    /// direction when the two are perpendicular unit vectors, e.g. direction X and normal Z give
    /// axes Y and Z and plane normal X; overrides can tilt the ends.
    /// </summary>
    protected virtual Plane GetStartPlane(Member member, MemberSegment segment)
    {
        Point3d origin = segment.Axis.Start.ToRhinoPoint3d();
        Vector3d xVector = segment.Direction.ToRhinoVector3d();
        Vector3d zVector = segment.Normal.ToRhinoVector3d();
        Vector3d yVector = Vector3d.CrossProduct(zVector, xVector);
        return new Plane(origin, yVector, zVector);
    }
    protected virtual Plane GetEndPlane(Member member, MemberSegment segment)
    {
        Point3d origin = segment.Axis.End.ToRhinoPoint3d();
        Vector3d xVector = segment.Direction.ToRhinoVector3d();
        Vector3d zVector = segment.Normal.ToRhinoVector3d();
        Vector3d yVector = Vector3d.CrossProduct(zVector, xVector);
        return new Plane(origin, yVector, zVector);
    }

    private Polyline GetProfileOnSegment(Member member, MemberSegment segment)
    {
        if (member.MemberType == null)
        {
            throw new InvalidOperationException($"{nameof(member.MemberType)} was null");
        }
        Plane startPlane = GetProfilePlaneAtParameter(segment, member, 0);
        // The profile is defined in WorldXY and mapped onto the offset plane at parameter 0, so
        // profile X follows direction × normal and profile Y follows the normal.
        Transform profileTransform = Transform.PlaneToPlane(Plane.WorldXY, startPlane);
        Curve? profileCurve = (this.GetProfile(member)?.ToRhinoCurve());
        if (profileCurve == null)
        {
            throw new Exception("Could not get member profile");
        }
        profileCurve.Transform(profileTransform);
        // Only polyline profiles are supported; any other curve throws.
        if (!profileCurve.TryGetPolyline(out Polyline profilePolyline))
        {
            throw new Exception("Profile must be polyline");
        }

        return profilePolyline;
    }

    protected virtual ICurve? GetProfile(Member member)
    {
        return member.MemberType?.Profile;
    }
    public Plane GetProfilePlaneAtParameter(MemberSegment segment, Member member, double t)
    {
        // The origin shifts f half-heights along the normal and l half-widths sideways, with f =
        // -(int)YJustification and l = 1 - (int)XJustification; e.g. an XJustification value of 0
        // gives l = 1, a half-width shift.
        var f = 0 - (int)member.YJustification;
        var l = 1 - (int)member.XJustification;
        var dZ = segment.Normal.ToRhinoVector3d();
        Vector3d dY = segment.Direction.Cross(segment.Normal).ToRhinoVector3d();
        var V = dZ;
        var U = dY;
        var O = segment.Axis.PointAtParameter(t).ToRhinoPoint3d();
        var dV = f * member.MemberType!.Height / 2.0;
        var dU = l * member.MemberType.Width / 2.0;
        return new Plane(O + dZ * dV + dY * dU, U, V);
    }
}
public static class RhinoMemberVisualizer
{
    /// <summary>
    /// Lookups use the exact runtime type of the member type, so subclasses of these types fall
    /// back to the default visualizer.
    /// </summary>
    private static Dictionary<Type, IRhinoMemberTypeVisualizer> Visualizers = new()
    {
        { typeof(Stud.MemberTypes.StudMemberType), new StudVisualizer() },
        { typeof(HssMemberType), new HssVisualizer() },
    };
    private static IRhinoMemberTypeVisualizer DefaultVisualizer = new RhinoMemberTypeVisualizer();

    public static Mesh? GetMesh(Member member, MemberMeshDetailLevel detailLevel)
    {
        return GetVisualizer(member)?.GetMesh(member, detailLevel);
    }
    public static List<Brep> GetBreps(Member member, MemberMeshDetailLevel detailLevel)
    {
        return GetVisualizer(member)?.GetBreps(member, detailLevel) ?? new List<Brep>();
    }
    public static List<Curve> GetOutline(Member member, MemberMeshDetailLevel detailLevel)
    {
        return GetVisualizer(member)?.GetOutline(member, detailLevel) ?? new List<Curve>();
    }
    public static List<Curve> GetCurves(Member member)
    {
        return GetVisualizer(member)?.GetCurves(member) ?? new List<Curve>();
    }
    public static TextEntity? GetLabel(Member member)
    {
        return GetVisualizer(member)?.GetLabel(member);
    }

    private static IRhinoMemberTypeVisualizer GetVisualizer(Member member)
    {
        Type? profileType = member.MemberType?.GetType();
        // A null member type also gets the default visualizer, whose GetLabel and geometry paths
        // throw InvalidOperationException.
        return profileType != null && Visualizers.TryGetValue(profileType, out IRhinoMemberTypeVisualizer? visualizer)
            ? visualizer
            : DefaultVisualizer;
    }
}
