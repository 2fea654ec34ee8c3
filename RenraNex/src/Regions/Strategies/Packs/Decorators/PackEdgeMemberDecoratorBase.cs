/*
 * Base for decorators that run an edge strategy on halfedges each subclass picks from the pack
 * face, then pass the face on to the wrapped pack.
 */
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Edge;
using System.Collections.Generic;

namespace RenraNex.Regions.Strategies.Packs.Decorators;

public abstract class PackEdgeMemberDecoratorBase : PackDecoratorBase
{
	public IEdgeStrategy Strategy { get; set; }

	public PackEdgeMemberDecoratorBase(IPack childPack, IEdgeStrategy strategy)
		: base(childPack)
	{
		Strategy = strategy;
	}

	protected abstract IEnumerable<HalfEdge2d> GetHalfedges(PackFace packFace, IRegionBuilder rb);

	public override void Execute(PackFace packFace, IRegionBuilder rb)
	{
		// Edge members are created before the child pack runs.
		foreach (HalfEdge2d halfedge in GetHalfedges(packFace, rb))
		{
			Strategy.Execute(halfedge, rb);
		}

		base.Execute(packFace, rb);
	}

	public override void Scale(double factor)
	{
		base.Scale(factor);
	}
}
