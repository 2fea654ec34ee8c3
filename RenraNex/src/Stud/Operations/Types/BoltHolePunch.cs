/*
 * Describes a single round bolt hole punched at the centre of the stud web. Radius is its one
 * dimension, and Scale resizes it before the base scales.
 */
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.Operations.Types;

/// <summary>
/// A punch that represents a bolt hole on the web of a Stud
/// </summary>
[Serializable]
[JsonDerivedType(typeof(BoltHolePunch), "RenraNex.Stud.Operations.Types.BoltHolePunch")]
public class BoltHolePunch : RenraNex.Operations.Machine1dPunchType, IOffsetWebHolesPunch
{
    public double Radius { get; set; }

    [JsonConstructor]
    public BoltHolePunch(double radius, string name, string fabricationName) : base(name, fabricationName)
    {
        Radius = radius;
    }
    /// <summary>
    /// Uses the fixed name "Bolt" when no name is given.
    /// </summary>
    public BoltHolePunch(double radius, string fabricationName) : this(radius, "Bolt", fabricationName) { }

    /// <summary>
    /// Holds a single zero offset: the one hole sits at location 0, which matches the shape built
    /// below.
    /// </summary>
    [JsonIgnore]
    public System.Collections.Generic.IEnumerable<double> Offsets => new[] { 0.0 };

    protected override System.Collections.Generic.IEnumerable<RenraNex.Operations.IFeatureFaceShape> BuildShapesCore()
    {
        yield return new RenraNex.Stud.Operations.StudOperationPunch(RenraNex.Stud.StudProfileFace.Web, 0, new STUDIO.Core.Geometry.Circle2d(STUDIO.Core.Geometry.Point2d.Origin, Radius));
    }

    public override void Scale(double factor)
    {
        Radius *= factor;
        base.Scale(factor);
    }
}
