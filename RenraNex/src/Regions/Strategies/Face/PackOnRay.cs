/*
 * Places a pack along each ray generated on a face: each ray is turned into a PackFace, positioned
 * using Justification, and the pack then executes on it.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Packs;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face;

[Serializable]
public class PackOnRay : FaceStrategy
{
	public IPack Pack { get; set; }

	public IRayGenerator<Face2d> RayGenerator { get; set; }

	public double Justification { get; set; } = 0.5;

	[JsonConstructor]
	public PackOnRay()
	{
	}

	public PackOnRay(IPack pack, IRayGenerator<Face2d> rayGenerator, double justification)
	{
		base.Name = "Pack on Ray";
		Pack = pack;
		RayGenerator = rayGenerator;
		Justification = justification;
	}

	public override void Execute(Face2d component, IRegionBuilder rb)
	{
		RayGenContext context = new RayGenContext(rb.Region.Plane);
		foreach (Ray2d ray in RayGenerator.GetRays(component, context))
		{
			PackFace packFace = PackFace.FromRay(Pack, rb, ray, Justification);
			// Rays are consumed in generator order; the first ray for which FromRay returns null
			// ends the loop, so later rays get no pack.
			if (packFace != null)
			{
				Pack.Execute(packFace, rb);
				continue;
			}

			break;
		}
	}

	public override void Scale(double factor)
	{
		// Either part may be null, as after the parameterless constructor; a null part is skipped.
		Pack?.Scale(factor);
		RayGenerator?.Scale(factor);
	}
}
