/*
 * Decorator that stamps attribute copies onto one chosen kind of DCEL component of a pack face,
 * then runs the wrapped pack. ComponentType picks the halfedges or faces through GetComponents,
 * and the attributes are added before the child executes, so the child already sees them.
 */
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using RenraNex.Regions.Pipeline;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Packs.Decorators;

[Serializable]
[JsonDerivedType(typeof(PackAttributor), "RenraNex.Regions.Strategies.Packs.Decorators.PackAttributor")]
public class PackAttributor : PackDecoratorBase
{
	public PackFaceComponentType ComponentType { get; set; }

	public List<ObjectAttribute> ObjectAttributes { get; set; }

	public PackAttributor(IPack childPack, PackFaceComponentType componentType, List<ObjectAttribute> objectAttributes)
		: base(childPack)
	{
		ComponentType = componentType;
		ObjectAttributes = objectAttributes;
	}

	public override void Execute(PackFace packFace, IRegionBuilder rb)
	{
		foreach (IDcelComponent component in GetComponents(packFace, ComponentType))
		{
			// Select re-runs Duplicate for every component, so each component receives its own
			// copies rather than shared ObjectAttribute instances.
			component.Attributes.AddRange(ObjectAttributes.Select((ObjectAttribute a) => a.Duplicate()));
		}

		ChildPack.Execute(packFace, rb);
	}

	/// <summary>
	/// Maps the kind to components: a side's continuous colinear halfedges, their twins or the
	/// faces across those twins, the pack face's ends or their twins, or the face itself. A face
	/// bordering several side halfedges is yielded once per halfedge; unlisted values throw
	/// NotImplementedException.
	/// </summary>
	private static IEnumerable<IDcelComponent> GetComponents(PackFace packFace, PackFaceComponentType component)
	{
		return component switch
		{
			PackFaceComponentType.SideA => packFace.SideA.GetContinuousColinearHalfedges(), 
			PackFaceComponentType.SideATwin => packFace.SideA.GetContinuousColinearHalfedges().Select((STUDIO.Core.Geometry.Subdivision.HalfEdge2d c) => c.Twin), 
			PackFaceComponentType.SideB => packFace.SideB.GetContinuousColinearHalfedges(), 
			PackFaceComponentType.SideBTwin => packFace.SideB.GetContinuousColinearHalfedges().Select((STUDIO.Core.Geometry.Subdivision.HalfEdge2d c) => c.Twin), 
			PackFaceComponentType.Ends => packFace.GetEnds(), 
			PackFaceComponentType.EndTwins => packFace.GetEnds().Select((STUDIO.Core.Geometry.Subdivision.HalfEdge2d c) => c.Twin), 
			PackFaceComponentType.Face => new IDcelComponent[1] { packFace.Face }, 
			PackFaceComponentType.SideATwinFace => packFace.SideA.GetContinuousColinearHalfedges().Select((STUDIO.Core.Geometry.Subdivision.HalfEdge2d c) => c.Twin.IncidentFace), 
			PackFaceComponentType.SideBTwinFace => packFace.SideB.GetContinuousColinearHalfedges().Select((STUDIO.Core.Geometry.Subdivision.HalfEdge2d c) => c.Twin.IncidentFace), 
			_ => throw new NotImplementedException(), 
		};
	}

	public override void Scale(double factor)
	{
		base.Scale(factor);
	}
}
