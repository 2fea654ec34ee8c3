/*
 * Lets the user pick members and set up to four overrides (member type, priority, X justification
 * and Y justification). It then builds a composite command with one ModifyMembers per structure,
 * carrying edited duplicates of the picked members. Each override starts unset, and only the
 * overrides the user changes are written onto the copies, so untouched properties keep each
 * member's own value. The option loop runs until Enter, and cancelling a prompt ends the command
 * without building anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rhino.Commands;
using Rhino.Input.Custom;
using Rhino.Input;
using RenraNex.Projects;
using STUDIO.Core.Utility.Interfaces;
using RenraNexRhino.Data;
using RenraNex.Members;
using RenraNex.Commands;
using RenraNex.Commands.Structures;

namespace RenraNexRhino.Commands.Member
{
	[System.Runtime.InteropServices.Guid("F6159B76-00F6-47B6-B0DE-74B43CAEA606")]
	public class ModifiyMembers_Command : RenraNexRhinoCommand
	{
		public ModifiyMembers_Command()
		{
			Instance = this;
		}

		public static ModifiyMembers_Command Instance { get; private set; }

		public override string EnglishName => "SFModifyMembers";

		protected override Result CreateCommand(Rhino.RhinoDoc doc, RunMode mode, out RenraNex.Commands.ICommand command)
		{
			command = null;
			var prompt = "Select members to modify";
			var result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var pairs);
			if (result != Result.Success)
				return result;

			var memberTypes = RenraNexProject.ActiveProject.MemberTypes.ToList();
			// Index 0 is a null "none" entry, so list positions match memberTypes and the default
			// leaves the member type alone.
			memberTypes.Insert(0, null);
			var memberType = memberTypes.First();

			// Priority is held as text with the string "null" as its unset marker, so an entered
			// value is only applied once it differs from that marker.
			string defaultPriority = "null";
			string currentPriority = defaultPriority;
			XJustification? defaultXJustification = null;
			XJustification? currentXJustification = defaultXJustification;
			YJustification? defaultYJustification = null;
			YJustification? currentYJustification = defaultYJustification;
			// The leading "none" entry shifts every enum name up by one, so list index i holds
			// name i-1 of Enum.GetNames.
			List<string> xOptions = ["none", .. Enum.GetNames(typeof(XJustification))];
			List<string> yOptions = ["none", .. Enum.GetNames(typeof(YJustification))];

			using (var go = new GetOption())
			{
				go.AcceptNothing(true);
				int indexOption = go.AddOptionList("MemberType", memberTypes.Select(r => r == null ? "none" : RemoveSpecialCharacters(r.Name)), 0);
				var priorityOption = go.AddOption("Priority");
				var xOption = go.AddOptionList("XJustification", xOptions, 0);
				var yOption = go.AddOptionList("YJustification", yOptions, 0);

				go.SetCommandPrompt("Member options");

				while (true)
				{
					var goResult = go.Get();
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
							memberType = memberTypes[currentListIndex];
						}
						else if (currentOption.Index == priorityOption)
						{
							var getString = new Rhino.Input.Custom.GetString();
							getString.SetCommandPrompt("Enter an integer value for priority");
							if (getString.Get() == GetResult.String)
							{
								var stringResult = getString.StringResult();
								// Just for validation
								if (int.TryParse(stringResult, out _))
									currentPriority = stringResult;
							}
							else
								return Result.Failure;
						}
						else if (currentOption.Index == xOption)
						{
							var currentListIndex = currentOption.CurrentListOptionIndex;
							// Choosing "none" (index 0) keeps whatever justification is already
							// set.
							if (currentListIndex != 0)
							{
								var selectedXText = xOptions[currentListIndex];
								// The name is read back from xOptions and parsed, so picking list
								// index 1 yields the first XJustification value.
								currentXJustification = (XJustification)Enum.Parse(typeof(XJustification), selectedXText);
							}
						}
						else if (currentOption.Index == yOption)
						{
							var currentListIndex = currentOption.CurrentListOptionIndex;
							if (currentListIndex != 0)
							{
								var selectedYText = yOptions[currentListIndex];
								currentYJustification = (YJustification)Enum.Parse(typeof(YJustification), selectedYText);
							}
						}
					}
				}
			}

			var compositeCommands = new RenraNex.Commands.CompositeCommand();

			foreach (var pairsByStructure in pairs.GroupBy(m => m.RenraNexObject.StructureId))
			{
				var duplicates = pairsByStructure.Select(m => m.RenraNexObject.Duplicate()).ToList();
				foreach (var duplicate in duplicates)
				{
					if (memberType is not null)
					{
						duplicate.MemberTypeId = memberType.Id;
					}
					if (currentPriority != defaultPriority)
					{
						// Parse cannot fail here because only strings that passed TryParse replace
						// the marker.
						duplicate.Priority = int.Parse(currentPriority);
					}
					if (currentXJustification.HasValue)
					{
						duplicate.XJustification = currentXJustification.Value;
					}
					if (currentYJustification.HasValue)
					{
						duplicate.YJustification = currentYJustification.Value;
					}
				}
				compositeCommands.Add(new ModifyMembers(pairsByStructure.Key, duplicates));
			}
			command = compositeCommands;
			return Result.Success;
		}
	}
}
