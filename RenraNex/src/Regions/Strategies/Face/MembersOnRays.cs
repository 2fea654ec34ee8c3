/*
 * Turns rays cast across a face into members: every generator yields rays for the face, and each
 * ray becomes an axis initializer that Setup builds and adds to the region builder. LineStrategy,
 * Setup and the two Intersect flags are shared by all rays of one call.
 */
using STUDIO.Core.Conditions.Identifiables;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Utility.Conditions;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Pipeline.Members.AxisInitializers;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face;

[Serializable]
public class MembersOnRays : FaceStrategy
{
	public List<IRayGenerator<Face2d>> Generators { get; set; } = new List<IRayGenerator<Face2d>>();
	public IRayLineStrategy LineStrategy { get; set; }
	public MemberSetup Setup { get; set; }
	public bool IntersectEdges { get; set; } = true;
	public bool IntersectAxes { get; set; } = true;
	/// <summary>
	/// Parameterless constructor for JSON; LineStrategy and Setup stay null until deserialization
	/// fills them.
	/// </summary>
	[JsonConstructor]
	public MembersOnRays()
	{
	}
	public MembersOnRays(List<IRayGenerator<Face2d>> generators, IRayLineStrategy lineStrategy, MemberSetup setup)
	{
		Name = "Members on Face Rays";
		Generators = generators ?? throw new ArgumentNullException(nameof(generators));
		LineStrategy = lineStrategy ?? throw new ArgumentNullException(nameof(lineStrategy));
		Setup = setup ?? throw new ArgumentNullException(nameof(setup));
	}
	public override void Execute(Face2d component, IRegionBuilder rb)
	{
		// Rays are taken generator by generator in list order, and each generator call gets its
		// own context built from the region plane.
		foreach (Ray2d ray in Generators.SelectMany(generator => generator.GetRays(component, new RayGenContext(rb.Region.Plane))))
		{
			// A fresh condition matching only this face's id is handed to each initializer.
			HasId condition = new([component.Id]);
			RayAxisInitializer initializer = new(ray, LineStrategy, IntersectEdges, IntersectAxes, condition);
			Setup.BuildAndAdd(initializer, rb, new());
		}
	}
	/// <summary>
	/// Only the generators and the line strategy are scaled; Setup is left as is.
	/// </summary>
	public override void Scale(double factor)
	{
		foreach (var generator in Generators)
		{
			generator.Scale(factor);
		}
		LineStrategy.Scale(factor);
	}
}
