/*
 * Describes a row of equal circular holes on the web, one centred at each value in Offsets.
 * Offsets is also exposed through IOffsetWebHolesPunch. Scale multiplies the radius and every
 * offset, so the hole spacing scales with the hole size.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RenraNex.Operations;

using STUDIO.Core.Geometry;
using STUDIO.Core.GeometryGraph;

using System.Text.Json.Serialization;

namespace RenraNex.Stud.Operations.Types;

[Serializable]
[JsonDerivedType(typeof(OffsetWebHolesPunch), "RenraNex.Stud.Operations.Types.OffsetWebHolesPunch")]
public class OffsetWebHolesPunch : Machine1dPunchType, IOffsetWebHolesPunch
{
    public double Radius { get; set; }

    public IEnumerable<double> Offsets { get; set; }

    [JsonConstructor]
    public OffsetWebHolesPunch(IEnumerable<double> offsets, double radius, string fabricationName, string name) : base(name, fabricationName)
    {
        Offsets = offsets;
        Radius = radius;
    }

    public OffsetWebHolesPunch(IEnumerable<double> offsets, double radius, string fabricationName) : this(offsets, radius, fabricationName, "WebHoles")
    {
    }

    protected override IEnumerable<IFeatureFaceShape> BuildShapesCore()
    {
        // Each offset gives one circle of the same Radius. An empty Offsets yields no shapes, and
        // a repeated offset yields overlapping duplicates.
        foreach (double offset in Offsets)
        {
            var circle = new Circle2d(Point2d.Origin, Radius);
            yield return new StudOperationPunch(StudProfileFace.Web, offset, circle);
        }
    }

    public override void Scale(double factor)
    {
        // Select is deferred, so Offsets becomes a query over the previous sequence. Each Scale
        // call adds another multiplication, and the values are computed on enumeration.
        Offsets = Offsets.Select(x => x * factor);
        Radius *= factor;
        base.Scale(factor);
    }
}
