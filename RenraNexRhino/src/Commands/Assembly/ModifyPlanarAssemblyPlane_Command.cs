/*
 * Asks for members and then for three flags, and builds a composite command with one
 * ModifyPlanarAssemblyPlane per distinct assembly in each picked structure. Every entry shares the
 * same FlipX, FlipY and AlignToWorld values. The flags are read from the toggles after the option
 * prompt ends, so the values set at their declarations are overwritten on every path that reaches
 * the grouping.
 */
using System;
using System.Linq;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands.Assemblies;
using RenraNexRhino.Data;

namespace RenraNexRhino.Commands.Assembly
{
	[System.Runtime.InteropServices.Guid("9598F71E-26AD-4C96-B64E-7C72149AF3C8")]
	public class ModifyPlanarAssemblyPlane_Command : RenraNexRhinoCommand
	{
		public ModifyPlanarAssemblyPlane_Command()
		{
			Instance = this;
		}

		public static ModifyPlanarAssemblyPlane_Command Instance { get; private set; }

		public override string EnglishName => "SFModifyPlanarAssemblyPlane";

		protected override Result CreateCommand(Rhino.RhinoDoc doc, RunMode mode, out RenraNex.Commands.ICommand command)
		{
			command = null;
			var prompt = "Select at least one member from each assembly to modify";
			var result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var pairs);
			if (result != Result.Success)
				return result;

			var flipX = true;
			var flipY = false;
			var alignToWorld = false;

			using (var get = new GetOption())
			{
				get.SetCommandPrompt("Options");
				get.AcceptNothing(true);

				var flipXToggle = new OptionToggle(true, "false", "true");
				get.AddOptionToggle("FlipX", ref flipXToggle);

				var flipYToggle = new OptionToggle(false, "false", "true");
				get.AddOptionToggle("FlipY", ref flipYToggle);

				var alignToWorldToggle = new OptionToggle(false, "false", "true");
				get.AddOptionToggle("AlignToWorld", ref alignToWorldToggle);

				GetResult getResult;
				while ((getResult = get.Get()) == GetResult.Option) ;
				if (getResult == GetResult.Cancel)
					return Result.Cancel;

				flipX = flipXToggle.CurrentValue;
				flipY = flipYToggle.CurrentValue;
				alignToWorld = alignToWorldToggle.CurrentValue;
			}

			var pairsByStructure = pairs.GroupBy(m => m.RenraNexObject.StructureId);

			var compositeCommands = new RenraNex.Commands.CompositeCommand();
			foreach (var pairByStructure in pairsByStructure)
			{
				var assemblyIDs = pairByStructure.Select(m => m.RenraNexObject.AssemblyId).Distinct();
				// One entry is added per assembly, so two assemblies in one structure give two
				// commands with the same structure id.
				foreach (var aid in assemblyIDs)
					compositeCommands.Add(new ModifyPlanarAssemblyPlane(pairByStructure.Key, aid, flipX, flipY, alignToWorld));
			}

			command = compositeCommands;

			return Result.Success;
		}
	}
}
