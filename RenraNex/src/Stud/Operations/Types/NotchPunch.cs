/*
 * Describes a notch as one rectangle on the web, WebWidth across and Length along, centred at
 * offset 0. Scale multiplies both dimensions and then passes the factor to the base.
 */
using System;
using System.Collections.Generic;

using RenraNex.Operations;

using STUDIO.Core.Geometry;
using STUDIO.Core.GeometryGraph;

using System.Text.Json.Serialization;

namespace RenraNex.Stud.Operations.Types;

[Serializable]
[JsonDerivedType(typeof(NotchPunch), "RenraNex.Stud.Operations.Types.NotchPunch")]
public class NotchPunch : Machine1dPunchType
{
    public double Length { get; set; }

    public double WebWidth { get; set; }

    [JsonConstructor]
    public NotchPunch(double length, double webWidth, string fabricationName, string name) : base(name, fabricationName)
    {
        Length = length;
        WebWidth = webWidth;
    }

    public NotchPunch(double length, double webWidth, string fabricationName) : this(length, webWidth, fabricationName, "Notch")
    {
    }

    protected override IEnumerable<IFeatureFaceShape> BuildShapesCore()
    {
        // With WebWidth 90 and Length 30, the rectangle spans x from -45 to 45 and y from -15 to
        // 15.
        var x = new Domain(-WebWidth / 2, WebWidth / 2);
        var y = new Domain(-Length / 2, Length / 2);
        yield return new StudOperationPunch(StudProfileFace.Web, 0, new Rectangle2d(Point2d.Origin, Vector2d.WorldX, x, y));
    }

    public override void Scale(double factor)
    {
        Length *= factor;
        WebWidth *= factor;
        base.Scale(factor);
    }
}
