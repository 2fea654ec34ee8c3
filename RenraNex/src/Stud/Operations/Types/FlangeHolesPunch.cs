/*
 * Describes a row of equal round holes, with one circle of Radius at each offset on each listed
 * flange, named "FlangeHoles" unless a name is given. The JSON constructor rejects non-flange
 * sides, BuildShapesCore crosses offsets with sides, and Scale rescales the offsets and radius
 * before the base scales.
 */
using System;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.Operations.Types;

[Serializable]
[JsonDerivedType(typeof(FlangeHolesPunch), "RenraNex.Stud.Operations.Types.FlangeHolesPunch")]
public class FlangeHolesPunch : RenraNex.Operations.Machine1dPunchType, IFlangeHolesPunch
{
    public double Radius { get; set; }
    public System.Collections.Generic.IEnumerable<double> Offsets { get; set; }
    public System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> FlangeSides { get; set; }

    [JsonConstructor]
    public FlangeHolesPunch(
                     System.Collections.Generic.IEnumerable<double> offsets,
                     double radius,
                     System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> flangeSides, 
                     string fabricationName,
                     string name) 
        : base(name, fabricationName)
    {
        if (flangeSides.Any(flange => flange is not RenraNex.Stud.StudProfileFace.LeftFlange and not RenraNex.Stud.StudProfileFace.RightFlange))
            throw new System.ArgumentException("Can only create Flange Holes on a flange face");
        
        Offsets = offsets;
        Radius = radius;
        FlangeSides = flangeSides;
    }

    public FlangeHolesPunch(
        System.Collections.Generic.IEnumerable<double>    offsets,
        double                                      radius,
        System.Collections.Generic.IEnumerable<RenraNex.Stud.StudProfileFace> flangeSides,
        string                                fabricationName) : this(offsets, radius, flangeSides, fabricationName, "FlangeHoles")
    {
    }

    protected override System.Collections.Generic.IEnumerable<RenraNex.Operations.IFeatureFaceShape> BuildShapesCore()
    {
        // Offsets form the outer loop, so offsets {10, 20} on both flanges yield left 10, right
        // 10, left 20, right 20. An empty Offsets or side set yields nothing.
        foreach (double offset in Offsets)
            foreach (RenraNex.Stud.StudProfileFace flange in FlangeSides)
                yield return new RenraNex.Stud.Operations.StudOperationPunch(
                    flange,
                    offset,
                    new STUDIO.Core.Geometry.Circle2d(STUDIO.Core.Geometry.Point2d.Origin, Radius));
    }

    public override void Scale(double factor)
    {
        // Select is deferred, so the new Offsets re-reads the previous sequence each time it is
        // enumerated, and each further Scale adds another multiplication.
        Offsets = Offsets.Select(x => x * factor);
        Radius *= factor;
        base.Scale(factor);
    }
}
