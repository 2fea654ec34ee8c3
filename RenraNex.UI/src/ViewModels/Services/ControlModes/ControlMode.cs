/*
 * Base for one named control mode, keeping bindings in a ControlModeStateStore and turning
 * structure activation, deactivation and refresh into commands that carry binding lists.
 * Subclasses create, update and delete the platform objects. BuildBindings reconciles a
 * structure's current objects with existing bindings and with bindings staged by the last
 * EmitControlChangeCommand. It creates platform objects only for objects found in neither.
 * Platform events reach the change handler or OnStateChange through a RichControlBinding. A dirty
 * flag lets RefreshDisplay skip redraws until bindings, commands or control state have changed.
 */
using System.Text.Json;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Commands;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling;
using RenraNex.UI.ViewModels.Services.ControlModes.Commands;

namespace RenraNex.UI.ViewModels.Services.ControlModes;

/// <summary>
/// Subclasses supply the objects a mode covers and create, update and delete the matching platform
/// objects; this base keeps the bindings and turns structure changes into commands.
/// </summary>
public abstract class ControlMode<TPlatformContext, TSFObject, TPlatformObject, TControlIdentifier>
    : IControlMode<TPlatformContext, TPlatformObject, TControlIdentifier>
    where TSFObject : IRenraNexObject
{
    private readonly IControlChangeHandler<TPlatformContext, TSFObject, TPlatformObject, TControlIdentifier> _controlHandler;

    /// <summary>
    /// Set by binding changes, Activate, Deactivate, Refresh and ProcessControlStateChange; cleared
    /// only after OnRefreshDisplay returns.
    /// </summary>
    private bool _shouldRefreshDisplay = false;

    // StructureId -> SFObjectId -> IControlBinding<TControlIdentifier>
    private Dictionary<Guid, Dictionary<Guid, IControlBinding<TControlIdentifier>>> _stagedBindings = [];

    public ControlMode(string name, IControlChangeHandler<TPlatformContext, TSFObject, TPlatformObject, TControlIdentifier> controlHandler)
    {
        Name = name;
        _controlHandler = controlHandler;
        StateStore = new ControlModeStateStore<TControlIdentifier>();
        // The handler is attached to the store created here; DeserializeState merges into this
        // same store, so the subscription survives loading.
        StateStore.BindingsChanged += HandleBindingsChanged;
    }

    public string Name { get; }

    public ControlModeStateStore<TControlIdentifier> StateStore { get; set; }

    /// <summary>
    /// If the platform object is currently tracked by the control mode, this object can successfully handle it.
    /// </summary>
    public bool Handles(TPlatformObject platformObject)
    {
        // Platform objects that GetBoundRenraNexObject cannot map to an object are not handled,
        // whatever the store holds.
        if (!GetBoundRenraNexObject(platformObject, out var sfObject, out var structureId))
        {
            return false;
        }

        return StateStore.HandlesSFObject(sfObject.Id);
    }

    public bool Handles(Guid sfObjectId)
    {
        return StateStore.HandlesSFObject(sfObjectId);
    }

    public bool TryGetBinding(IRenraNexObject sfObject, out IControlBinding<TControlIdentifier>? binding)
    {
        return StateStore.TryGetBinding(sfObject.Id, out binding);
    }

    public void AddBindings(List<IControlBinding<TControlIdentifier>> bindings)
    {
        StateStore.AddBindings(bindings);
    }

    public void RemoveBindings(List<IControlBinding<TControlIdentifier>> bindings)
    {
        StateStore.RemoveBindings(bindings);
    }

    public void Clear()
    {
        StateStore.Clear();
    }

    public ControlState GetSFObjectState(Guid sfObjectId)
    {
        return StateStore.GetSFObjectState(sfObjectId);
    }

    private void HandleBindingsChanged(List<IControlBinding<TControlIdentifier>> added, List<IControlBinding<TControlIdentifier>> removed, List<IControlBinding<TControlIdentifier>> replaced)
    {
        // The subclass is notified before the display is marked dirty.
        OnBindingsChanged(added, removed, replaced);
        _shouldRefreshDisplay = true;
    }

    // Builds a command to intialize the control mode on a given structure.
    // - Replaces the list of all bindings for the structure in the state with the output of BuildBindings().
    public IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> Activate(Structure structure, TPlatformContext doc)
    {
        _shouldRefreshDisplay = true;
        // Activate and Refresh build the same command. BuildBindings runs now, so platform objects
        // are created, updated or deleted when the command is built; only the state change waits
        // for the command.
        return new ReplaceStructureBindings<TPlatformContext, TPlatformObject, TControlIdentifier>(structure.Id, Name, BuildBindings(structure, doc));
    }

    // Builds a command to remove the control mode from a given structure.
    // - Removes all bindings for the structure in the state.
    // - Removes all platform objects for the structure in the platform.
    public IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> Deactivate(Guid structureId, TPlatformContext doc)
    {
        // Platform objects are deleted immediately, while the bindings leave the state only when
        // the returned command executes.
        foreach (var binding in StateStore.GetBindings(structureId))
        {
            DeleteControlObject(binding.ControlIdentifier, doc);
        }

        _shouldRefreshDisplay = true;
        return new RemoveStructureBindings<TPlatformContext, TPlatformObject, TControlIdentifier>(structureId, Name);
    }

    // Rebuilds the bindings for a given structure.
    // - Replaces the list of all bindings for the structure in the state with the output of BuildBindings().
    public IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> Refresh(Structure structure, TPlatformContext doc)
    {
        _shouldRefreshDisplay = true;
        return new ReplaceStructureBindings<TPlatformContext, TPlatformObject, TControlIdentifier>(structure.Id, Name, BuildBindings(structure, doc));
    }

    protected abstract IEnumerable<TSFObject> GetObjects(Structure structure);

    protected abstract TControlIdentifier CreateControlObject(TSFObject sfObject, TPlatformContext doc);

    protected abstract void DeleteControlObject(TControlIdentifier id, TPlatformContext doc);

    protected abstract void UpdateControlObject(IControlBinding<TControlIdentifier> binding, TPlatformContext doc);

    /// <summary>
    /// Public mapping from a platform object back to its RenraNex object and structure; Handles
    /// checks the returned flag.
    /// </summary>
    public abstract bool GetBoundRenraNexObject(TPlatformObject controlObject, out TSFObject sfObject, out Guid structureId);

    protected abstract TControlIdentifier GetControlIdentifier(TPlatformObject platformObject);

    /// <summary>
    /// Example: objects A, B and C, A already bound, B staged by the last emit, C new; prior
    /// bindings cover A and D. A and B are updated and reused, C gets a new control, D's control is
    /// deleted, and the result is [A, B, C].
    /// </summary>
    protected List<IControlBinding<TControlIdentifier>> BuildBindings(Structure structure, TPlatformContext doc)
    {
        List<IControlBinding<TControlIdentifier>> bindings = [];

        // Staged bindings are read but not removed, so they stay available until the next emit
        // replaces them.
        _stagedBindings.TryGetValue(structure.Id, out var potentialStagedBindings);

        foreach (var sfObject in GetObjects(structure))
        {
            // Null entries from GetObjects are skipped and so get no binding.
            if (sfObject is null) continue;

            if (!TryGetBinding(sfObject, out var binding))
            {
                // If the binding doesn't exist, create it.
                if (potentialStagedBindings != null && potentialStagedBindings.TryGetValue(sfObject.Id, out var stagedBinding))
                {
                    UpdateControlObject(stagedBinding, doc);
                    bindings.Add(stagedBinding);
                }
                else
                {
                    var controlId = CreateControlObject(sfObject, doc);
                    bindings.Add(new ControlBinding<TControlIdentifier>(controlId, sfObject.Id, structure.Id));
                }
            }
            else
            {
                // If the binding exists, update it
                UpdateControlObject(binding, doc);
                bindings.Add(binding);
            }
        }

        // Ids kept this round; any earlier binding missing here loses its platform object below.
        var newBindingIds = new HashSet<Guid>(bindings.Select(b => b.RenraNexObjectId));

        // Then delete any that no longer exist
        foreach (var binding in StateStore.GetBindings(structure.Id))
        {
            if (!newBindingIds.Contains(binding.RenraNexObjectId))
            {
                DeleteControlObject(binding.ControlIdentifier, doc);
            }
        }

        return bindings;
    }

    public void RefreshDisplay(TPlatformContext doc, bool force)
    {
        // A forced call redraws even when nothing is marked dirty.
        if (!_shouldRefreshDisplay && !force)
        {
            return;
        }

        OnRefreshDisplay(doc, force);
        _shouldRefreshDisplay = false;
    }

    protected abstract void OnRefreshDisplay(TPlatformContext doc, bool force);

    public void ProcessControlStateChange(TPlatformObject platformObject, Action<ControlState> mutateState)
    {
        // Built before the state lookup; its object fields come from GetBoundRenraNexObject, whose
        // result is not checked here.
        var binding = CreateRichBinding(platformObject);
        var controlId = GetControlIdentifier(platformObject);

        var controlState = StateStore.GetControlState(controlId);
        // The caller's action edits the state instance returned by the store; OnStateChange then
        // receives that same instance.
        mutateState(controlState);

        OnStateChange(binding, controlState);
        _shouldRefreshDisplay = true;
    }

    protected abstract void OnStateChange(RichControlBinding<TSFObject, TPlatformObject, TControlIdentifier> binding, ControlState state);

    public void ProcessControlEvent(TPlatformObject platformObject, ControlChangeType type)
    {
        var binding = CreateRichBinding(platformObject);

        // Only forwards to the change handler; the display is not marked dirty here.
        _controlHandler.ProcessControlEvent(binding, type);
    }

    // Builds a command using the control handler, given all platform objects that have changed.
    // After emitting, returns the list of generated bindings that we use to initialize
    // the state of the next command by passing them to BuildBindings().
    public ICommand EmitControlChangeCommand(RenraNexProject project, TPlatformContext doc)
    {
        var command = _controlHandler.EmitControlChangeCommand(project, doc, out var generatedBindings);
        // Staged bindings are replaced wholesale on each emit, grouped by structure and keyed by
        // object id; duplicate object ids within one structure make ToDictionary throw.
        _stagedBindings.Clear();

        foreach (var group in generatedBindings.GroupBy(a => a.StructureId))
        {
            _stagedBindings.Add(group.Key, group.ToDictionary(b => b.RenraNexObjectId, b => b));
        }

        return command;
    }

    protected abstract void OnBindingsChanged(
        List<IControlBinding<TControlIdentifier>> added,
        List<IControlBinding<TControlIdentifier>> removed,
        List<IControlBinding<TControlIdentifier>> replaced);

    public void DeserializeState(string json)
    {
        // A null result throws. The loaded store is appended rather than swapped in, so existing
        // bindings with the same ids are overwritten and others are kept.
        var stateStore = JsonSerializer.Deserialize<ControlModeStateStore<TControlIdentifier>>(json) ?? throw new Exception("Failed to deserialize ControlModeStateStore");
        StateStore.Append(stateStore);
    }

    public string SerializeState()
    {
        // Serializes the whole store, the form DeserializeState reads back.
        return JsonSerializer.Serialize(StateStore);
    }

    protected RichControlBinding<TSFObject, TPlatformObject, TControlIdentifier> CreateRichBinding(TPlatformObject controlObject)
    {
        // Mapping failures are not checked, so the rich binding may carry default object and
        // structure values.
        var controlId = GetControlIdentifier(controlObject);

        GetBoundRenraNexObject(controlObject, out var sfObject, out var structureId);

        return new RichControlBinding<TSFObject, TPlatformObject, TControlIdentifier>(controlObject, controlId, sfObject, structureId);
    }
}
