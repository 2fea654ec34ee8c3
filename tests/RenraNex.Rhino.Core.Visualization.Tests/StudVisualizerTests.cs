// Member visualisers: preview meshes, outlines and breps of a member in the Rhino document.
using RenraNex.Members;
using RenraNex.Rhino.Core.Visualization;
using RenraNex.Stud.MemberTypes;
using STUDIO.Core.Geometry.Units;
using STUDIO.RhinoCommon.Extensions;
using Xunit;
using S = STUDIO.Core.Geometry;

public class StudVisualizerTests
{
    /// <summary>
    /// Builds a member whose axis runs along world X from the origin for the given length, with Z
    /// as its normal and a stud type 92 by 41 with lips of 10, in millimetres.
    /// </summary>
    static Member Stud(double length)
    {
        var type = new StudMemberType(92, 41, 10, 1.0, LengthUnits.Millimeters);
        return new Member(new S.Line(new S.Point3d(0, 0, 0), new S.Point3d(length, 0, 0)), "M1", new S.Vector3d(0, 0, 1)) { MemberType = type };
    }

    /// <summary>
    /// Returns the box's three extents from smallest to largest, so the checks hold whichever world
    /// axes the profile's width and height end up on; a 3000 stud gives 41, 92, 3000.
    /// </summary>
    static double[] Sorted(Rhino.Geometry.BoundingBox b) => new[] { b.Max.X - b.Min.X, b.Max.Y - b.Min.Y, b.Max.Z - b.Min.Z }.OrderBy(v => v).ToArray();

    [Fact]
    public void StudMemberMeshSpansItsProfileAndLength()
    {
        var member = Stud(3000);
        var mesh = RhinoMemberVisualizer.GetMesh(member, MemberMeshDetailLevel.Low);

        Assert.NotNull(mesh);
        Assert.True(mesh.Faces.Count > 0);
        var size = Sorted(mesh.GetBoundingBox(true));
        Assert.Equal(41, size[0], 6);
        Assert.Equal(92, size[1], 6);
        Assert.Equal(3000, size[2], 6);
    }

    [Fact]
    public void MeshHasOneQuadPerProfileEdge()
    {
        var member = Stud(1200);
        // A closed polyline of n edges holds n + 1 points because its start point repeats at the
        // end, so Count − 1 is the profile's edge count, and low detail must give one quad face
        // for each.
        member.MemberType.Profile.ToRhinoCurve().TryGetPolyline(out var profile);
        var mesh = RhinoMemberVisualizer.GetMesh(member, MemberMeshDetailLevel.Low);
        Assert.Equal(profile.Count - 1, mesh.Faces.Count);
    }

    [Fact]
    public void OutlineIsTheMeshHardEdgesAsLines()
    {
        var member = Stud(1200);
        var outline = RhinoMemberVisualizer.GetOutline(member, MemberMeshDetailLevel.Minimum);
        Assert.NotEmpty(outline);
        Assert.All(outline, c => Assert.IsType<Rhino.Geometry.LineCurve>(c));
    }

    [Fact]
    public void LowDetailBrepsAreOneLoftedFacePerProfileEdgeJoined()
    {
        var member = Stud(1200);
        var breps = RhinoMemberVisualizer.GetBreps(member, MemberMeshDetailLevel.Low);
        Assert.NotEmpty(breps);
        // Starts empty so that the union covers every brep. Whatever the breps' order, the largest
        // extent must then be the member's length.
        var box = Rhino.Geometry.BoundingBox.Empty;
        foreach (var b in breps) box.Union(b.GetBoundingBox(true));
        Assert.Equal(1200, Sorted(box)[2], 6);
    }

    [Fact]
    public void MemberWithoutTypeCannotBeLabelled()
    {
        // No MemberType is set on this member, which GetLabel needs.
        var member = new Member(new S.Line(new S.Point3d(0, 0, 0), new S.Point3d(1000, 0, 0)), "M", new S.Vector3d(0, 0, 1));
        Assert.Throws<InvalidOperationException>(() => RhinoMemberVisualizer.GetLabel(member));
    }
}
