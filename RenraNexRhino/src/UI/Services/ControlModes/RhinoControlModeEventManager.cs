/*
 * Bridges Rhino application and document events to the control mode system. A command's begin
 * event opens a sync session if none exists. Object add, delete, replace and undelete events are
 * registered into that session. The command's end event commits the session and relinks every
 * object's user data to the active project; both begin and end are skipped during undo or redo.
 * Selection, visibility and layer changes become state changes on ControlModeService, and idle
 * refreshes the display. Each executed model command adds a Rhino custom undo event, so Rhino's
 * undo and redo drive CommandManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Commands;
using RenraNex.Projects;
using RenraNex.UI.ViewModels;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using RenraNex.UI.ViewModels.Services.ControlModes;
using RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling;
using CommandExecutedEventArgs = RenraNex.Commands.CommandExecutedEventArgs;

namespace RenraNexRhino.UI.Services.ControlModes;

public class RhinoControlModeEventManager :
	ControlModeEventManager<RhinoDoc, RhinoObject, Guid>
{
	/// <summary>
	/// True between the begin and end of a non-merge document open; object events are ignored while
	/// it is set.
	/// </summary>
	private bool _docIsLoading = false;

	public RhinoControlModeEventManager(RhinoViewModel viewModel) : base(viewModel)
	{
	}

	private bool UndoOrRedoActive(RhinoDoc doc)
	{
		// The command handlers skip these so no session is opened or committed while Rhino undoes
		// or redoes.
		return doc.UndoActive || doc.RedoActive;
	}

	public override void Initialize(RhinoDoc doc)
	{
		// Shutdown must remove exactly these handlers, since the RhinoDoc, RhinoApp and Command
		// events are static and would keep firing into this instance.
		base.Initialize(doc);

		RhinoApp.Idle += OnIdle;
		RhinoDoc.NewDocument += NewDocument;
		Command.BeginCommand += OnBeginCommand;
		Command.EndCommand += OnEndCommand;
		RhinoDoc.BeginOpenDocument += OnBeginOpenDocument;
		RhinoDoc.EndOpenDocument += OnEndOpenDocument;
		RhinoDoc.CloseDocument += OnCloseDocument;

		RhinoDoc.AddRhinoObject += OnAdd;
		RhinoDoc.DeleteRhinoObject += OnDelete;
		RhinoDoc.ReplaceRhinoObject += OnReplace;
		RhinoDoc.UndeleteRhinoObject += OnUndelete;
		RhinoDoc.SelectObjects += SelectObjects;
		RhinoDoc.DeselectObjects += DeselectObjects;
		RhinoDoc.DeselectAllObjects += DeselectAllObjects;
		RhinoDoc.ModifyObjectAttributes += OnModifyObjectAttributes;
		RhinoDoc.LayerTableEvent += OnLayerTableEvent;
	}

	public override void Shutdown(RhinoDoc doc)
	{
		base.Shutdown(doc);

		RhinoApp.Idle -= OnIdle;
		RhinoDoc.NewDocument -= NewDocument;
		Command.BeginCommand -= OnBeginCommand;
		Command.EndCommand -= OnEndCommand;
		RhinoDoc.BeginOpenDocument -= OnBeginOpenDocument;
		RhinoDoc.EndOpenDocument -= OnEndOpenDocument;
		RhinoDoc.CloseDocument -= OnCloseDocument;

		RhinoDoc.AddRhinoObject -= OnAdd;
		RhinoDoc.DeleteRhinoObject -= OnDelete;
		RhinoDoc.ReplaceRhinoObject -= OnReplace;
		RhinoDoc.UndeleteRhinoObject -= OnUndelete;
		RhinoDoc.SelectObjects -= SelectObjects;
		RhinoDoc.DeselectObjects -= DeselectObjects;
		RhinoDoc.DeselectAllObjects -= DeselectAllObjects;
		RhinoDoc.ModifyObjectAttributes -= OnModifyObjectAttributes;
		RhinoDoc.LayerTableEvent -= OnLayerTableEvent;
	}

	private void NewDocument(object sender, DocumentEventArgs e)
	{
	}

	private void OnBeginOpenDocument(object sender, DocumentOpenEventArgs e)
	{
		// A merge leaves the session and control modes alone; only a full open resets them.
		if (e.Merge)
		{
			return;
		}

		_docIsLoading = true;

		// Any pending session is cancelled before a fresh one is begun for the opened document.
		_session?.Cancel();
		BeginSyncSession(e.Document);
		ControlModeService.Reset(e.Document);
	}

	private void OnEndOpenDocument(object sender, DocumentOpenEventArgs e)
	{
		if (e.Merge)
		{
			return;
		}

		_docIsLoading = false;

		// The session opened at the start of loading is committed, then user data is relinked to
		// the active project.
		CommitSyncSession();
		RelinkAllData();
	}

	private void OnCloseDocument(object sender, DocumentEventArgs e)
	{
		_session?.Cancel();
	}

	private void OnIdle(object sender, EventArgs e)
	{
		var doc = RhinoDoc.ActiveDoc;
		if (doc == null)
			return;
		// Runs on every idle with force false, then redraws the views.
		ControlModeService.RefreshDisplay(doc, false);
		doc.Views.Redraw();
	}

	private void OnBeginCommand(object sender, CommandEventArgs e)
	{
		if (UndoOrRedoActive(e.Document))
		{
			return;
		}

		// A session is opened only if none exists, so a command started while one is open reuses
		// it.
		if (_session == null)
		{
			BeginSyncSession(e.Document);
		}
	}

	private void OnEndCommand(object sender, CommandEventArgs e)
	{
		if (UndoOrRedoActive(e.Document))
		{
			return;
		}

		// Commits after every command end that is not undo or redo, then relinks all user data.
		CommitSyncSession();
		RelinkAllData();
	}

	public void OnCustomUndo(object sender, CustomUndoEventArgs e)
	{
		// Each undo or redo re-registers the opposite event with the same tag, so Rhino can keep
		// alternating between CommandManager.Undo and CommandManager.Redo.
		if (e.CreatedByRedo)
		{
			CommandManager.Instance.Redo();
			e.Document.AddCustomUndoEvent("RenraNex_Undo", OnCustomUndo, e.Tag);
		}
		else
		{
			CommandManager.Instance.Undo();
			e.Document.AddCustomUndoEvent("RenraNex_Redo", OnCustomUndo, e.Tag);
		}
	}

	protected override void OnCommandExecuted(object sender, CommandExecutedEventArgs e)
	{
		// Only Do executions add an entry; undo and redo run from OnCustomUndo, which re-registers
		// its own event.
		if (e.ExecutionType == RenraNex.Commands.CommandExecutionType.Do)
		{
			RhinoDoc.ActiveDoc.AddCustomUndoEvent("RenraNexCommand", OnCustomUndo, null);
		}

		base.OnCommandExecuted(sender, e);
	}

	private void RelinkAllData()
	{
		// Deleted objects are included in the relink as well as normal, hidden and locked ones.
		var settings = new ObjectEnumeratorSettings
		{
			LockedObjects = true,
			HiddenObjects = true,
			DeletedObjects = true,
			NormalObjects = true
		};

		// The enumerator settings decide which objects the loop below walks, including hidden and
		// locked ones.
		foreach (var component in RhinoDoc.ActiveDoc.Objects.GetObjectList(settings))
		{
			// Only user data implementing IRenraNexUserData is relinked; other user data on the
			// object is ignored.
			var dataList = component.Attributes.UserData.OfType<Data.IRenraNexUserData >();

			foreach (var linkable in dataList)
			{
				linkable.RelinkToProject(_activeProject);
			}
		}
	}

	private void OnAdd(object sender, RhinoObjectEventArgs e)
	{
		// Events are recorded only inside a session and not while a document is loading.
		if (_session is not null && !_docIsLoading)
		{
			_session.RegisterControlEvent(e.TheObject, ControlChangeType.Add);
		}
	}

	private void OnDelete(object sender, RhinoObjectEventArgs e)
	{
		if (_session is not null && !_docIsLoading)
		{
			_session.RegisterControlEvent(e.TheObject, ControlChangeType.Delete);
		}
	}

	private void OnReplace(object sender, RhinoReplaceObjectEventArgs e)
	{
		if (_session is not null && !_docIsLoading)
		{
			_session.RegisterControlEvent(e.NewRhinoObject, ControlChangeType.Modify);
		}
	}

	private void OnUndelete(object sender, RhinoObjectEventArgs e)
	{
		// An undeleted object is registered as an add.
		OnAdd(sender, e);
	}

	private void DeselectAllObjects(object sender, RhinoDeselectAllObjectsEventArgs e)
	{
		// Deselect-all marks every object in the document as unselected.
		foreach (var rhinoObj in e.Document.Objects)
		{
			ControlModeService.ProcessStateChange(rhinoObj, s => { s.Selected = false; });
		}
	}

	private void DeselectObjects(object sender, RhinoObjectSelectionEventArgs e)
	{
		foreach (var rhinoObj in e.RhinoObjects)
		{
			ControlModeService.ProcessStateChange(rhinoObj, s => { s.Selected = false; });
		}
	}

	private void SelectObjects(object sender, RhinoObjectSelectionEventArgs e)
	{
		foreach (var rhinoObj in e.RhinoObjects)
		{
			ControlModeService.ProcessStateChange(rhinoObj, s => { s.Selected = true; });
		}
	}

	private void OnModifyObjectAttributes(object sender, RhinoModifyObjectAttributesEventArgs e)
	{
		bool oldVisibility = e.OldAttributes.Visible;
		bool newVisibility = e.NewAttributes.Visible;

		// Only a change of Visible triggers a state change; other attribute edits are ignored.
		if (oldVisibility != newVisibility)
		{
			ControlModeService.ProcessStateChange(e.RhinoObject, s => { s.Visible = newVisibility; });
		}
	}

	private void OnLayerTableEvent(object sender, LayerTableEventArgs e)
	{
		// Layer additions, deletions and other layer event types are ignored.
		if (e.EventType != LayerTableEventType.Modified)
		{
			return;
		}

		var doc = ViewModel.PlatformContext;

		var layer = doc.Layers[e.LayerIndex];

		// Every object on the layer and its nested sublayers takes the visibility of the layer it
		// sits on.
		foreach (var sublayer in GetAllSubLayers(layer, doc.Layers))
		{
			// Each layer's own IsVisible is used, so a hidden child under a visible parent still
			// hides its objects.
			bool visible = sublayer.IsVisible;
			foreach (var rhinoObj in doc.Objects.FindByLayer(sublayer))
			{
				ControlModeService.ProcessStateChange(rhinoObj, s => { s.Visible = visible; });
			}
		}
	}

	/// <summary>
	/// Yields the parent, then its descendants using a stack, skipping deleted layers. For A with
	/// children B and C, and D under B, the order is A, B, C, D. Each popped layer rescans the
	/// whole table.
	/// </summary>
	private IEnumerable<Layer> GetAllSubLayers(Layer parentLayer, LayerTable layerTable)
	{
		yield return parentLayer;

		Stack<Layer> stack = new();
		stack.Push(parentLayer);

		while (stack.Count > 0)
		{
			var current = stack.Pop();

			foreach (var sublayer in layerTable.Where(l => l.ParentLayerId == current.Id && !l.IsDeleted))
			{
				yield return sublayer;
				stack.Push(sublayer);
			}
		}
	}
}
