/*
 * Combines a web hole punch and a flange hole punch into one operation. Shapes, Scale and the two
 * interface properties all forward to the two parts. The result can be used wherever either
 * interface is expected.
 */
using System;
using System.Collections.Generic;

using RenraNex.Operations;

using System.Text.Json.Serialization;

namespace RenraNex.Stud.Operations.Types;

[Serializable]
[JsonDerivedType(typeof(WebFlangeCompositePunch), "RenraNex.Stud.Operations.Types.WebFlangeCompositePunch")]
public class WebFlangeCompositePunch : Machine1dPunchType, IOffsetWebHolesPunch, IFlangeHolePunch
{
    public IOffsetWebHolesPunch WebPunch { get; set; }

    public IFlangeHolePunch FlangePunch { get; set; }

    /// <summary>
    /// These explicit members forward to the parts. JsonIgnore keeps them out of the serialised
    /// form, which holds only WebPunch and FlangePunch.
    /// </summary>
    [JsonIgnore]
    double IFlangeHolePunch.VerticalOffset => FlangePunch.VerticalOffset;

    [JsonIgnore]
    IEnumerable<double> IOffsetWebHolesPunch.Offsets => WebPunch.Offsets;

    [JsonConstructor]
    public WebFlangeCompositePunch(string name, string fabricationName, IOffsetWebHolesPunch webPunch, IFlangeHolePunch flangePunch) : base(name, fabricationName)
    {
        WebPunch = webPunch;
        FlangePunch = flangePunch;
    }

    protected override IEnumerable<IFeatureFaceShape> BuildShapesCore()
    {
        // Web shapes come first, then flange shapes. The collection expression reads both Shapes
        // sequences when this method runs.
        return [.. WebPunch.Shapes, .. FlangePunch.Shapes];
    }

    public override void Scale(double factor)
    {
        // The parts are scaled before the base, so their own dimensions change along with this
        // operation.
        WebPunch.Scale(factor);
        FlangePunch.Scale(factor);
        base.Scale(factor);
    }
}
