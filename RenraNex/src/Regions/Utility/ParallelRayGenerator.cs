/*
 * Places parallel rays across a subdivision at a fixed spacing. Every vertex is projected onto the
 * unit normal of Direction, reversed when AlignLeft is false, to find the lowest and highest
 * projections. Offsets step by Spacing from a starting offset up to the far end. Any offset closer
 * than FarSideMinimumClearance to the far end is clamped to that limit. Each offset becomes a ray
 * along Direction.
 */
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry;
using RenraNex.Projects;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Regions.Utility;

public class ParallelRayGenerator
{
    public double Spacing { get; set; }
    public Vector2d Direction { get; set; }
    public bool AlignLeft { get; set; } = true;
    public Point2d Origin { get; set; }

    // First member is placed at this distance from the start of the face.
    public double FirstOffset { get; set; }
    public double FarSideMinimumClearance { get; set; }

    public ParallelRayGenerator(Vector2d direction, double spacing)
    {
        Direction = direction;
        Spacing = spacing;
        // With no other setting, the first ray lies one spacing in from the near side.
        FirstOffset = spacing;
    }

    public List<Ray2d> CreateRays(PSub psub)
    {
        Vector2d directionNormal = Direction.GetNormal().Normalized();

        if (!AlignLeft)
            directionNormal = directionNormal.Reverse();

        var vertices = psub.Vertices
            .OrderBy(v => GetScalarProjection(v.Location, directionNormal))
            .ToList();

        var startPoint = GetScalarProjection(vertices.First().Location, directionNormal);
        var endPoint = GetScalarProjection(vertices.Last().Location, directionNormal);

        var firstPointOffset = startPoint + FirstOffset;
        // When Origin is set, FirstOffset is ignored and the grid is aligned to the origin's
        // projection. C#'s % keeps the sign of the dividend. For example, start 0, origin at -4
        // and spacing 3 gives -4 % 3 = -1, which is shifted to 2.
        if (Origin != null)
        {
            var delta = (GetScalarProjection(Origin, directionNormal) - startPoint) % Spacing;
            firstPointOffset = startPoint + delta;

            if (firstPointOffset < startPoint)
            {
                firstPointOffset += Spacing;
            }
        }

        List<double> points = new List<double>();
        // Offsets within the project's distance tolerance of the far end are dropped. Example:
        // projections from 0 to 10, spacing 3, clearance 1. The offsets 3 and 6 are kept, 9 is not
        // below 9 and so is clamped to 9, and 12 ends the loop.
        for (double offset = firstPointOffset; offset < endPoint - RenraNexProject.ActiveProject.DistanceTolerance; offset += Spacing)
        {
            if (offset < endPoint - FarSideMinimumClearance)
            {
                points.Add(offset);
            }
            else
            {
                points.Add(endPoint - FarSideMinimumClearance);
            }
        }

        // Because the normal has unit length, each offset is a distance along it, and the normal
        // scaled by that offset gives a point on the ray's line.
        return points
            .Select(x => directionNormal * x)
            .Select(x => new Ray2d((Point2d)x, Direction))
            .ToList();
    }

    /// <summary>
    /// Returns the factor t for which t times vector is the projection of the point. It equals a
    /// distance only when vector has unit length.
    /// </summary>
    public static double GetScalarProjection(Point2d point, Vector2d vector)
    {
        var numerator = ((VectorNd)(Vector2d)point).Dot(vector);
        var denominator = ((VectorNd)vector).Dot(vector);

        return numerator / denominator;
    }
}
