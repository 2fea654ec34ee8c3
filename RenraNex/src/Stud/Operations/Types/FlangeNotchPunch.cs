/*
 * Describes a full notch across one or both flanges, cutting each chosen flange together with the
 * lip beside it. The JSON constructor rejects non-flange sides; the other two overloads name the
 * punch through GetName, which needs at least one flange. BuildShapesCore turns each side into two
 * centred rectangles, flange first and then lip, and Scale multiplies Length, FlangeHeight and
 * LipWidth before the base scales.
 */
using System;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;

namespace RenraNex.Stud.Operations.Types;

/// <summary>
/// A punch that represents a notch or distortion on one (or both) stud flanges. Full length of flange and 
/// corresponding lip.
/// </summary>
[Serializable]
[JsonDerivedType(typeof(FlangeNotchPunch), "RenraNex.Stud.Operations.Types.FlangeNotchPunch")]
public class FlangeNotchPunch : RenraNex.Operations.Machine1dPunchType
{
    public double Length { get; set; }
    public double FlangeHeight { get; set; }
    public double LipWidth { get; set; }
    public System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> FlangeSides { get; set; }

    [JsonConstructor]
    public FlangeNotchPunch(
        double length,
        double flangeHeight,
        double lipWidth,
        System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> flangeSides,
        string fabricationName,
        string name) : base(name, fabricationName)
    {
        // An empty set passes this check, and the punch then builds no shapes.
        if (flangeSides.Any(flange => flange is not RenraNex.Stud.StudProfileFace.LeftFlange and not RenraNex.Stud.StudProfileFace.RightFlange))
            throw new System.ArgumentException("Can only create Flange Notch on a flange face");
        
        Length       = length;
        FlangeHeight = flangeHeight;
        LipWidth     = lipWidth;
        FlangeSides = flangeSides;
    }

    /// <summary>
    /// Wraps the single side in an array; LeftFlange alone is named "FlangeNotchLeft".
    /// </summary>
    public FlangeNotchPunch(double length, double flangeHeight, double lipWidth, RenraNex.Stud.StudProfileFace flangeSide, string fabricationName)
        : this(length, flangeHeight, lipWidth, new []{flangeSide}, fabricationName) {}

    public FlangeNotchPunch(double length, double flangeHeight, double lipWidth, System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> flangeSides, string fabricationName)
    : this(length, flangeHeight, lipWidth, flangeSides, fabricationName, GetName(flangeSides))
    {}

    /// <summary>
    /// Both flanges give "FlangeNotch", left only gives "FlangeNotchLeft", right only gives
    /// "FlangeNotchRight", and a set with neither throws.
    /// </summary>
    static string GetName(System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> s)
    {
        bool left  = s.Contains(RenraNex.Stud.StudProfileFace.LeftFlange);
        bool right = s.Contains(RenraNex.Stud.StudProfileFace.RightFlange);
        return left 
            ? right 
                ? "FlangeNotch" 
                : "FlangeNotchLeft" 
            : right 
                ? "FlangeNotchRight"  
                : throw new System.ArgumentException("FlangeNotchPunch must have at least one flange side");

    }
    
    protected override System.Collections.Generic.IEnumerable<RenraNex.Operations.IFeatureFaceShape> BuildShapesCore()
    {
        // Each listed side contributes its flange and lip rectangles in turn, so both flanges give
        // four punches: left flange, left lip, right flange, right lip.
        return FlangeSides.SelectMany(CreatePunchesOnSide);
    }

    private System.Collections.Generic.IEnumerable<RenraNex.Operations.IFeatureFaceShape> CreatePunchesOnSide(RenraNex.Stud.StudProfileFace
                                                        flange)
    {
        // Rechecked because FlangeSides can be reassigned after construction.
        if (flange != RenraNex.Stud.StudProfileFace.LeftFlange && flange != RenraNex.Stud.StudProfileFace.RightFlange)
            throw new System.ArgumentException("Can only create Flange Notch on a flange");
        
        // Pairs the flange with the lip on the same side; after the check above, anything other
        // than LeftFlange is RightFlange.
        RenraNex.Stud.StudProfileFace lip = flange == RenraNex.Stud.StudProfileFace.LeftFlange ? RenraNex.Stud.StudProfileFace.LeftLip : RenraNex.Stud.StudProfileFace.RightLip;
        // FlangeHeight spans the first domain and Length the second; FlangeHeight 40 and Length 30
        // give [-20, 20] by [-15, 15].
        var flangeDomain = new Domain(-FlangeHeight / 2, FlangeHeight / 2);
        var lengthDomain = new Domain(-Length / 2, Length / 2);
        yield return new RenraNex.Stud.Operations.StudOperationPunch(flange, 0,
            new Rectangle2d(Point2d.Origin, Vector2d.WorldX, flangeDomain, lengthDomain));
        
        var lipDomain    = new Domain(-LipWidth / 2, LipWidth / 2);
        // Builds a fresh length domain so the lip rectangle does not share the instance passed to
        // the flange rectangle.
        lengthDomain = new Domain(-Length / 2, Length / 2);
        yield return new RenraNex.Stud.Operations.StudOperationPunch(lip, 0,
            new Rectangle2d(Point2d.Origin, Vector2d.WorldX, lipDomain, lengthDomain));
        

    }

    public override void Scale(double factor)
    {
        Length *= factor;
        FlangeHeight *= factor;
        LipWidth *= factor;
        base.Scale(factor);
    }
}
