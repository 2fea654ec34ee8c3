/*
 * Base view model shared by the platform-specific UI layers, holding session state
 * (authentication, active project, tab, loading flag, user settings, selected object) and raising
 * PropertyChanged for each change. The constructor asks the subclass for its control-mode service
 * and subscribes to the static active-project event, so project switches made elsewhere flow back
 * into this view model. InitializeBase copies the active project, restores authentication from a
 * local token, and only when signed in loads user settings and organization. Selection runs from
 * RenraNex objects to platform controls through the service's bindings. UpdateSelection swaps the
 * selected object for the matching instance in the active project.
 */
using System.ComponentModel;
using STUDIO.Auth.Cognito;
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.UI.Utilities;
using RenraNex.UI.ViewModels.Services.ControlModes;

namespace RenraNex.UI.ViewModels;

public abstract class PlatformViewModelBase<TPlatformContext, TPlatformObject, TControlIdentifier>
    : INotifyPropertyChanged, IPlatformViewModel
{
    #region Base Members

    private bool _authenticated;

    private RenraNexProject? _activeProject;

    private int _activeTab;

    private bool _loading;

    private UserSettings? _userSettings;

    private IRenraNexObject? _selectedObject;

    public abstract TPlatformContext PlatformContext { get; }

    public OrganizationInfo OrganizationInfo { get; set; } = null!;

    public event PropertyChangedEventHandler? PropertyChanged;

    public IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> ControlModeService { get; }

    /// <summary>
    /// Called from the base constructor before any subclass constructor body has run, so
    /// implementations cannot rely on fields the subclass sets in its own constructor.
    /// </summary>
    protected abstract IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> CreateControlService();

    /// <summary>
    /// Receives one identifier per bound member, or all bound sub-member identifiers of an assembly
    /// in one call, which may be an empty list.
    /// </summary>
    public abstract void SelectControls(IEnumerable<TControlIdentifier> controlsIds);

    public bool Authenticated
    {
        get => _authenticated;
        set
        {
            if (_authenticated != value)
            {
                _authenticated = value;
                OnPropertyChanged(this, nameof(Authenticated));
            }
        }
    }

    public RenraNexProject? ActiveProject
    {
        get => _activeProject;
        set
        {
            if (_activeProject != value)
            {
                // Writes through to the static RenraNexProject.ActiveProject so other code sees
                // the same project; assigning the current value changes nothing and raises no
                // notification.
                RenraNexProject.ActiveProject = value;
                _activeProject = value;
                OnPropertyChanged(this, nameof(ActiveProject));
            }
        }
    }

    public int ActiveTab
    {
        get => _activeTab;
        set
        {
            if (_activeTab != value)
            {
                _activeTab = value;
                OnPropertyChanged(this, nameof(ActiveTab));
            }
        }
    }

    public bool Loading
    {
        get => _loading;
        set
        {
            if (_loading != value)
            {
                _loading = value;
                OnPropertyChanged(this, nameof(Loading));
            }
        }
    }

    public UserSettings? UserSettings
    {
        get => _userSettings;
        set
        {
            if (_userSettings != value)
            {
                _userSettings = value;
                OnPropertyChanged(this, nameof(UserSettings));
            }
        }
    }

    public IRenraNexObject? SelectedObject
    {
        get => _selectedObject;
        // No equality check, so every assignment raises PropertyChanged, even of the same
        // instance; UpdateSelection's reassignment therefore always notifies listeners.
        set
        {
            _selectedObject = value;
            OnPropertyChanged(this, nameof(SelectedObject));
        }
    }

    public PlatformViewModelBase()
    {
        ControlModeService = CreateControlService();
        // Keeps this view model's ActiveProject in step with changes made through the static
        // project.
        RenraNexProject.OnActiveProjectChanged += ActiveProject_Changed;
    }

    /// <summary>
    /// Returns true only when the user is authenticated and both settings and organization loaded;
    /// any exception from the auth manager or the loaders yields false instead of propagating.
    /// </summary>
    public async Task<bool> InitializeBase()
    {
        ActiveProject = RenraNexProject.ActiveProject;

        try
        {
            await InitializeAuthManager();
            if (STUDIOAuthenticationManager.Instance.IsAuthenticated())
            {
                await UserSettings.GetUserSettings(this);
                await UserOrganization.GetUserOrganization(this);
                return true;
            }
            else
            {
                return false;
            }
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Virtual hook for subclasses; the base only sets SelectedObject.
    /// </summary>
    public virtual void SetSFObjectSelection(IRenraNexObject panelDisplayObject)
    {
        SelectedObject = panelDisplayObject;
    }

    /// <summary>
    /// Members produce one SelectControls call each; assemblies gather the identifiers of their
    /// bound members into a single call; unbound members and other object types are skipped.
    /// </summary>
    public void SelectRenraNexObjectsInView(IEnumerable<IRenraNexObject> sfObjects)
    {
        foreach (var entry in sfObjects)
        {
            if (entry is Member member)
            {
                if (ControlModeService.TryGetBinding(member, out var binding))
                {
                    if (binding != null)
                    {
                        SelectControls([binding.ControlIdentifier]);
                    }
                }
            }
            else if (entry is IAssembly assembly)
            {
                List<TControlIdentifier> items = [];

                foreach (var subMember in assembly.GetMembers())
                {
                    if (ControlModeService.TryGetBinding(subMember, out var binding))
                    {
                        if (binding != null)
                        {
                            items.Add(binding.ControlIdentifier);
                        }
                    }
                }

                SelectControls(items);
            }
        }
    }

    private void ActiveProject_Changed(object? sender, RenraNexProject oldProject)
    {
        // The previous project passed by the event is not used; the current static project is read
        // again.
        ActiveProject = RenraNexProject.ActiveProject;
    }

    /// <summary>
    /// Without an Eto application instance the event is raised synchronously on the calling thread;
    /// otherwise it is raised on the UI thread through Application.Invoke.
    /// </summary>
    protected void OnPropertyChanged(Object sender, string? identifier)
    {
        var app = Eto.Forms.Application.Instance;
        if (app == null)
        {
            PropertyChanged?.Invoke(sender, new PropertyChangedEventArgs(identifier));
            return;
        }

        app.Invoke(() =>
        {
            PropertyChanged?.Invoke(sender, new PropertyChangedEventArgs(identifier));
        });
    }

    private void AuthManager_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Any property change on the manager re-reads the authentication state; a sender of
        // another type is treated as signed out.
        if (sender is STUDIOAuthenticationManager manager)
        {
            Authenticated = manager.IsAuthenticated();
        }
        else
        {
            Authenticated = false;
        }
    }

    public async Task InitializeAuthManager()
    {
        // The token result is discarded; IsAuthenticated is read below instead.
        _ = await STUDIOAuthenticationManager.Instance.TryAuthFromLocalToken();
        STUDIOAuthenticationManager.Instance.PropertyChanged += AuthManager_PropertyChanged;

        // Sets the initial value, since no manager property change need occur after the
        // subscription.
        Authenticated = STUDIOAuthenticationManager.Instance.IsAuthenticated();
    }

    /// <summary>
    /// Replaces the selected object with the instance from the active project, so the panel shows
    /// current data after the model is rebuilt. Structures, regions and members are matched by
    /// exact type, so their subclasses fall through unchanged; assemblies are matched through
    /// IAssembly.
    /// </summary>
    public void UpdateSelection()
    {
        if (SelectedObject != null)
        {
            try
            {
                var selectedObjectType = SelectedObject.GetType();
                if (selectedObjectType == typeof(Structure))
                {
                    SelectedObject = RenraNexProject.ActiveProject.Structures.Get(((Structure)SelectedObject).Id);
                }
                else if (selectedObjectType == typeof(RenraNex.Regions.Region))
                {
                    // Regions are fetched through the Structures collection and cast back; a
                    // non-region result becomes null through the as-cast.
                    SelectedObject = (RenraNexProject.ActiveProject.Structures.Get((SelectedObject as RenraNex.Regions.Region)!.Id) as RenraNex.Regions.Region)!;
                }
                else if (SelectedObject is IAssembly)
                {
                    // Assemblies are re-fetched through their parent structure's id, then by their
                    // own id.
                    SelectedObject = RenraNexProject.ActiveProject.Structures.Get((SelectedObject as IAssembly)!.Parent.Id).Assemblies.Get(((IAssembly)SelectedObject).Id);
                }
                else if (selectedObjectType == typeof(Member))
                {
                    // Members are found through their StructureId, then by their own id.
                    SelectedObject = RenraNexProject.ActiveProject.Structures.Get(((Member)SelectedObject)!.StructureId).Members.Get(((Member)SelectedObject!).Id);
                }
            }
            catch
            {
                // Any failed lookup, for example when the object no longer exists, clears the
                // selection.
                SelectedObject = null;
            }
        }
    }
    #endregion
}
