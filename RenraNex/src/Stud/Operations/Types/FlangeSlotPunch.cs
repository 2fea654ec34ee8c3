/*
 * Describes a rectangular slot of Height by Width punched on both flanges at the same
 * VerticalOffset; unlike the other flange punches, it offers no choice of side. Scale multiplies
 * all three values before the base scales.
 */
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;

namespace RenraNex.Stud.Operations.Types;

/// <summary>
/// A punch that represents a slot (rectangle) on both flanges of a stud
/// </summary>
[Serializable]
[JsonDerivedType(typeof(FlangeSlotPunch), "RenraNex.Stud.Operations.Types.FlangeSlotPunch")]
public class FlangeSlotPunch : RenraNex.Operations.Machine1dPunchType, IFlangeHolePunch
{
    public double VerticalOffset { get; set; }
    public double Height { get; set; }
    public double Width { get; set; }
    /// <summary>
    /// Holds a single entry, the one slot centre at VerticalOffset, recomputed on each read and
    /// never serialized.
    /// </summary>
    [JsonIgnore]
    public System.Collections.Generic.IEnumerable<double> FlangeHoleCenterLocations => new[] { VerticalOffset };

    [JsonConstructor]
    public FlangeSlotPunch(
        double verticalOffset, 
        double height, 
        double width, 
        string fabricationName, 
        string name) : base(name, fabricationName)
    {
        VerticalOffset = verticalOffset;
        Height         = height;
        Width          = width;
    }

    /// <summary>
    /// Uses the fixed name "FlangeSlot".
    /// </summary>
    public FlangeSlotPunch(double verticalOffset, double height, double width, string fabricationName)
    : this(verticalOffset, height, width, fabricationName, "FlangeSlot")
    { }

    protected override System.Collections.Generic.IEnumerable<RenraNex.Operations.IFeatureFaceShape> BuildShapesCore()
    {
        // Height goes in the rectangle's first domain and Width in its second; Height 10 and Width
        // 30 give [-5, 5] by [-15, 15].
        var     yDomain = new Domain(-Width  / 2, Width  / 2);
        var     xDomain = new Domain(-Height / 2, Height / 2);
        
        // VerticalOffset is the face location, which StudOperationPunch.FaceOffset negates on
        // LeftFlange, so 25 gives -25 there and 25 on the right flange.
        yield return new RenraNex.Stud.Operations.StudOperationPunch(RenraNex.Stud.StudProfileFace.LeftFlange, VerticalOffset
                                                    ,
                                                    new Rectangle2d(Point2d.Origin, Vector2d.WorldX, xDomain.Duplicate(),
                                                                yDomain.Duplicate()));
        yield return new RenraNex.Stud.Operations.StudOperationPunch(RenraNex.Stud.StudProfileFace.RightFlange, VerticalOffset,
                                                    new Rectangle2d(Point2d.Origin, 
                                                                    Vector2d.WorldX, 
                                                                    xDomain.Duplicate(),
                                                                    yDomain.Duplicate()));
    }

    public override void Scale(double factor)
    {
        VerticalOffset *= factor;
        Height *= factor;
        Width *= factor;
        base.Scale(factor);
    }
}
