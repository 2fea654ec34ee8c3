/*
 * Describes a round dimple of Radius punched on the left flange, the right flange or both, with
 * one circle for each chosen flange. All constructors lead to the JSON constructor, which checks
 * that every side is a flange; the others derive the name from the sides through GetName.
 * BuildShapesCore expands FlangeSides into one punch per side, and Scale resizes Radius before the
 * base scales.
 */
using System;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.Operations.Types;

/// <summary>
/// A punch that represents a dimple on one or both flanges of a Stud
/// </summary>
[Serializable]
[JsonDerivedType(typeof(DimplePunch), "RenraNex.Stud.Operations.Types.DimplePunch")]
public class DimplePunch : RenraNex.Operations.Machine1dPunchType, IFlangeHolePunch
{
    public double VerticalOffset { get; set; }

    public double Radius { get; set; }

    public System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> FlangeSides {get; set; }

    /// <summary>
    /// Single-side shortcut with a vertical offset of 0; the name comes from GetName, so LeftFlange
    /// gives "DimpleLeft".
    /// </summary>
    public DimplePunch(double radius, RenraNex.Stud.StudProfileFace flangeSide, string fabricationName)
        : this(radius, new[] {flangeSide}, fabricationName, 0) {}

    [JsonConstructor]
    public DimplePunch(
        double                                   radius,
        System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> flangeSides,
        double                               verticalOffset,
        string                               fabricationName,
        string                               name)
    : base(name, fabricationName)
    {
        // A null or empty set falls back to both flanges, so deserialized data without sides still
        // yields two dimples.
        if (flangeSides is null || !flangeSides.Any())
            flangeSides = new [] { RenraNex.Stud.StudProfileFace.LeftFlange, RenraNex.Stud.StudProfileFace.RightFlange };

        // Any web or lip face is rejected here, before any property is set.
        if (flangeSides.Any(flange => flange is not RenraNex.Stud.StudProfileFace.LeftFlange
                                      and not RenraNex.Stud.StudProfileFace.RightFlange))
            throw new System.ArgumentException("Can only create Dimple on a flange face");

        Radius = radius;
        FlangeSides = flangeSides;
        VerticalOffset = verticalOffset;
    }

    /// <summary>
    /// Computes the name before the JSON constructor runs, so an empty set throws from GetName
    /// instead of reaching the both-flanges fallback.
    /// </summary>
    public DimplePunch(
        double                                 radius,
        System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> flangeSides,
        string                                  fabricationName,
        double                              verticalOffset)
    : this(radius, flangeSides, verticalOffset, fabricationName, GetName(flangeSides))
    {
    }

    public DimplePunch(double radius, string fabricationName)
        : this(radius, new[] { RenraNex.Stud.StudProfileFace.LeftFlange, RenraNex.Stud.StudProfileFace.RightFlange}, fabricationName, 0) {}

    /// <summary>
    /// Both flanges give "Dimple", only the left gives "DimpleLeft", and only the right gives
    /// "DimpleRight"; neither throws. Only membership is tested, so order and repeats do not
    /// matter.
    /// </summary>
    static string GetName(System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> s)
    {
        bool left  = s.Contains(RenraNex.Stud.StudProfileFace.LeftFlange);
        bool right = s.Contains(RenraNex.Stud.StudProfileFace.RightFlange);
        return left 
            ? right 
                ? "Dimple" 
                : "DimpleLeft" 
            : right 
                ? "DimpleRight"  
                : throw new System.ArgumentException("DimplePunch must have at least one flange side");

    }
    
    protected override System.Collections.Generic.IEnumerable<RenraNex.Operations.IFeatureFaceShape> BuildShapesCore()
    {
        // Produces one entry per side, in FlangeSides order; a set that lists a flange twice
        // produces two dimples on it.
        return FlangeSides.SelectMany(CreatePunchesOnSide);
    }
    
    private System.Collections.Generic.IEnumerable<RenraNex.Operations.IFeatureFaceShape> CreatePunchesOnSide(RenraNex.Stud.StudProfileFace
                                                        flange)
    {
        if (flange != RenraNex.Stud.StudProfileFace.LeftFlange && flange != RenraNex.Stud.StudProfileFace.RightFlange)
            throw new System.ArgumentException("Can only create Dimple on a flange face");
        
        // Each dimple is a circle centred on the face origin, at location 0.
        yield return new RenraNex.Stud.Operations.StudOperationPunch(flange, 0, new STUDIO.Core.Geometry.Circle2d(STUDIO.Core.Geometry.Point2d.Origin, Radius));
    }

    public override void Scale(double factor)
    {
        Radius *= factor;
        base.Scale(factor);
    }
}
