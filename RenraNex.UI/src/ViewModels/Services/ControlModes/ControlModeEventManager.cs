/*
 * Ties command-manager events and view-model property changes to the control-mode service. Undo
 * and redo of a command step the control-mode state back or forward, and failures show an Eto
 * error box. A user-settings change forces a display refresh, and active-project changes are
 * tracked. Subclasses open and commit sync sessions; explicit commands are registered only while a
 * session is open.
 */
using System.ComponentModel;
using RenraNex.Commands;
using RenraNex.Projects;
using RenraNex.UI.ViewModels.Services.ControlModes.Sync;
using ICommand = RenraNex.Commands.ICommand;

namespace RenraNex.UI.ViewModels.Services.ControlModes;

public class ControlModeEventManager<TPlatformContext, TPlatformObject, TControlIdentifier>
    : IControlModeEventManager<TPlatformContext>
{
    protected readonly PlatformViewModelBase<TPlatformContext, TPlatformObject, TControlIdentifier> ViewModel;

    protected RenraNexProject? _activeProject;

    protected ISyncSession<TPlatformObject>? _session;

    protected IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> ControlModeService => ViewModel.ControlModeService;

    public ControlModeEventManager(
        PlatformViewModelBase<TPlatformContext, TPlatformObject, TControlIdentifier> viewModel
        )
    {
        ViewModel = viewModel;
        // Captures the project current at construction; later changes arrive through
        // ViewModel_PropertyChanged once Initialize has run.
        SetActiveProject(ViewModel.ActiveProject);
    }

    public virtual void Initialize(TPlatformContext doc)
    {
        CommandManager.OnCommandExecuted += OnCommandExecuted;
        CommandManager.OnCommandFailed += OnCommandFailed;
        // Subscriptions start only in Initialize, so project and settings changes before it are
        // not seen.
        ViewModel.PropertyChanged += ViewModel_PropertyChanged;
    }

    public virtual void Shutdown(TPlatformContext doc)
    {
        CommandManager.OnCommandExecuted -= OnCommandExecuted;
        CommandManager.OnCommandFailed -= OnCommandFailed;
    }

    public void SetActiveProject(RenraNexProject? project)
    {
        _activeProject = project;
    }

    protected void BeginSyncSession(TPlatformContext doc)
    {
        // Needs an active project; the null-forgiving operator passes it on unchecked.
        _session = ControlModeService.BeginSync(ViewModel.ActiveProject!, doc);
    }

    protected void CommitSyncSession()
    {
        // Disposing the session ends it; clearing the field makes later RegisterExplicitCommand
        // calls do nothing.
        _session?.Dispose();
        _session = null;
    }

    public void RegisterExplicitCommand(ICommand command)
    {
        if (_session is null) return;
        _session.RegisterExplicitCommand(command);
    }

    private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ViewModel.ActiveProject))
        {
            SetActiveProject(ViewModel.ActiveProject);
        }

        if (e.PropertyName == nameof(ViewModel.UserSettings))
        {
            // Forced, so the refresh runs even when no mode is marked dirty.
            ControlModeService.RefreshDisplay(ViewModel.PlatformContext, true);
        }
    }

    protected virtual void OnCommandExecuted(object sender, CommandExecutedEventArgs e)
    {
        // Only undo and redo move control-mode state; other execution types are ignored here.
        switch (e.ExecutionType)
        {
            case CommandExecutionType.Undo:
                ControlModeService.UndoState();
                break;

            case CommandExecutionType.Redo:
                ControlModeService.RedoState();
                break;
        }
    }

    private void OnCommandFailed(string msg)
    {
        // Shows the failure message in a modal error box titled with the product name.
        Eto.Forms.MessageBox.Show(msg, "RenraNex", Eto.Forms.MessageBoxType.Error);
    }
}
