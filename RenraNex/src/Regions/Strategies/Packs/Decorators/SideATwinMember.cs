/*
 * Runs the edge strategy on the twins of side A's continuous colinear halfedges, facing the
 * neighbouring faces, then executes the wrapped pack.
 */
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Edge;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Packs.Decorators;

[Serializable]
[JsonDerivedType(typeof(SideATwinMember), "RenraNex.Regions.Strategies.Packs.Decorators.SideATwinMember")]
public class SideATwinMember : PackEdgeMemberDecoratorBase
{
	public SideATwinMember(IPack childPack, IEdgeStrategy strategy)
		: base(childPack, strategy)
	{
	}

	protected override IEnumerable<HalfEdge2d> GetHalfedges(PackFace packFace, IRegionBuilder rb)
	{
		// Twins whose face is the void are dropped; for example three side halfedges with one on
		// the outer boundary give two twins.
		return from he in packFace.SideA.GetContinuousColinearHalfedges().Select((HalfEdge2d he) => he.Twin)
			where !he.IncidentFace.IsVoid
			select he;
	}
}
