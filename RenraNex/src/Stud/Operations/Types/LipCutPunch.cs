/*
 * Describes a lip cut as a centred rectangle, LipWidth across and Length along, punched at offset
 * 0 on each chosen lip face. The JSON constructor checks the lip faces and stores them. The other
 * constructors all lead into it, and those without a name take one from GetName. BuildShapesCore
 * yields one punch per entry in LipSides. Scale multiplies both dimensions and then passes the
 * factor to the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

using RenraNex.Operations;

using STUDIO.Core.Geometry;
using STUDIO.Core.GeometryGraph;

namespace RenraNex.Stud.Operations.Types;

[Serializable]
[JsonDerivedType(typeof(LipCutPunch), "RenraNex.Stud.Operations.Types.LipCutPunch")]
public class LipCutPunch : Machine1dPunchType
{
    public double Length { get; set; }

    public double LipWidth { get; set; }

    public IEnumerable<StudProfileFace> LipSides { get; set; }

    [JsonConstructor]
    public LipCutPunch(
        double length,
        double lipWidth,
        IEnumerable<StudProfileFace> lipSides,
        string fabricationName,
        string name) : base(name, fabricationName)
    {
        // A null or empty sequence falls back to both lips, so shape building always has at least
        // one face.
        if (lipSides is null || !lipSides.Any()) lipSides = [StudProfileFace.LeftLip, StudProfileFace.RightLip];

        // Any face other than the two lips is rejected here, before any property is set.
        if (lipSides.Any(lip => lip != StudProfileFace.LeftLip && lip != StudProfileFace.RightLip))
            throw new ArgumentException("Can only create lip cut on a lip face");

        Length = length;
        LipWidth = lipWidth;

        LipSides = lipSides;
    }

    /// <summary>
    /// GetName runs before the JSON constructor's fallback, so an empty lipSides throws here
    /// instead of defaulting to both lips.
    /// </summary>
    public LipCutPunch(
        double length,
        double lipWidth,
        IEnumerable<StudProfileFace> lipSides,
        string fabricationName) : this(length, lipWidth, lipSides, fabricationName, GetName(lipSides))
    {
    }

    public LipCutPunch(
        double length,
        double lipWidth,
        string fabricationName) : this(length, lipWidth, [StudProfileFace.LeftLip, StudProfileFace.RightLip], fabricationName)
    {
    }

    public LipCutPunch(
        double length,
        double lipWidth,
        StudProfileFace lipSide,
        string fabricationName) : this(length, lipWidth, [lipSide], fabricationName)
    {
    }

    private static string GetName(IEnumerable<StudProfileFace> s)
    {
        var left = s.Contains(StudProfileFace.LeftLip);
        var right = s.Contains(StudProfileFace.RightLip);

        // For example, {RightLip} gives "LipCutRight", {LeftLip, RightLip} gives "LipCut", and a
        // set with neither lip throws.
        return left ? right ? "LipCut" : "LipCutLeft" : right ? "LipCutRight" : throw new ArgumentException("Lip cut punch must have at least one lip side");
    }

    protected override IEnumerable<IFeatureFaceShape> BuildShapesCore()
    {
        // Duplicate entries give duplicate punches: [LeftLip, LeftLip] yields two identical shapes
        // on the left lip.
        return LipSides.SelectMany(CreatePunchesOnSide);
    }

    private IEnumerable<IFeatureFaceShape> CreatePunchesOnSide(StudProfileFace lip)
    {
        if (lip != StudProfileFace.LeftLip && lip != StudProfileFace.RightLip)
            throw new ArgumentException("Can only create lip cut on a lip face");

        // With LipWidth 40 and Length 10, the rectangle spans x from -20 to 20 and y from -5 to 5
        // around the origin.
        var x = new Domain(-LipWidth / 2, LipWidth / 2);
        var y = new Domain(-Length / 2, Length / 2);
        var r = new Rectangle2d(Point2d.Origin, Vector2d.WorldX, x, y);
        yield return new StudOperationPunch(lip, 0, r);
    }

    public override void Scale(double factor)
    {
        Length *= factor;
        LipWidth *= factor;
        base.Scale(factor);
    }
}
