/*
 * Abstract punch operation type whose shapes come from a subclass and are cached on first read.
 * Its length is the size of the shapes' bounding rectangle along the world X axis.
 */
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Serialization.Discriminated.Converters;
using System.Text.Json.Serialization;

namespace RenraNex.Operations;

[JsonConverter(typeof(DiscriminatedConverter<Machine1dPunchType>))]
public abstract class Machine1dPunchType : IMachine1dPunchType
{
    [JsonIgnore] private List<IFeatureFaceShape> _cache;

    protected abstract IEnumerable<IFeatureFaceShape> BuildShapesCore();
    public string Name { get; init; }
    public string FabricationName { get; init; }
    [JsonIgnore]
    public virtual IReadOnlyList<IFeatureFaceShape> Shapes => _cache ??= BuildShapesCore().ToList();
    protected Machine1dPunchType(string name, string fabricationName)
    {
        this.Name = name;
        this.FabricationName = fabricationName;
    }
    protected void Invalidate() => _cache = null;
    /// <summary>
    /// Scaling only drops the cache, so the next read of Shapes rebuilds it through
    /// BuildShapesCore. Overrides that change stored sizes must still call Invalidate.
    /// </summary>
    public virtual void Scale(double factor) => Invalidate();
    public Domain GetLengthDomain()
    {
        // Takes the V domain of the rectangle bounding all shape outlines, aligned to the world X
        // axis.
        return Rectangle2d.CreateBoundingRectangle(Shapes.Select(s => s.Shape), Vector2d.WorldX).V;
    }
    public double GetLength() => GetLengthDomain().Size;
}
