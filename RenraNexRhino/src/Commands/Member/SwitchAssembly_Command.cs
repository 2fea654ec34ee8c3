/*
 * Moves picked members into the assembly of another member chosen in a second pick. It builds one
 * SwitchAssembly per structure, holding the member ids and the target assembly id, inside a
 * composite command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.Input.Custom;
using Rhino.UI;
using RenraNex;
using RenraNex.Model;
using RenraNex.UI;
using RenraNexRhino.Data;
using RenraNex.Commands;
using RenraNex.Members;
using RenraNex.UI.ViewModels.Services.ControlModes;
using RenraNexRhinoPlugIn = RenraNex.RenraNexRhinoPlugIn;
using myCommand = RenraNex.Commands;
using RenraNex.Commands.Members;

namespace RenraNexRhino.Commands.Member
{
	[System.Runtime.InteropServices.Guid("61DD9BE6-3A2A-4AAE-8FEC-4E168D261051")]
	public class SwitchAssembly_Command : RenraNexRhinoCommand
	{
		public SwitchAssembly_Command()
		{
			Instance = this;
		}

		public static SwitchAssembly_Command Instance { get; private set; }

		public override string EnglishName => "SFSwitchMemberAssembly";

		protected override Result CreateCommand(Rhino.RhinoDoc doc, RunMode mode, out RenraNex.Commands.ICommand command)
		{
			command = null;
			var prompt = "Select members to switch assembly";
			var result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var pairs);
			// The first pick is deselected before its result is checked, so the second pick does
			// not start with those members selected, even when the first pick failed.
			foreach (var pair in pairs)
			{
				pair.ControlObject.Select(false);
			}
			if (result != Result.Success)
				return result;

			prompt = "Select an existing member of the assembly to switch to";
			result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 1, out var existing);
			if (result != Result.Success)
				return result;

			// Only the first object of the second pick supplies the target assembly id.
			var newAID = existing.First().RenraNexObject.AssemblyId;

			var pairsByStructure = pairs.GroupBy(m => m.RenraNexObject.StructureId);

			var commands = new List<ICommand>();
			foreach (var pairByStructure in pairsByStructure)
			{
				// Members are grouped by their own structure, and every group gets the same target
				// id.
				commands.Add(new SwitchAssembly(pairByStructure.Key, pairByStructure.Select(m => m.RenraNexObject.Id), newAID));
			}
			command = new RenraNex.Commands.CompositeCommand(commands);
			return Result.Success;
		}
	}
}
