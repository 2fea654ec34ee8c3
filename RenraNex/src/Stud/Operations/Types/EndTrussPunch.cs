/*
 * Describes the end-of-truss punch set: a centred rectangle on the web, a rectangle on each lip,
 * and a pair of opposed triangles on each flange. That makes seven shapes in all, every one at
 * location 0. Scale multiplies all four dimensions before the base scales.
 */
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;

namespace RenraNex.Stud.Operations.Types;

[Serializable]
[JsonDerivedType(typeof(EndTrussPunch), "RenraNex.Stud.Operations.Types.EndTrussPunch")]
public class EndTrussPunch : RenraNex.Operations.Machine1dPunchType
{
    public double Length { get; set; }
    public double WebWidth { get; set; }
    public double LipWidth { get; set; }
    public double FlangeHeight { get; set; }

    [JsonConstructor]
    public EndTrussPunch(double length, double webWidth, double lipWidth, double flangeHeight, string fabricationName, string name) 
        : base(name, fabricationName)
    {
        Length        = length;
        WebWidth      = webWidth;
        LipWidth      = lipWidth;
        FlangeHeight  = flangeHeight;
    }

    /// <summary>
    /// Uses the fixed name "EndTruss".
    /// </summary>
    public EndTrussPunch(double length, double webWidth, double lipWidth, double flangeHeight, string fabricationName) 
        : this(length, webWidth, lipWidth, flangeHeight, fabricationName, "EndTruss")
    {
    }

    protected override System.Collections.Generic.IEnumerable<RenraNex.Operations.IFeatureFaceShape> BuildShapesCore()
    {
        
        var webDomain = new Domain(-WebWidth / 2, WebWidth / 2);
        var lipDomain = new Domain(-LipWidth / 2, LipWidth / 2);
        // The length domain is the second domain of every rectangle, and the flange triangles
        // below span the same Length in y.
        var lengthDomain = new Domain(-Length / 2, Length / 2);

        yield return new RenraNex.Stud.Operations.StudOperationPunch(RenraNex.Stud.StudProfileFace.Web, 0, new Rectangle2d(
            Point2d.Origin, 
            Vector2d.WorldX,
            webDomain,
            lengthDomain.Duplicate()));

        yield return new RenraNex.Stud.Operations.StudOperationPunch(RenraNex.Stud.StudProfileFace.LeftLip, 0, new Rectangle2d(
            Point2d.Origin, 
            Vector2d.WorldX,
            lipDomain.Duplicate(),
            lengthDomain.Duplicate()));

        yield return new RenraNex.Stud.Operations.StudOperationPunch(RenraNex.Stud.StudProfileFace.RightLip, 0, new Rectangle2d(
            Point2d.Origin, 
            Vector2d.WorldX,
            lipDomain.Duplicate(),
            lengthDomain.Duplicate()));

        // Flanges:
        var x1 = FlangeHeight / 2 - Length / 2;
        // x1 is the tip, Length/2 in from the base at x2 = FlangeHeight/2. With FlangeHeight 40
        // and Length 20, x1 = 10, x2 = 20 and y1 = 10, so the base runs from (20, 10) to (20, -10)
        // and the tip sits at (10, 0).
        var x2 = FlangeHeight / 2;
        var y1 = Length / 2;
        // The first point is repeated at the end to close the outline.
        var topTriangle = new Polyline2d(new System.Collections.Generic.List<Point2d>(capacity: 4)
        {
            new Point2d(x1, 0),
            new Point2d(x2, y1),
            new Point2d(x2, -y1),
            new Point2d(x1, 0),
        });
        
        // Mirrors the top triangle across the y axis, with its base on x = -FlangeHeight/2. When
        // Length exceeds FlangeHeight, x1 is negative, so the two tips pass the centre and the
        // triangles overlap.
        var bottomTriangle = new Polyline2d(new System.Collections.Generic.List<Point2d>(capacity: 4)
        {
            new Point2d(-x1, 0),
            new Point2d(-x2, y1),
            new Point2d(-x2, -y1),
            new Point2d(-x1, 0),
        });

        // Both flanges get the same pair. Duplicate gives each punch its own polyline, and Scale
        // on a punch transforms that shape.
        yield return new RenraNex.Stud.Operations.StudOperationPunch(RenraNex.Stud.StudProfileFace.LeftFlange, 0, topTriangle.Duplicate());
        yield return new RenraNex.Stud.Operations.StudOperationPunch(RenraNex.Stud.StudProfileFace.LeftFlange, 0, bottomTriangle.Duplicate());
        yield return new RenraNex.Stud.Operations.StudOperationPunch(RenraNex.Stud.StudProfileFace.RightFlange, 0, topTriangle.Duplicate());
        yield return new RenraNex.Stud.Operations.StudOperationPunch(RenraNex.Stud.StudProfileFace.RightFlange, 0, bottomTriangle.Duplicate());
    }

    public override void Scale(double factor)
    {
        Length *= factor;
        WebWidth *= factor;
        LipWidth *= factor;
        FlangeHeight *= factor;
        base.Scale(factor);
    }
}
