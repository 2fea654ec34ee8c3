/*
 * Runs the edge strategy on each halfedge in the pack face's side B run of continuous colinear
 * halfedges, then executes the wrapped pack.
 */
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Edge;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Packs.Decorators;

[Serializable]
[JsonDerivedType(typeof(SideBMember), "RenraNex.Regions.Strategies.Packs.Decorators.SideBMember")]
public class SideBMember : PackEdgeMemberDecoratorBase
{
	public SideBMember(IPack childPack, IEdgeStrategy strategy)
		: base(childPack, strategy)
	{
	}

	/// <summary>
	/// Side B halfedges themselves, not their twins; SideBTwinMember handles the opposite side.
	/// </summary>
	protected override IEnumerable<HalfEdge2d> GetHalfedges(PackFace packFace, IRegionBuilder rb)
	{
		return packFace.SideB.GetContinuousColinearHalfedges();
	}
}
