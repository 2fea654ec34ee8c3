/*
 * Turns a pick of members into one composite command that removes their assemblies. The picks are
 * grouped by structure id, and each group adds one RemoveAssemblies entry carrying that
 * structure's distinct assembly ids.
 */
using System;
using System.Linq;
using Rhino.Commands;
using RenraNex.Commands;
using RenraNex.Assemblies;
using RenraNexRhino.Data;
using RenraNex.Commands.Assemblies;

namespace RenraNexRhino.Commands.Assembly
{
	[System.Runtime.InteropServices.Guid("69107C2E-E56F-4512-ACF6-3F5F92B28338")]
	public class DeleteAssemblies_Command : RenraNexRhinoCommand
	{
		public DeleteAssemblies_Command()
		{
			Instance = this;
		}

		public static DeleteAssemblies_Command Instance { get; private set; }

		public override string EnglishName => "SFDeleteAssemblies";

		protected override Result CreateCommand(Rhino.RhinoDoc doc, RunMode mode, out ICommand command)
		{
			command = null;
			var prompt = "Select at least one member from each assembly to delete";
			var result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var pairs);
			if (result != Result.Success)
				return result;

			// Grouping keeps each RemoveAssemblies scoped to one structure. For example, three
			// members in assemblies A, A and B of structure S give one entry for S with ids [A,
			// B].
			var pairsByStructure = pairs.GroupBy(m => m.RenraNexObject.StructureId);

			var compositeCommands = new CompositeCommand();
			foreach(var pairByStructure in pairsByStructure)
			{
				var assemblyIDs = pairByStructure.Select(m => m.RenraNexObject.AssemblyId).Distinct();
				compositeCommands.Add(new RemoveAssemblies(pairByStructure.Key, assemblyIDs.ToList()));
			}

			command = compositeCommands;

			return Result.Success;
		}
	}
}
