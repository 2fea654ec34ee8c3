/*
 * Describes a swage as two parallel straight lines on the web, each Length long. The lines sit
 * symmetrically at 80% of WebWidth apart. Scale multiplies both dimensions and then passes the
 * factor to the base.
 */
using System;
using System.Collections.Generic;

using RenraNex.Operations;

using STUDIO.Core.Geometry;
using STUDIO.Core.GeometryGraph;

using System.Text.Json.Serialization;

namespace RenraNex.Stud.Operations.Types;

[Serializable]
[JsonDerivedType(typeof(SwageOperation), "RenraNex.Stud.Operations.Types.SwageOperation")]
public class SwageOperation : Machine1dPunchType
{
    public double Length { get; set; }

    public double WebWidth { get; set; }

    [JsonConstructor]
    public SwageOperation(double length, double webWidth, string fabricationName, string name) : base(name, fabricationName)
    {
        Length = length;
        WebWidth = webWidth;
    }

    public SwageOperation(double length, double webWidth, string fabricationName) : this(length, webWidth, fabricationName, "Swage")
    {
    }

    protected override IEnumerable<IFeatureFaceShape> BuildShapesCore()
    {
        // With WebWidth 100, maxWidth is 80 and xOffset is 40, so the lines are placed at offsets
        // -40 and 40. Each runs from y = -Length/2 to Length/2.
        var maxWidth = WebWidth * 0.8;
        var xOffset = maxWidth / 2;
        var halfLength = Length / 2;
        var p1 = new Point2d(0, -halfLength);
        var p2 = new Point2d(0, halfLength);
        var line = new Line2d(p1, p2);
        // A second Line2d with the same endpoints gives each punch its own line object.
        var line2 = new Line2d(p1, p2);
        yield return new StudOperationPunch(StudProfileFace.Web, -xOffset, line);
        yield return new StudOperationPunch(StudProfileFace.Web, xOffset, line2);
    }

    public override void Scale(double factor)
    {
        Length *= factor;
        WebWidth *= factor;
        base.Scale(factor);
    }
}
