/*
 * Describes tabs on the web, one open-sided rectangle per value in TabOffsets. Each tab is
 * TabWidth wide and rises TabHeight from its base line. Scale multiplies the offsets and both tab
 * dimensions, then passes the factor to the base.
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
[JsonDerivedType(typeof(WebTabPunch), "RenraNex.Stud.Operations.Types.WebTabPunch")]
public class WebTabPunch : Machine1dPunchType
{
    public IEnumerable<double> TabOffsets { get; set; }

    public double TabWidth { get; set; }

    public double TabHeight { get; set; }

    [JsonConstructor]
    public WebTabPunch(IEnumerable<double> tabOffsets, double tabWidth, double tabHeight, string fabricationName, string name) : base(name, fabricationName)
    {
        TabOffsets = tabOffsets;
        TabWidth = tabWidth;
        TabHeight = tabHeight;
    }

    public WebTabPunch(IEnumerable<double> tabOffsets, double tabWidth, double tabHeight, string fabricationName) : this(tabOffsets, tabWidth, tabHeight, fabricationName, "WebTab")
    {
    }

    protected override IEnumerable<IFeatureFaceShape> BuildShapesCore()
    {
        // An empty TabOffsets yields no shapes, and a repeated offset yields duplicate tabs.
        foreach (double offset in TabOffsets)
        {
            // With TabWidth 20 and TabHeight 8, the points are (10,0), (10,8), (-10,8) and
            // (-10,0). The tab is centred on x = 0 and rises from y = 0.
            Polyline2d tabShape = new([
                new(TabWidth / 2, 0),
                new(TabWidth / 2, TabHeight),
                new(-TabWidth / 2, TabHeight),
                new(-TabWidth / 2, 0)
            ]);

            yield return new StudOperationPunch(StudProfileFace.Web, offset, tabShape);
        }
    }

    public override void Scale(double factor)
    {
        // As with any deferred Select, the scaled offsets are computed on enumeration, and
        // repeated Scale calls stack their factors.
        TabOffsets = TabOffsets.Select(o => o * factor);
        TabWidth *= factor;
        TabHeight *= factor;
        base.Scale(factor);
    }
}
