/*
 * Coordinates a set of named control modes for platform structures by recording in ActivationMap
 * which modes are active for each structure id. Activate, deactivate and refresh requests become
 * commands produced by the modes, which run through a per-service CommandManager that keeps undo
 * and redo. The activation bookkeeping is updated as soon as a command is built, while the
 * returned command is executed separately, either here or by a caller such as
 * SyncSession.UpdatePlatform. Binding and state lookups ask the modes that claim an object.
 * SerializeState and DeserializeState round-trip each mode's own state together with the
 * activation map as one JSON document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using RenraNex.UI.ViewModels.Services.ControlModes.Commands;
using RenraNex.UI.ViewModels.Services.ControlModes.Sync;
using RenraNex.Projects;
namespace RenraNex.UI.ViewModels.Services.ControlModes
{

    public class ControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier>
        : IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier>
    {
        public List<IControlMode<TPlatformContext, TPlatformObject, TControlIdentifier>> ControlModes { get; } = new();
        /// <summary>
        /// Structure id to the names of its active modes, in the order they were activated; lists
        /// are created on first activation and keys are not removed when a list becomes empty.
        /// </summary>
        protected Dictionary<Guid, List<string>> ActivationMap { get; } = new();

        /// <summary>
        /// Stays null until SetEventManager is called, and every use goes through ?. so the service
        /// runs without one.
        /// </summary>
        IControlModeEventManager<TPlatformContext>? _eventManager;
        /// <summary>
        /// Each service owns its own command history, which Reset clears and UndoState and
        /// RedoState walk.
        /// </summary>
        private CommandManager<TPlatformContext, TPlatformObject, TControlIdentifier> _commandManager;
        IControlModeSelector _controlModeSelector;

        public ControlModeService(List<IControlMode<TPlatformContext, TPlatformObject, TControlIdentifier>> controlModes, IControlModeSelector controlModeSelector)
        {
            ControlModes = controlModes;
            _controlModeSelector = controlModeSelector;
            _commandManager = new CommandManager<TPlatformContext, TPlatformObject, TControlIdentifier>(this);
        }

        /// <summary>
        /// Set the control mode event manager for the platform-specific implementation of control mode services.
        /// </summary>
        /// <param name="eventManager"></param>
        /// <param name="doc"></param>
        public void SetEventManager(
                    IControlModeEventManager<TPlatformContext> eventManager,
                    TPlatformContext doc)
        {
            // The previous manager is shut down with the doc passed now, not the one it was
            // initialized with; eventManager must be non-null because Initialize is called on it
            // directly.
            _eventManager?.Shutdown(doc);
            _eventManager = eventManager;
            _eventManager.Initialize(doc);
        }

        /// <summary>
        /// This method begins a new sync session where project data is beginning to be used 
        /// and populate controls with their initial data. Control events are now registered so they can be synchronized 
        /// with the underlying project data.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public ISyncSession<TPlatformObject> BeginSync(RenraNexProject project, TPlatformContext doc)
        {
            // Each call makes a new session whose delta tracker starts listening to the project's
            // structures at once, so the caller must commit, dispose or cancel it.
            return new SyncSession<TPlatformContext, TPlatformObject, TControlIdentifier>(this, project, doc);
        }

        public virtual void Shutdown(TPlatformContext doc)
        {
            _eventManager?.Shutdown(doc);
        }

        /// <summary>
        /// Clears every mode, the activation map and the undo and redo history, but leaves the
        /// event manager attached; doc is not used here.
        /// </summary>
        public virtual void Reset(TPlatformContext doc)
        {
            foreach (var mode in ControlModes)
            {
                mode.Clear();
            }
            ActivationMap.Clear();
            _commandManager.Clear();
        }

        /// <summary>
        /// Execute the given command, providing undo so long as the command's Undo method is coded for.
        /// </summary>
        /// <param name="command"></param>
        public void Execute(IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> command)
        {
            _commandManager.Execute(command);
        }

        public void UndoState()
        {
            _commandManager.Undo();
        }

        public void RedoState()
        {
            _commandManager.Redo();
        }

        /// <summary>
        /// Allows platform-specific implementations of the control mode service to emit commands that they perform which
        /// don't fit the standard structure of other control mode changes
        /// </summary>
        /// <param name="command"></param>
        public void RegisterExplicitCommand(RenraNex.Commands.ICommand command)
        {
            _eventManager?.RegisterExplicitCommand(command);
        }

        public IControlMode<TPlatformContext, TPlatformObject, TControlIdentifier> GetMode(string name)
        {
            // Returns the first mode whose name matches exactly, or null when none does.
            return ControlModes.FirstOrDefault(h => h.Name == name);
        }

        private IControlMode<TPlatformContext, TPlatformObject, TControlIdentifier> GetDefaultMode(Structures.Structure structure)
        {
            // Throws when the selector returns a name that no registered mode has.
            return GetMode(_controlModeSelector.GetDefaultMode(structure)) ?? throw new IndexOutOfRangeException("No default mode found.");
        }

        public List<string> GetActiveModes(Guid structureId)
        {
            // Returns the live list stored in ActivationMap, so changes the caller makes alter the
            // map; an unknown id gets a fresh empty list that is not stored.
            if (!ActivationMap.TryGetValue(structureId, out List<string>? modes))
            {
                return new List<string>();
            }
            return modes;
        }

        public void ActivateModeForStructure(Structures.Structure structure, string modeName, TPlatformContext doc)
        {
            // Builds the activation and executes it at once through this service's command
            // history, so UndoState can revert it.
            var cmd = ActivateMode(structure, modeName, doc);
            _commandManager.Execute(cmd);
        }

        public void DeactivateModeForStructure(Guid structureId, string modeName, TPlatformContext doc)
        {
            var cmd = DeactivateMode(structureId, modeName, doc);
            _commandManager.Execute(cmd);
        }

        private IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> ActivateMode(Structures.Structure structure, string modeName, TPlatformContext doc)
        {
            // modeName must match a registered mode. The mode's Activate is called, and the name
            // is recorded in ActivationMap, before the returned command is executed, so the map
            // shows the activation even if the command is never run.
            var modeToUse = ControlModes.FirstOrDefault(h => h.Name == modeName);
            var activateCommand = modeToUse.Activate(structure, doc);
            if (!ActivationMap.TryGetValue(structure.Id, out List<string>? modes))
            {
                // Creates and stores the list in one step, so the Add below writes straight into
                // the map.
                ActivationMap[structure.Id] = modes = new();
            }
            modes.Add(modeToUse.Name);
            return activateCommand;
        }

        public IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> DeactivateMode(Guid structureId, string modeName, TPlatformContext doc)
        {
            // Returns an EmptyCommand when the structure has no entry or the name matches no mode.
            // Otherwise the name is taken out of the structure's list, where List.Remove drops
            // only its first occurrence, before the mode's deactivation command is returned.
            if (ActivationMap.TryGetValue(structureId, out List<string>? modes))
            {
                var modeToDeactivate = ControlModes.FirstOrDefault(h => h.Name == modeName);
                if (modeToDeactivate != null)
                {
                    modes.Remove(modeToDeactivate.Name);
                    return modeToDeactivate.Deactivate(structureId, doc);
                }
            }
            return new EmptyCommand<TPlatformContext, TPlatformObject, TControlIdentifier>();
        }

        public IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> Activate(Structures.Structure structure, TPlatformContext doc)
        {
            // Activates only the mode the selector picks as default, and leaves other active modes
            // untouched.
            var modeToUse = GetDefaultMode(structure);
            return ActivateMode(structure, modeToUse.Name, doc);
        }

        public IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> Deactivate(Guid structureId, TPlatformContext doc)
        {
            CompositeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> deactivationCommand = new();
            if (ActivationMap.TryGetValue(structureId, out List<string>? modes))
            {
                // Iterates a copy because DeactivateMode removes names from this same list, which
                // would otherwise throw during enumeration. With modes [A, B], the composite holds
                // A's deactivation command and then B's, and the list ends empty while its key
                // stays in the map.
                foreach (var mode in modes.ToList())
                {
                    deactivationCommand.Add(DeactivateMode(structureId, mode, doc));
                }
            }
            return deactivationCommand;
        }

        public IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> Refresh(Structures.Structure structure, TPlatformContext doc)
        {
            CompositeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> refreshCommand = new();
            // Refreshes only the modes recorded as active for the structure; names with no
            // matching mode are skipped, and an unknown structure yields an empty composite.
            if (ActivationMap.TryGetValue(structure.Id, out List<string>? modes))
            {
                foreach (var modeName in modes)
                {
                    var modeToRefresh = ControlModes.FirstOrDefault(h => h.Name == modeName);
                    if (modeToRefresh != null)
                    {
                        var cmd = modeToRefresh.Refresh(structure, doc);
                        refreshCommand.Add(cmd);
                    }
                }
            }
            return refreshCommand;
        }

        public bool TryGetBinding(IRenraNexObject sfObject, out IControlBinding<TControlIdentifier> binding)
        {
            binding = null;
            // Only the first mode that handles the object's id is asked, so the result is false
            // when that mode has no binding even if a later mode has one.
            var mode = ControlModes.FirstOrDefault(m => m.Handles(sfObject.Id));
            if (mode == null) return false;

            if (mode.TryGetBinding(sfObject, out var foundBinding))
            {
                binding = foundBinding;
                return true;
            }

            return false;
        }

        public bool TryGetSFObjectState(IRenraNexObject sfObject, out ControlState state)
        {
            state = null;
            // Where is lazy, so Any and First each run the Handles check again from the start; the
            // first handling mode supplies the state.
            var modes = ControlModes.Where(h => h.Handles(sfObject.Id));
            if (!modes.Any())
            {
                return false;
            }
            state = modes.First().GetSFObjectState(sfObject.Id);
            return true;
        }

        public void ProcessStateChange(TPlatformObject platformObject, Action<ControlState> mutateState)
        {
            // Unlike the lookups above, every mode that handles the platform object receives the
            // change.
            var modes = ControlModes.Where(h => h.Handles(platformObject));
            foreach (var mode in modes)
            {
                mode.ProcessControlStateChange(platformObject, mutateState);
            }
        }

        public void RefreshDisplay(TPlatformContext doc, bool force = false)
        {
            foreach (var mode in ControlModes)
            {
                mode.RefreshDisplay(doc, force);
            }
        }

        /// <summary>
        /// For each control mode serialize its state and add it to HandlerStructureMaps under the mode's name.
        /// For each key in ActivationMap, add its active mode names to StructureHandlerMap.
        /// </summary>
        /// <returns>A JSON string representing the ControlModeService object.</returns>
        public string SerializeState()
        {
            ControlServiceState state = new();
            foreach (var mode in ControlModes)
            {
                // Each mode returns its state as a string, so the JSON holds serialized mode
                // strings nested inside the outer document.
                var handlerStructureMap = mode.SerializeState();
                state.HandlerStructureMaps[mode.Name] = handlerStructureMap;
            }

            foreach (var pair in ActivationMap)
            {
                // Copies each list so the state object shares no lists with ActivationMap.
                state.StructureHandlerMap[pair.Key] = pair.Value.Select(h => h).ToList();
            }

            return JsonSerializer.Serialize(state);
        }

        /// <summary>
        /// For each control mode with an entry in HandlerStructureMaps deserialize its state.
        /// For each key in StructureHandlerMap, add its mode names to ActivationMap.
        /// </summary>
        public void DeserializeState(string json)
        {
            ControlServiceState? state = JsonSerializer.Deserialize<ControlServiceState>(json);
            if (state == null)
            {
                return;
            }
            // Modes absent from the JSON keep their current state, and entries naming no current
            // mode are ignored.
            foreach (var mode in ControlModes)
            {
                if (state.HandlerStructureMaps.TryGetValue(mode.Name, out string? handlerStructureMap))
                {
                    mode.DeserializeState(handlerStructureMap);
                }
            }

            foreach (var pair in state.StructureHandlerMap)
            {
                // Dictionary.Add throws on a key already present, so ActivationMap must not yet
                // hold these structure ids, as it is after Reset; the deserialized lists are
                // stored as they are.
                ActivationMap.Add(pair.Key, pair.Value);
            }
        }
    }
}
