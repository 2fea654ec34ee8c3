/*
 * Fills a face with evenly spaced parallel members. ParallelRayGenerator sweeps rays in the given
 * direction across the whole region extents. Each ray is clipped to every non-void face of the
 * face's subdivision, and each resulting segment becomes a member axis built by MemberSetup.
 * Spacing, first offset, far-side clearance and an optional 3D origin control where the rays fall,
 * and all of them are scaled together.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Intersect;
using RenraNex.Regions.Pipeline;
using STUDIO.Core.Serialization;
using STUDIO.Core.Utility;
using RenraNex.Members;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using Direction = STUDIO.Core.Geometry.Vector2d;

namespace RenraNex.Regions.Strategies.Face;

[Serializable]
[JsonDerivedType(typeof(ParallelMembers), "RenraNex.Regions.Strategies.Face.ParallelMembers")]
public class ParallelMembers : FaceStrategy
{
    public double Spacing { get; set; }
    public bool AlignLeft { get; set; } = true;
    public Direction Direction { get; set; }
    public Point3d Origin { get; set; }

    // First member is placed at this distance from the start of the face.
    public double FirstOffset { get; set; }
    /// <summary>
    /// Passed to the generator as FarSideMinimumClearance, so the last member is pulled back to sit
    /// at least this far from the far edge.
    /// </summary>
    public double MinLastClearance { get; set; }

    public string MemberNamePrefix { get; set; } = "Member";
    public MemberSetup MemberSetup { get; set; }

    [JsonConstructor]
    public ParallelMembers() { }

    public ParallelMembers(MemberSetup memberSetup, double spacing, Direction direction)
    {
        Name = "Parallel Members";
        MemberSetup = memberSetup;
        Spacing = spacing;
        Direction = direction;
    }

    public ParallelMembers(MemberSetup memberSetup, double spacing, Direction direction, Point3d origin)
        : this(memberSetup, spacing, direction)
    {
        Origin = origin;
    }

    public override void Execute(Face2d face, IRegionBuilder rb)
    {
        var region = rb.Region;
        // The member type is registered with the active project before any member of that type is
        // built.
        RegionStrategy.AddMemberTypeToActiveProject(MemberSetup.MemberTypeId);

        var psub = face.ToPSub();
        if (Origin is null)
        {
            _ = psub.Vertices
                .OrderBy(v => ParallelRayGenerator.GetScalarProjection(v.Location, Direction))
                .First().Location;
        }

        // The rays span the full region extents, so they may extend well beyond this face.
        // GetIntersectionLines clips them to the face afterwards.
        var rays = GetRays(psub, region.Plane, region);
        var axes = GetIntersectionLines(psub, rays);

        CreateMembers(axes, rb, face);
    }

    /// <summary>
    /// One ray can give several segments. It yields one per non-void face it crosses, and a concave
    /// face can give more than one within the same face. Void faces are skipped, so holes stay free
    /// of members.
    /// </summary>
    private List<Line2d> GetIntersectionLines(PSub psub, IEnumerable<Ray2d> rays)
    {
        List<Line2d> lines = new();
        foreach (var ray in rays)
        {
            var rayWithPsub = new RayPSubIntersection(ray, psub);
            foreach (var faceId in psub.Faces.Where(f => !f.IsVoid).Select(f=>f.Id))
            {
                lines.AddRange(rayWithPsub.GetIntersectionInFace(faceId));
            }
        }

        return lines;
    }

    private List<Ray2d> GetRays(PSub psub, Plane plane, Region region)
    {
        var parallelRayGenerator = new ParallelRayGenerator(Direction, Spacing)
        {
            AlignLeft = AlignLeft,
            FarSideMinimumClearance = MinLastClearance
        };

        // A zero or negative FirstOffset keeps the generator's default, which equals Spacing.
        if (FirstOffset > 0)
        {
            parallelRayGenerator.FirstOffset = FirstOffset;
        }

        // A 3D origin is converted into plane coordinates so the generator can align the grid to
        // it.
        if (Origin is not null)
        {
            var relativePoint = plane.GetRelativeCoordinatesOf(Origin);
            parallelRayGenerator.Origin = new Point2d(relativePoint.X, relativePoint.Y);
        }

        return parallelRayGenerator.CreateRays(region.Extents);
    }

    /// <summary>
    /// Members are built in the order the axes were produced, one per axis. The face argument is
    /// not used here.
    /// </summary>
    private void CreateMembers(IEnumerable<Line2d> axes, IRegionBuilder rb, Face2d face)
    {
        for (int i = 0; i < axes.Count(); i++)
        {
            MemberSetup.BuildAndAdd(axes.ElementAt(i), rb);
        }
    }

    /// <summary>
    /// Only distances and the origin are scaled. Direction is left unchanged because uniform
    /// scaling does not alter it.
    /// </summary>
    public override void Scale(double factor)
    {
        Spacing *= factor;
        FirstOffset *= factor;
        MinLastClearance *= factor;
        Origin?.Transform(Transform.CreateScale(factor));
    }
}
