/*
 * Abstract base for region strategies that act on a single Face2d of a subdivision; subclasses
 * override Execute(Face2d, IRegionBuilder) and Scale.
 */
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Component;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face;

/// <summary>
/// The discriminated converter lets a value typed as FaceStrategy round-trip through JSON as its
/// concrete subclass.
/// </summary>
[JsonConverter(typeof(DiscriminatedConverter<FaceStrategy>))]
public abstract class FaceStrategy : ComponentStrategy<Face2d>, IFaceStrategy, IComponentStrategy<Face2d>, IRegionStrategy, RenraNex.Recipes.IStrategy<IRegionBuilder>, RenraNex.Projects.IRenraNexObject, STUDIO.Core.Utility.Interfaces.Identifiable, STUDIO.Core.Utility.Interfaces.IScalable, STUDIO.Core.Utility.Interfaces.INamed, STUDIO.Core.Utility.Interfaces.IAttributable, STUDIO.Core.Geometry.Units.ILengthUnitAware
{
	protected FaceStrategy()
	{
	}
}
