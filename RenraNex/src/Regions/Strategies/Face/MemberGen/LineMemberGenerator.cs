/*
 * Turns a stored 3D line into a 2D ray in a region's plane. Both endpoints are expressed in the
 * plane's relative coordinates and only X and Y are kept. The ray starts at the converted start
 * point and points toward the converted end point. Scaling is passed on to the line itself.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
using RenraNex.Regions.Utility;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.MemberGen;

[Serializable]
[JsonDerivedType(typeof(LineMemberGenerator), "RenraNex.Regions.Strategies.Face.MemberGen.LineMemberGenerator")]
public class LineMemberGenerator : MemberGenerator
{
    public Line GeneratorLine { get; set; }

    public LineMemberGenerator(Line generatorLine, IRayLineStrategy rayLineStrategy, MemberSetup memberSetup)
        : base(memberSetup, rayLineStrategy)
    {
        this.GeneratorLine = generatorLine;
    }

    /// <summary>
    /// The direction is the unnormalized difference end minus start. Its length is the distance
    /// between the two converted points, so a line that collapses to one point in the plane gives a
    /// zero direction.
    /// </summary>
    public override Ray2d CreateRay(Region region)
    {
        var startCoordinates = region.Plane.GetRelativeCoordinatesOf(GeneratorLine.Start);
        var startPoint2d = new Point2d(startCoordinates.X, startCoordinates.Y);
        var endCoordinates = region.Plane.GetRelativeCoordinatesOf(GeneratorLine.End);
        var endPoint2d = new Point2d(endCoordinates.X, endCoordinates.Y);

        var direction = endPoint2d - startPoint2d;

        return new Ray2d(startPoint2d, direction);
    }

    public override void Scale(double factor)
    {
        GeneratorLine.Scale(factor);
    }
}
