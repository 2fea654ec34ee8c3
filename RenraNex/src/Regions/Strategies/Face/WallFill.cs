using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Line_Intersections;
using STUDIO.Core.Geometry.Region_Plane;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Geometry.Utility.Comparers;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Modifiers;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face;

/// <summary>
/// Strategy for filling a wall with repeating members from the wall corners and openings
/// </summary>
[Serializable]
[JsonDerivedType(typeof(WallFill), "RenraNex.Regions.Strategies.Face.WallFill")]
public class WallFill : FaceStrategy
{
    /// <summary>
    /// Create the <see cref="IMemberType"/> and other build parameters that will be used by this strategy
    /// </summary>
    public MemberSetup MemberSetup { get; set; }

    /// <summary>
    /// The space between members, measured from center of member
    /// </summary>
    public double Spacing { get; set; } = 24;

    /// <summary>
    /// The minimum clearance from rough edges of the wall before members will be included
    /// </summary>
    public double MinimumClearance { get; set; } = 0.01;

    /// <summary>
    /// The origin head/foot from which the spacing will be measured perpendicular to the members
    /// </summary>
    public Point3d? Origin { get; set; }


    /// <summary>
    /// Constructor for serialization
    /// </summary>
    [JsonConstructor]
    public WallFill() { }

    /// <summary>
    /// Constructor for WallFill
    /// </summary>
    /// <param name="spacing">The space between members, measured from center of member</param>
    /// <param name="memberSetup">A builder class that will create the <see cref="IMemberType"/> for this strategy</param>
    /// <param name="origin">An optional origin head/foot from which the spacing will be measured</param>
    public WallFill(double spacing, MemberSetup memberSetup, Point3d? origin)
    {
        if (spacing <= 0)
            throw new ArgumentException("Spacing must be greater than zero.");

        Name = "Wall Fill";
        Spacing = spacing;
        MemberSetup = memberSetup;
        Origin = origin;
    }

    /// <summary>
    /// Execution method for this strategy
    /// </summary>
    public override void Execute(Face2d face, IRegionBuilder rb)
    {
        RegionStrategy.AddMemberTypeToActiveProject(MemberSetup.MemberTypeId);
        PSub dcel = face.ToPSub();
        double psubOrigin = rb.PSub.Vertices.Select(v => v.Location.X)
                                        .OrderBy(x => x)
                                        .First();

        // Each helper receives its own duplicate of the face subdivision.
        List<Ray2d> verticalRays = GetVerticalRays(dcel.Duplicate(), rb.Region, psubOrigin);

        List<Line2d> axes = GetAxes(dcel.Duplicate(), verticalRays);

        CreateMembers(rb, axes, face);
    }

    /// <summary>
    /// The height comes from the chosen member type, then the region's first member type, then the
    /// project default converted to project units. It is 0 if none exists, which puts the end
    /// members on the outline X values.
    /// </summary>
    private double GetMemberTypeHeight(Region region)
    {
        if (MemberSetup.MemberTypeId != Guid.Empty)
            return RenraNexProject.ActiveProject.MemberTypes[MemberSetup.MemberTypeId].Height;

        if (region.MemberTypes.Count() > 0)
            return region.MemberTypes[0].Height;

        IMemberType memberType = RenraNexProject.ActiveProject.MemberTypes.GetDefaultItems().FirstOrDefault();
        if (memberType is null) return 0;

        double height = memberType.Height;

        if (memberType.LengthUnits != RenraNexProject.ActiveProject.LengthUnits)
        {
            double factor = LengthUnitHelpers.GetConversionFactor(memberType.LengthUnits, RenraNexProject.ActiveProject.LengthUnits);
            height *= factor;
        }

        return height;
    }

    private List<Line2d> GetAxes(PSub dcel, IEnumerable<Ray2d> rays)
    {
        List<Line2d> results = new List<Line2d>();
        PSub pSub = new PSub(dcel);
        foreach (var ray in rays)
        {
            STUDIO.Core.Geometry.Intersect.RayPSubIntersection intersection = new(ray, pSub);
            // Only non-void faces produce axes, so openings interrupt the members.
            foreach (Face2d face in dcel.Faces.Where(f => !f.IsVoid))
            {
                results.AddRange(intersection.GetIntersectionInFace(face.Id));
            }
        }

        return results;
    }

    private List<Ray2d> GetVerticalRays(PSub dcel, Region region, double psubOrigin)
    {
        double minimumSpan = GetMemberTypeHeight(region);

        // Vertex X values closer than eight member heights count as one, so short jogs in the
        // outline do not set their own end positions.
        DoubleTolerantEqualityComparer comparer = new() { Tolerance = minimumSpan * 8 };
        List<double> xValuesSorted = dcel.Vertices
                                            .Select(v => v.Location.X)
                                            .Distinct(comparer)
                                            .OrderBy(x => x)
                                            .ToList();

        // Without an Origin the pattern is measured from the leftmost X of the builder's PSub,
        // otherwise from the Origin's X in the region plane.
        double internalOrigin = psubOrigin; 
        if (Origin is not null) internalOrigin = region.Plane.GetRelativeCoordinatesOf(Origin).X;
        double offset = Mod(internalOrigin, Spacing);
        // span and spanMax are the outer limits: half a member plus the clearance in from the
        // first and last X. minX and maxX are the end-member centers, one and a half members in
        // from those X values.
        double span = xValuesSorted.First() + minimumSpan * .5 + MinimumClearance;
        double minX = xValuesSorted.First() + minimumSpan * 1.5;
        double maxX = xValuesSorted.Last() - minimumSpan * 1.5;
        double spanMax = xValuesSorted.Last() - minimumSpan * .5 - MinimumClearance;
        // The loop can start below minX. A position between span and minX snaps to minX, and one
        // between maxX and spanMax snaps to maxX. Positions outside span..spanMax are dropped.
        // Example: X 0..100, Spacing 24, height 1.5, clearance 0.01 and offset 0 give span 0.76,
        // minX 2.25, maxX 97.75 and spanMax 99.24. The loop yields 24, 48, 72 and 96, and 0 is
        // dropped.
        double repeatingMin = Spacing * Math.Floor(minX / Spacing) + offset;
        List<double> xMinAndMaxPlus = new();
        for (double x = repeatingMin; x <= spanMax; x += Spacing)
        {
            if (x >= span && x <= minX)
                xMinAndMaxPlus.Add(minX);
            else if (x > minX && x <= maxX)
                xMinAndMaxPlus.Add(x);
            else if (x > maxX && x <= spanMax)
                xMinAndMaxPlus.Add(maxX);
        }

        // Rays start at the lowest vertex and point up, so each one can cross the whole face
        // height.
        double rayYValue = dcel.Vertices.Select(v => v.Location.Y).Min();

        return xMinAndMaxPlus.Select(x => new Ray2d(new Point2d(x, rayYValue), new Vector2d(0, 1))).ToList();
    }

    /// <summary>
    /// A floor-based modulo stays in [0, b) for positive b, even when a is negative. Example:
    /// Mod(-5, 24) = 19.
    /// </summary>
    private double Mod(double a, double b)
    {
        return a - b * Math.Floor(a / b);
    }


    private void CreateMembers(IRegionBuilder rb, IEnumerable<Line2d> axes, Face2d face)
    {
        for (int i = 0; i < axes.Count(); i++)
        {
            // Members pivot to the setup normal, or to +X when none is set.
            Vector3d normal = MemberSetup.Normal is not null ? MemberSetup.Normal : new Vector3d(1, 0, 0);
            PropertyOverride pivotModifier = new() { Normal = normal };

            MemberSetup.BuildAndAdd(axes.ElementAt(i), rb, new List<IMemberModifier>() { pivotModifier });
        }
    }

    /// <summary>
    /// Spacing, clearance and Origin scale together, so the pattern keeps its proportions.
    /// </summary>
    public override void Scale(double factor)
    {
        Spacing *= factor;
        MinimumClearance *= factor;
        Origin?.Transform(Transform.CreateScale(factor));
    }
}
