/*
 * Lets the user pick connections and optionally a connection type, then builds a composite command
 * holding one ModifyConnections per structure. The picked objects themselves are not edited. Each
 * one is duplicated, the chosen type id is written onto the copies, and the copies are passed to
 * ModifyConnections with their structure id.
 */
using System;
using System.Linq;
using Rhino.Commands;
using Rhino.Input.Custom;
using Rhino.Input;
using RenraNex.Projects;
using STUDIO.Core.Utility.Interfaces;
using RenraNexRhino.Data;
using RenraNex.Connections;
using RenraNex.Commands;
using RenraNex.Commands.Connections;

namespace RenraNexRhino.Commands.Connections
{
	[System.Runtime.InteropServices.Guid("BF192826-1763-46EC-8F82-B4D7D5D2C469")]
	public class ModifyConnections_Command : RenraNexRhinoCommand
	{
		public ModifyConnections_Command()
		{
			Instance = this;
		}

		public static ModifyConnections_Command Instance { get; private set; }

		public override string EnglishName => "SFModifyConnections";

		protected override Result CreateCommand(Rhino.RhinoDoc doc, RunMode mode, out RenraNex.Commands.ICommand command)
		{
			command = null;
			var prompt = "Select connections to modify";
			var result = new GetConnectionObject().GetRenraNexObjects(prompt, 1, 0, out var pairs);
			if (result != Result.Success)
				return result;

			var connectionTypes = RenraNexProject.ActiveProject.ConnectionTypes.ToList();
			// A null slot at index 0 stands for "none", so list positions line up with
			// connectionTypes and the default leaves each connection's type as it is.
			connectionTypes.Insert(0, null);
			var connectionType = connectionTypes.First();

			using (var go = new GetOption())
			{
				go.AcceptNothing(true);
				int indexOption = go.AddOptionList("ConnectionType", connectionTypes.Select(r => r == null ? "none" : RemoveSpecialCharacters(r.Name)), 0);

				go.SetCommandPrompt("Connection options");

				while (true)
				{
					var goResult = go.Get();
					// Any result other than success, such as the user cancelling, ends the command
					// with that result before any command is built.
					if (go.CommandResult() != Result.Success)
						return go.CommandResult();

					if (goResult == GetResult.Nothing)
						break;
					if (goResult == GetResult.Option)
					{
						var currentOption = go.Option();
						if (currentOption.Index == indexOption)
						{
							var currentListIndex = currentOption.CurrentListOptionIndex;
							connectionType = connectionTypes[currentListIndex];
						}
					}
				}
			}

			var compositeCommands = new CompositeCommand();

			foreach (var pairsByStructure in pairs.GroupBy(m => m.RenraNexObject.StructureId))
			{
				var duplicates = pairsByStructure.Select(m => m.RenraNexObject.Duplicate()).ToList();
				foreach (var duplicate in duplicates)
				{
					// When "none" is chosen, the copies still go to ModifyConnections unchanged.
					if (connectionType is not null)
					{
						duplicate.ConnectionTypeId = connectionType.Id;
					}
				}
				compositeCommands.Add(new ModifyConnections(pairsByStructure.Key, duplicates));
			}
			command = compositeCommands;
			return Result.Success;
		}
	}
}
