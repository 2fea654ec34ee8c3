/*
 * Describes a rectangular dimple slot of Height by Length punched on one or both flanges. Every
 * constructor ends in the JSON constructor, which defaults a null or empty side set to both
 * flanges and rejects non-flange faces; the shorter overloads first name the punch through
 * GetName. BuildShapesCore emits one centred rectangle per listed side, and Scale resizes both
 * dimensions before the base scales.
 */
using System;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.Operations.Types;

/// <summary>
/// A punch that represents a Dimple Slot on one or both flanges of a Stud
/// </summary>
[Serializable]
[JsonDerivedType(typeof(DimpleSlotPunch), "RenraNex.Stud.Operations.Types.DimpleSlotPunch")]
public class DimpleSlotPunch : RenraNex.Operations.Machine1dPunchType, IFlangeHolePunch
{
    public double Height { get; set; }
    public double Length { get; set; }

    public System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> FlangeSides { get; set; }
    /// <summary>
    /// Always 0 and never serialized; the slots are also placed at location 0.
    /// </summary>
    [JsonIgnore]
    public double VerticalOffset => 0;
    
    [JsonConstructor]
    public DimpleSlotPunch(
        double                                   height,
        double                                   length,
        System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> flangeSides,
        string                               fabricationName,
        string                               name)
    : base(name, fabricationName)
    {
        // An empty set reaches this fallback only through deserialization, because the other
        // overloads call GetName first, and GetName throws on a set with neither flange.
        if (flangeSides is null || !flangeSides.Any())
            flangeSides = new [] { RenraNex.Stud.StudProfileFace.LeftFlange, RenraNex.Stud.StudProfileFace.RightFlange };

        if (flangeSides.Any(flange => flange is not RenraNex.Stud.StudProfileFace.LeftFlange
                                      and not RenraNex.Stud.StudProfileFace.RightFlange))
            throw new System.ArgumentException("Can only create Dimple Slot on a flange face");

        Height = height;
        Length = length;
        FlangeSides = flangeSides;
    }

    /// <summary>
    /// The name follows the sides: both give "DimpleSlot", left only gives "DimpleSlotLeft", and
    /// right only gives "DimpleSlotRight".
    /// </summary>
    public DimpleSlotPunch(
        double                                 height,
        double                                 length,
        System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> flangeSides,
        string                                  fabricationName)
    : this(height, length, flangeSides, fabricationName, GetName(flangeSides))
    {
    }

    /// <summary>
    /// Wraps the single side in an array and goes through the naming overload.
    /// </summary>
    public DimpleSlotPunch(
        double height,
        double length,
        RenraNex.Stud.StudProfileFace flangeSide,
        string fabricationName) : this(height, length, new[] { flangeSide }, fabricationName)
    {
    }

    /// <summary>
    /// Uses both flanges, so the name resolves to "DimpleSlot".
    /// </summary>
    public DimpleSlotPunch(double height, double length, string fabricationName)
    : this(height, length, new [] { RenraNex.Stud.StudProfileFace.LeftFlange, RenraNex.Stud.StudProfileFace.RightFlange }, fabricationName)
    {
    }

    /// <summary>
    /// Only membership is tested, so order and repeats in the set do not change the name.
    /// </summary>
    static string GetName(System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> s)
    {
        bool left  = s.Contains(RenraNex.Stud.StudProfileFace.LeftFlange);
        bool right = s.Contains(RenraNex.Stud.StudProfileFace.RightFlange);
        return left 
            ? right 
                ? "DimpleSlot" 
                : "DimpleSlotLeft" 
            : right 
                ? "DimpleSlotRight"  
                : throw new System.ArgumentException("Dimple Slot must have at least one flange side");

    }
    
    protected override System.Collections.Generic.IEnumerable<RenraNex.Operations.IFeatureFaceShape> BuildShapesCore()
    {
        // Flattens the per-side sequences in FlangeSides order; a flange listed twice gets two
        // slots.
        return FlangeSides.SelectMany(CreatePunchesOnSide);
    }
    
    private System.Collections.Generic.IEnumerable<RenraNex.Operations.IFeatureFaceShape> CreatePunchesOnSide(RenraNex.Stud.StudProfileFace
                                                        flange)
    {
        // Repeats the constructor check because FlangeSides has a public setter and can be
        // replaced after construction.
        if (flange != RenraNex.Stud.StudProfileFace.LeftFlange && flange != RenraNex.Stud.StudProfileFace.RightFlange)
            throw new System.ArgumentException("Can only create Dimple Slot on a flange face");

        // The rectangle spans Height in its first domain and Length in its second, both centred on
        // the origin; Height 8 and Length 20 give [-4, 4] by [-10, 10].
        yield return new RenraNex.Stud.Operations.StudOperationPunch(flange, 0, new STUDIO.Core.Geometry.Rectangle2d(
            STUDIO.Core.Geometry.Point2d.Origin, 
            STUDIO.Core.Geometry.Vector2d.WorldX,
            new STUDIO.Core.Geometry.Domain(-Height / 2, Height / 2),
            new STUDIO.Core.Geometry.Domain(-Length / 2, Length / 2)));
    }

    public override void Scale(double factor)
    {
        Height *= factor;
        Length *= factor;
        base.Scale(factor);
    }
}
