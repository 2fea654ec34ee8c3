/*
 * Subscribes to Rhino application, document, command, object and layer events and feeds them into
 * the base control-mode event manager. Command begin and end open and commit a sync session that
 * collects control add, delete and modify events. A non-merge document open resets the mode and
 * holds a session while suppressing object events. Selection, visibility and layer changes go to
 * ControlModeService as state changes. Each executed project command registers a Rhino custom undo
 * entry so that Rhino's undo and redo drive CommandManager.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using RenraNex.Commands;
using RenraNex.Projects;
using RenraNex.Rhino.Data;
using RenraNex.UI.ViewModels.Services.ControlModes;
using RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Rhino.UI.Services.ControlModes
{
    public class RhinoControlModeEventManager : ControlModeEventManager<RhinoDoc, RhinoObject, Guid>
    {
        /// <summary>
        /// True between BeginOpenDocument and EndOpenDocument of a non-merge open; object add,
        /// delete and replace events in that window are dropped.
        /// </summary>
        private bool _docIsLoading;
        public RhinoControlModeEventManager(RhinoViewModel viewModel)
            : base(viewModel)
        {
        }

        /// <summary>
        /// Command begin and end during Rhino undo or redo are ignored, so no session opens or
        /// commits for them; project state is stepped through OnCustomUndo instead.
        /// </summary>
        private bool UndoOrRedoActive(RhinoDoc doc)
        {
            return doc.UndoActive || doc.RedoActive;
        }

        /// <summary>
        /// The handlers are attached to static events, so each Initialize must be matched by
        /// Shutdown. Calling Initialize twice would attach every handler twice.
        /// </summary>
        public override void Initialize(RhinoDoc doc)
        {
            base.Initialize(doc);

            //app events
            RhinoApp.Idle += OnIdle;

            // doc events
            RhinoDoc.NewDocument += NewDocument;

            Command.BeginCommand += OnBeginCommand;
            Command.EndCommand += OnEndCommand;

            RhinoDoc.BeginOpenDocument += OnBeginOpenDocument;
            RhinoDoc.EndOpenDocument += OnEndOpenDocument;

            RhinoDoc.CloseDocument += OnCloseDocument;

            // object events
            RhinoDoc.AddRhinoObject += OnAdd;
            RhinoDoc.DeleteRhinoObject += OnDelete;
            RhinoDoc.ReplaceRhinoObject += OnReplace;
            RhinoDoc.UndeleteRhinoObject += OnUndelete;

            RhinoDoc.SelectObjects += SelectObjects;
            RhinoDoc.DeselectObjects += DeselectObjects;
            RhinoDoc.DeselectAllObjects += DeselectAllObjects;

            //object events with ambiguous behaviors
            RhinoDoc.ModifyObjectAttributes += OnModifyObjectAttributes;

            //layer table events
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

            // object events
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

        #region doc events

        private void NewDocument(object sender, DocumentEventArgs e)
        {
        }

        private void OnBeginOpenDocument(object sender, DocumentOpenEventArgs e)
        {
            // Merges keep the current session and document state untouched, and object events
            // still register while merging.
            if (e.Merge)
                return;

            _docIsLoading = true;

            // abort any active session before switching docs
            _session?.Cancel();

            // refresh the cache
            base.BeginSyncSession(e.Document);

            // Resetting the control mode
            base.ControlModeService.Reset(e.Document);
        }

        private void OnEndOpenDocument(object sender, DocumentOpenEventArgs e)
        {
            if (e.Merge)
                return;

            // The flag is cleared before committing, so object events fired after this point reach
            // the session again.
            _docIsLoading = false;

            // apply all loaded operations AFTER the refresh
            base.CommitSyncSession();

            // relink existing data
            RelinkAllData();
        }

        private void OnCloseDocument(object sender, DocumentEventArgs e)
        {
            _session?.Cancel();
        }


        /// <summary>
        /// Runs on every idle pass. A redraw is requested each time, whether or not the display
        /// refresh changed anything.
        /// </summary>
        private void OnIdle(object sender, EventArgs e)
        {
            var doc = RhinoDoc.ActiveDoc;
            if (doc == null)
                return;

            // need to refresh the appearance of the RenraNex objects when the mode changes etc
            ControlModeService.RefreshDisplay(doc, false);

            doc.Views.Redraw();
        }

        #endregion doc events


        #region command events

        private void OnBeginCommand(object sender, CommandEventArgs e)
        {
            if (UndoOrRedoActive(e.Document))
                return;

            // An existing session is reused rather than replaced.
            if (_session == null)
                BeginSyncSession(e.Document);
        }

        private void OnEndCommand(object sender, CommandEventArgs e)
        {
            if (UndoOrRedoActive(e.Document))
                return;

            // Collected control events are applied first; relinking then rebinds every object's
            // user data to the active project.
            CommitSyncSession();

            // will be detected as changed
            RelinkAllData();
        }

        /// <summary>
        /// CreatedByRedo selects between CommandManager Redo and Undo. Registering a new custom
        /// undo entry with the same Tag each time keeps the step available for the next undo or
        /// redo.
        /// </summary>
        public void OnCustomUndo(object sender, CustomUndoEventArgs e)
        {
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
            // Only fresh executions add an undo entry; other execution types pass straight to the
            // base handler. The entry goes on the active document.
            if (e.ExecutionType == CommandExecutionType.Execute)
                RhinoDoc.ActiveDoc.AddCustomUndoEvent("RenraNexCommand", OnCustomUndo);

            base.OnCommandExecuted(sender, e);
        }
        #endregion command events

        private void RelinkAllData()
        {
            // within a command/undo changes may not be detected - need to ensure all objects are
            // bound to project in case of reversion
            var settings = new ObjectEnumeratorSettings() { LockedObjects = true, HiddenObjects = true, DeletedObjects = true, NormalObjects = true };
            var renraNexObjects = RhinoDoc.ActiveDoc.Objects.GetObjectList(settings);

            // Each object may carry several IRenraNexUserData entries, and every one is relinked.
            // The enumerator includes deleted objects, so curves an undo can restore are covered.
            foreach (var rhinoObject in renraNexObjects)
            {
                var renraNexUserData = rhinoObject.Attributes.UserData.OfType<IRenraNexUserData>();
                foreach (var data in renraNexUserData)
                    data.RelinkToProject(_activeProject);
            }
        }

        #region object events

        /// <summary>
        /// Events arriving with no open session, or while a document loads, are discarded rather
        /// than queued.
        /// </summary>
        private void OnAdd(object? sender, RhinoObjectEventArgs e)
        {
            if (_session != null && !_docIsLoading)
                _session.RegisterControlEvent(e.TheObject, ControlChangeType.Add);
        }

        private void OnDelete(object? sender, RhinoObjectEventArgs e)
        {
            if (_session != null && !_docIsLoading)
                _session.RegisterControlEvent(e.TheObject, ControlChangeType.Delete);
        }

        /// <summary>
        /// A replace is recorded against the new object as a Modify.
        /// </summary>
        private void OnReplace(object? sender, RhinoReplaceObjectEventArgs e)
        {
            if (_session != null && !_docIsLoading)
                _session.RegisterControlEvent(e.NewRhinoObject, ControlChangeType.Modify);
        }

        /// <summary>
        /// Undelete is treated as an add, so it is subject to the same session and loading checks.
        /// </summary>
        private void OnUndelete(object? sender, RhinoObjectEventArgs e)
        {
            OnAdd(sender, e);
        }

        /// <summary>
        /// Every object in the document is walked, so the cost grows with document size.
        /// </summary>
        private void DeselectAllObjects(object? sender, RhinoDeselectAllObjectsEventArgs e)
        {
            foreach (var studioObject in e.Document.Objects)
                ControlModeService!.ProcessStateChange(studioObject, state => state.Selected = false);
        }

        private void DeselectObjects(object? sender, RhinoObjectSelectionEventArgs e)
        {
            foreach (var rObject in e.RhinoObjects)
                ControlModeService!.ProcessStateChange(rObject, state => state.Selected = false);
        }

        private void SelectObjects(object? sender, RhinoObjectSelectionEventArgs e)
        {
            foreach (var rObject in e.RhinoObjects)
                ControlModeService!.ProcessStateChange(rObject, state => state.Selected = true);
        }



        /// <summary>
        /// Other attribute changes, such as layer, colour or name, produce nothing here.
        /// </summary>
        private void OnModifyObjectAttributes(object? sender, RhinoModifyObjectAttributesEventArgs e)
        {
            // only if changed
            var wasVisible = e.OldAttributes.Visible;
            var isVisible = e.NewAttributes.Visible;

            if (wasVisible != isVisible)
            {
                ControlModeService.ProcessStateChange(e.RhinoObject, s => s.Visible = isVisible);
            }
        }

        /// <summary>
        /// Handles all object changes within a layer table with a single event handler for all LayerTableEvents.
        /// </summary>
        private void OnLayerTableEvent(object? sender, LayerTableEventArgs e)
        {
            // Additions, deletions and other layer table events are ignored.
            if (e.EventType != LayerTableEventType.Modified) return;

            // The layer is looked up in the view model's document using the event's LayerIndex.
            var doc = ViewModel.PlatformContext;
            var modifiedLayer = doc.Layers[e.LayerIndex];
            // Every object on the layer and its sub-layers takes the visibility value of the layer
            // it sits on.
            foreach (var layer in GetAllSubLayers(modifiedLayer, doc.Layers))
            {
                // The value is copied into a local so that each lambda uses its own layer's
                // visibility.
                var isVisible = layer.IsVisible;
                foreach (var studioObject in doc.Objects.FindByLayer(layer))
                {
                    ControlModeService!.ProcessStateChange(
                        studioObject,
                        state => state.Visible = isVisible);
                }
            }
        }


        /// <summary>
        /// Recursively retrieves all descendant layers of a given layer (DFS + inline yield).
        /// </summary>
        /// <param name="parentLayer">The root layer.</param>
        /// <param name="layerTable">The layer table.</param>
        /// <returns>An iterator over all sub-layers.</returns>
        private IEnumerable<Layer> GetAllSubLayers(Layer parentLayer, LayerTable layerTable)
        {
            // The layer itself is yielded first, then its descendants via a stack; deleted layers
            // and their subtrees are skipped. For A with children B and C, and D under B, the
            // order is A, B, C, D. Each pop scans the whole layer table, so n layers cost about n²
            // checks.
            yield return parentLayer;

            var stack = new Stack<Layer>();
            stack.Push(parentLayer);

            while (stack.Count > 0)
            {
                var current = stack.Pop();

                foreach (var sublayer in layerTable.Where(l =>
                             l.ParentLayerId == current.Id && !l.IsDeleted))
                {
                    yield return sublayer;     // emitted immediately
                    stack.Push(sublayer);      // continue traversal
                }
            }
        }
        #endregion object events

    }
}
