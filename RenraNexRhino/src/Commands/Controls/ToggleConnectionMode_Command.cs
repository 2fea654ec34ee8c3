/*
 * Toggles connection control mode for each structure touched by the picked components. A structure
 * already in Connection mode has it deactivated, any other has it activated, and the views are
 * redrawn afterwards. The work is done directly in RunCommand, with no RenraNex command object
 * built.
 */
using System;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.UI;
using RenraNex.Structures;
using RenraNex.UI.ViewModels.Services;
using RenraNex.UI.ViewModels.Services.ControlModes;
using RenraNexRhino.Data;
using RenraNexRhino.ObjectButtons.Popups.ButtonView;
using RenraNexRhinoPlugIn = RenraNex.RenraNexRhinoPlugIn;

namespace RenraNexRhino.Commands.Controls
{
	[System.Runtime.InteropServices.Guid("225558C0-8447-4228-A9EC-A12A2CD650D7")]
	public class ToggleConnectionMode_Command : Command
	{
		public ToggleConnectionMode_Command()
		{
			Instance = this;
		}

		public static ToggleConnectionMode_Command Instance { get; private set; }

		public override string EnglishName => "SFToggleConnectionMode";

		protected override Result RunCommand(RhinoDoc doc, RunMode mode)
		{
			var prompt = "Select a component from each structure to toggle Connection Mode";
			var result = new GetRenraNexObject().GetRenraNexObjects(prompt, 1, 0, out var pairs);
			if (result != Result.Success)
				return result;

			// Distinct ids mean that picking several components of one structure toggles it once
			// instead of flipping it back and forth.
			var structureIDs = pairs.Select(pair => pair.Item2.StructureId).Distinct();

			var service = RenraNexRhinoPlugIn.RhinoViewModel.ControlModeService;
			foreach (var structureID in structureIDs)
			{
				if (service.GetActiveModes(structureID).Contains("Connection"))
				{
					//Deactivate Connection mode
					service.DeactivateModeForStructure(structureID, nameof(ControlModeOption.Connection), doc);
				}
				else if (RenraNexRhinoPlugIn.RhinoViewModel.ActiveProject.Structures.TryGet(structureID, out var structure) && structure is not null)
				{
					// Activation needs the structure object, so an id not found in the active
					// project is skipped with no message.
					service.ActivateModeForStructure(structure, nameof(ControlModeOption.Connection), doc);
				}
			}

			RhinoDoc.ActiveDoc.Views.Redraw();

			return Result.Success;
		}
	}
}
