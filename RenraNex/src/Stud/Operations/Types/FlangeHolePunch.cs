/*
 * Describes a round flange hole of HoleRadius, set at VerticalOffset on one or both flanges. All
 * constructors lead to the JSON constructor, which rejects non-flange sides; the shorter ones
 * default to both flanges and derive the name through GetName. BuildShapesCore yields one circle
 * per listed side at the vertical offset, and Scale resizes the offset and the radius before the
 * base scales.
 */
using System;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.Operations.Types;

/// <summary>
/// A punch that represents a Flange Hole on one or both flanges
/// </summary>
[Serializable]
[JsonDerivedType(typeof(FlangeHolePunch), "RenraNex.Stud.Operations.Types.FlangeHolePunch")]
public class FlangeHolePunch : RenraNex.Operations.Machine1dPunchType, IFlangeHolePunch
{
    public double VerticalOffset { get; set; }
    public double HoleRadius { get; set; }
    public System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> FlangeSides { get; set; }

    [JsonConstructor]
    public FlangeHolePunch(
        double                             verticalOffset,
        double                                 holeRadius,
        System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> flangeSides,
        string                               fabricationName,
        string                               name)
    : base(name, fabricationName)
    {
        // There is no default for an empty set here: an empty set passes this check and the punch
        // builds no holes, while the naming overloads throw on it first.
        if (flangeSides.Any(flange => flange is not RenraNex.Stud.StudProfileFace.LeftFlange
                                      and not RenraNex.Stud.StudProfileFace.RightFlange))
            throw new System.ArgumentException("Can only create Flange Hole on a flange face");
        
        VerticalOffset = verticalOffset;
        HoleRadius = holeRadius;
        FlangeSides = flangeSides;
    }

    public FlangeHolePunch(
        double                               verticalOffset,
        double                               holeRadius,
        System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> flangeSides,
        string                                fabricationName)
    : this(verticalOffset, holeRadius, flangeSides, fabricationName, GetName(flangeSides))
    {}

    /// <summary>
    /// Uses both flanges with the given offset, so the name is "FlangeHole".
    /// </summary>
    public FlangeHolePunch(double verticalOffset, double holeRadius, string fabricationName) 
        : this(verticalOffset, holeRadius, new [] { RenraNex.Stud.StudProfileFace.LeftFlange, RenraNex.Stud.StudProfileFace.RightFlange }, fabricationName) {}

    /// <summary>
    /// Radius-only shortcut: offset 0 on both flanges.
    /// </summary>
    public FlangeHolePunch(double radius, string fabricationName) :
        this(0, radius, new [] { RenraNex.Stud.StudProfileFace.LeftFlange, RenraNex.Stud.StudProfileFace.RightFlange }, fabricationName) {}

    /// <summary>
    /// Both flanges give "FlangeHole", left only gives "FlangeHoleLeft", right only gives
    /// "FlangeHoleRight", and neither throws; only membership is tested.
    /// </summary>
    static string GetName(System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> s)
    {
        bool left  = s.Contains(RenraNex.Stud.StudProfileFace.LeftFlange);
        bool right = s.Contains(RenraNex.Stud.StudProfileFace.RightFlange);
        return left 
            ? right 
                ? "FlangeHole" 
                : "FlangeHoleLeft" 
            : right 
                ? "FlangeHoleRight"  
                : throw new System.ArgumentException("FlangeHolePunch must have at least one flange side");

    }

    protected override System.Collections.Generic.IEnumerable<RenraNex.Operations.IFeatureFaceShape> BuildShapesCore()
    {
        return FlangeSides.SelectMany(CreatePunchesOnSide);
    }

    private System.Collections.Generic.IEnumerable<RenraNex.Operations.IFeatureFaceShape> CreatePunchesOnSide(RenraNex.Stud.StudProfileFace
                                                        flange)
    {
        // Rechecks each side because the public FlangeSides setter bypasses the constructor check.
        if (flange != RenraNex.Stud.StudProfileFace.LeftFlange && flange != RenraNex.Stud.StudProfileFace.RightFlange)
            throw new System.ArgumentException("Can only create Flange hole on a flange");
        
        // VerticalOffset becomes the face location, and StudOperationPunch.FaceOffset negates it
        // on LeftFlange; an offset of 15 lands at -15 on the left flange and 15 on the right.
        yield return new RenraNex.Stud.Operations.StudOperationPunch(flange, VerticalOffset,new STUDIO.Core.Geometry.Circle2d(STUDIO.Core.Geometry.Point2d.Origin, HoleRadius));
    }

    public override void Scale(double factor)
    {
        VerticalOffset *= factor;
        HoleRadius *= factor;
        base.Scale(factor);
    }
}
