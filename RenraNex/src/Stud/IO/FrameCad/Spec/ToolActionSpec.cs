/*
 * Named tool operation that runs along a straight segment between a start point and an end point.
 */
using STUDIO.Core.Geometry;

namespace RenraNex.Stud.IO.FrameCad.Spec;

public sealed record ToolActionSpec
{
    public required string Name { get; init; }
    public required Point3d Start { get; init; }
    public required Point3d End { get; init; }
}
