/*
 * Adds named operations to existing members wherever they cross a set of evenly spaced parallel
 * lines. The lines come from ParallelRayGenerator across the region extents, are cut to full spans
 * of a duplicate of the extents, and are lifted into 3D. Members are grouped by member type. For
 * each type that offers an operation prototype with the configured name, one copy of that
 * prototype is placed at each crossing on each member's axis.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using Direction = STUDIO.Core.Geometry.Vector2d;

namespace RenraNex.Regions.Strategies.Modify;

[Serializable]
[JsonDerivedType(typeof(ParallelOperations), typeDiscriminator: "RenraNex.Regions.Strategies.Modify.ParallelOperations")]
public class ParallelOperations : RegionStrategy
{
    public string OperationName { get; set; }
    public Direction Direction { get; set; }
    public bool AlignLeft { get; set; } = true;
    public double Spacing { get; set; }
    public Point3d Origin { get; set; }

    // First operation is placed at this distance from the start of the face.
    public double FirstOffset { get; set; }
    public double MinLastClearance { get; set; }

    /// <summary>
    /// Private constructor used only by JSON deserialization. It leaves Name and the other settings
    /// unset.
    /// </summary>
    [JsonConstructor]
    private ParallelOperations() { }

    public ParallelOperations(string operationName, Direction direction, double spacing)
    {
        Name = "Parallel Operations";
        OperationName = operationName;
        Direction = direction;
        Spacing = spacing;
    }

    public override void Execute(Region region)
    {
        var rays = GetRays(region);
        var psubDup = region.Extents.Duplicate();
        // The Select is deferred, so the 2D-to-3D conversion runs again each time a member
        // enumerates curves.
        var curves = GetOperationCurves(psubDup, rays)
            .Select(l => l.To3d(region.Plane));

        // Members without a member type are skipped, because the prototype lookup needs one.
        var memberGroups = region.Members
            .Where(m => m.MemberType is not null)
            .GroupBy(m => m.MemberType);
        foreach (var group in memberGroups)
        {
            // Names are matched ignoring case, and only the first match is used. A type without a
            // match gets no operations.
            var operationPrototype = group.Key.GetOperationPrototypes().FirstOrDefault(op => string.Equals(op.Name, OperationName, System.StringComparison.OrdinalIgnoreCase));
            if (operationPrototype is null)
            {
                continue;
            }

            foreach (var member in group)
            {
                // Every curve is intersected with the member's analytical axis at a tolerance of
                // 0.01. A curve crossing the axis several times yields several points, and each
                // point gets its own operation.
                var points = curves.SelectMany(curve => curve.IntersectWith(member.Axis.Analytical, 0.01));
                var operations = new List<IOperation>();
                foreach (var point in points)
                {
                    var op = operationPrototype.Duplicate();
                    // The operation's location is stored as a parameter along the member axis, not
                    // as a point.
                    op.Location = member.Axis.ParameterAtPoint(point);
                    operations.Add(op);
                }
                member.Operations.AddRange(operations);
            }
        }
    }

    private List<Line2d> GetOperationCurves(PSub psub, IEnumerable<Ray2d> rays)
    {
        List<Line2d> lines = new();
        foreach (var ray in rays)
        {
            var rayWithPsub = new RayPSubIntersection(ray, psub);
            // Each ray yields exactly one line against the subdivision. Unlike ParallelMembers, it
            // is not split per face.
            lines.Add(rayWithPsub.GetIntersectionLine(new Complete(false)));
        }

        return lines;
    }

    private List<Ray2d> GetRays(Region region)
    {
        var parallelRayGenerator = new ParallelRayGenerator(Direction, Spacing)
        {
            AlignLeft = AlignLeft,
            FarSideMinimumClearance = MinLastClearance
        };

        if (FirstOffset > 0)
        {
            parallelRayGenerator.FirstOffset = FirstOffset;
        }

        if (Origin is not null)
        {
            var relativePoint = region.Plane.GetRelativeCoordinatesOf(Origin);
            parallelRayGenerator.Origin = new Point2d(relativePoint.X, relativePoint.Y);
        }

        return parallelRayGenerator.CreateRays(region.Extents);
    }

    public override void Scale(double factor)
    {
        Spacing *= factor;
        FirstOffset *= factor;
        MinLastClearance *= factor;
        Origin?.Transform(Transform.CreateScale(factor));
    }
}
