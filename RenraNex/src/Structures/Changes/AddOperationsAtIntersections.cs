/*
 * Applies a list of intersection operation generators to a structure, running each generator's
 * Execute on it in list order; an empty list leaves the structure unchanged.
 */
using RenraNex.Commands;
using RenraNex.Members.DetailGenerators;
using System.Collections.Generic;

namespace RenraNex.Structures.Changes
{
	public class AddOperationsAtIntersections : Change<Structure>
	{
		public List<IntersectorOperationGenerator> Generators { get; set; }

		public AddOperationsAtIntersections(List<IntersectorOperationGenerator> generators)
		{
			this.Generators = generators;
		}

		public override void Apply(Structure value)
		{
			foreach (IntersectorOperationGenerator generator in this.Generators)
			{
				generator.Execute(value);
			}
		}
	}
}
