/*
 * Collects platform control events and explicit commands during one sync session while a delta
 * tracker records project structure changes. On Commit it turns them into project commands, then
 * applies the resulting structure changes back to the control modes. Project-side changes go
 * through the shared CommandManager with history, and platform-side ones through the service's own
 * command history. Dispose commits unless Cancel was called first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling;
using RenraNex.Projects;
using RenraNex.UI.ViewModels.Services.ControlModes.Commands;
using RenraNex.Commands;

namespace RenraNex.UI.ViewModels.Services.ControlModes.Sync
{
    /* ------------------------------------------------------------------ */
    /*  Sync session – bridges project delta events ↔ control modes       */
    /* ------------------------------------------------------------------ */
    internal sealed class SyncSession<TCtx, TCtrl, TId>
            : ISyncSession<TCtrl>, IDisposable
    {
        private readonly ControlModeService<TCtx, TCtrl, TId> _service;
        private readonly RenraNexProject _project;
        private readonly TCtx _doc;
        private readonly ProjectDeltaTracker _sfProjectDeltaTracker;
        private CompositeCommand _explicitCommands;
        private readonly List<(TCtrl control, ControlChangeType type)> _controlEvents = new();
        private bool _committed;
        private bool _canceled;

        public SyncSession(ControlModeService<TCtx, TCtrl, TId> svc,
                           RenraNexProject project,
                           TCtx doc)
        {
            _service = svc;
            _project = project;
            _doc = doc;
            _explicitCommands = new CompositeCommand();
            _sfProjectDeltaTracker = new ProjectDeltaTracker(project);
        }

        /* ---------- public API ---------- */
        public void RegisterControlEvent(TCtrl control, ControlChangeType type)
            => _controlEvents.Add((control, type));

        public void RegisterExplicitCommand(RenraNex.Commands.ICommand command)
        {
            _explicitCommands.Add(command);
        }

        public void Commit()
        {
            if (_committed) return;
            _committed = true;

            // Queued events are handed to the modes first, so the commands they emit next reflect
            // them.
            ProcessControlEvents();

            var commands = _service.ControlModes.Select(m => m.EmitControlChangeCommand(_project, _doc))
                .Concat(new RenraNex.Commands.ICommand[] { _explicitCommands }).OfType<RenraNex.Commands.ICommand>().ToList();
            var cmd = new CompositeCommand(commands);
            CommandManager.Instance.Execute(cmd, addToHistory: true);
            // Runs after the project command, while the tracker is still hooked, so structure
            // events raised during that command are already recorded.
            UpdatePlatform();
        }
        public void Dispose()
        {
            // After Cancel the tracker is already disposed and nothing is committed. A Dispose
            // after Commit calls Commit, which returns at once.
            if (_canceled) return;
            Commit();
            _sfProjectDeltaTracker.Dispose();
        }

        public void Cancel()
        {
            _sfProjectDeltaTracker.Dispose();
            _canceled = true;
        }

        /* ---------- internals ---------- */
        private void ProcessControlEvents()
        {
            foreach (var (control, eventType) in _controlEvents)
                foreach (var mode in _service.ControlModes.Where(m => m.Handles(control)))
                    mode.ProcessControlEvent(control, eventType);
        }

        public void UpdatePlatform()
        {
            var commands = new List<IControlModeCommand<TCtx, TCtrl, TId>>();

            // AddRange enumerates each query immediately, so the ActivationMap changes made by
            // Activate and Deactivate happen here, before total is executed, with activations
            // first, then refreshes, then deactivations.
            commands.AddRange(_sfProjectDeltaTracker.Added.Select(a =>
                _service.Activate(a, _doc)));

            commands.AddRange(_sfProjectDeltaTracker.Replaced.Select(r =>
                _service.Refresh(r, _doc)));

            commands.AddRange(_sfProjectDeltaTracker.Removed.Select(r =>
                _service.Deactivate(r, _doc)));

            var total = new CompositeCommand<TCtx, TCtrl, TId>(commands);
            _service.Execute(total);
        }
    }
}
