/*
 * Runs the edge strategy on each halfedge in the pack face's side A run of continuous colinear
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
[JsonDerivedType(typeof(SideAMember), "RenraNex.Regions.Strategies.Packs.Decorators.SideAMember")]
public class SideAMember : PackEdgeMemberDecoratorBase
{
	public SideAMember(IPack childPack, IEdgeStrategy strategy)
		: base(childPack, strategy)
	{
	}

	/// <summary>
	/// Side A halfedges themselves, not their twins; SideATwinMember handles the opposite side.
	/// </summary>
	protected override IEnumerable<HalfEdge2d> GetHalfedges(PackFace packFace, IRegionBuilder rb)
	{
		return packFace.SideA.GetContinuousColinearHalfedges();
	}
}
