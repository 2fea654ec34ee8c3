/*
 * Runs one MemberBestPracticizer, configured by IncludeAssemblyPrefix, over every planar assembly
 * in the structure; assemblies that do not implement IPlanarAssembly are left untouched.
 */
using RenraNex.Commands;
using RenraNex.Assemblies.Helpers;
using RenraNex.Stud.Machines;
using System.Linq;
using RenraNex.Assemblies;

namespace RenraNex.Structures.Changes
{
	public class ApplyBestPractices : Change<Structure>
	{
		public bool IncludeAssemblyPrefix { get; set; }

		public ApplyBestPractices(bool includeAssemblyPrefix)
		{
			this.IncludeAssemblyPrefix = includeAssemblyPrefix;
		}

		public override void Apply(Structure value)
		{
			MemberBestPracticizer practicizer = new MemberBestPracticizer(this.IncludeAssemblyPrefix);

			foreach (var planarAssembly in value.Assemblies.OfType<IPlanarAssembly>())
			{
				practicizer.Apply(planarAssembly);
			}
		}
	}
}
