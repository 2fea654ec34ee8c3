/*
 * Places members along rays: each generator yields rays over the builder's PSub in the region's
 * plane, and each ray becomes an axis initializer that the member setup builds and adds.
 */
using RenraNex.Regions.Builders;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Pipeline.Members.AxisInitializers;
using RenraNex.Regions.Utility;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Rays;
using STUDIO.Core.Geometry.Intersect.Results;
using STUDIO.Core.Geometry.Rays;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;


namespace RenraNex.Regions.Strategies.PSubs
{
	[Serializable]
	public class MembersOnRays : RegionStrategy
	{
		public IRayLineStrategy LineStrategy { get; set; }

		public bool IntersectEdges { get; set; } = true;

		public bool IntersectAxes { get; set; } = true;

		public MemberSetup Setup { get; set; }

		public List<IRayGenerator<PSub>> Generators { get; set; } = new List<IRayGenerator<PSub>>();

        /// <summary>
        /// Leaves LineStrategy and Setup null and Generators empty, for deserialization to fill in.
        /// </summary>
        [JsonConstructor]
        public MembersOnRays() { }

		public MembersOnRays(List<IRayGenerator<PSub>> generators, IRayLineStrategy lineStrategy, MemberSetup setup)
		{
			Name = "Members on Rays";
			// A null argument throws ArgumentNullException, so an instance built here has all
			// three set.
			this.Generators = generators ?? throw new ArgumentNullException(nameof(generators));
			LineStrategy = lineStrategy ?? throw new ArgumentNullException(nameof(lineStrategy));
			Setup = setup ?? throw new ArgumentNullException(nameof(setup));
		}

		public override void Execute(IRegionBuilder rb)
		{
			// Rays from all generators are chained in generator order, with a new RayGenContext
			// made for each generator.
			foreach (var ray in Generators.SelectMany(generator => generator.GetRays(rb.PSub, new RayGenContext(rb.Region.Plane))))
			{
				var initializer = new RayAxisInitializer(ray, LineStrategy, IntersectEdges, IntersectAxes);
				// Each ray gets its own empty modifier list.
				Setup.BuildAndAdd(initializer, rb, new List<IMemberModifier>());
			}
		}

        /// <summary>
        /// Setup is not scaled here; only the generators and the line strategy are.
        /// </summary>
        public override void Scale(double factor)
        {
			foreach (var generator in Generators)
				generator.Scale(factor);

			LineStrategy.Scale(factor);
        }
    }
}
