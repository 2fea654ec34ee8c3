/*
 * Holds one mode's bindings between project objects and platform controls, along with a display
 * state per control identifier. BindingsChanged is raised with (added, removed, replaced) lists
 * whenever bindings are added, removed or cleared, and in this class the replaced list is always
 * empty.
 */
using System;
using System.Collections.Generic;

namespace RenraNex.UI.ViewModels.Services.ControlModes
{
    public class ControlModeStateStore<TControlIdentifier>
    {
        public event Action<List<IControlBinding<TControlIdentifier>>, List<IControlBinding<TControlIdentifier>>, List<IControlBinding<TControlIdentifier>>> BindingsChanged;

        public ControlBindingMap<TControlIdentifier> BindingMap { get; set; } = new();
        public Dictionary<TControlIdentifier, ControlState> StateMap { get; set; } = new();
        public void AddBindings(List<IControlBinding<TControlIdentifier>> bindings)
        {
            foreach (var binding in bindings)
            {
                BindingMap.Add(
                    binding.StructureId,
                    binding.RenraNexObjectId,
                    binding.ControlIdentifier);
            }
            RaiseBindingsChanged(bindings, new(), new());
        }

        public void RemoveBindings(List<IControlBinding<TControlIdentifier>> bindings)
        {
            BindingMap.RemoveBindings(bindings);
            RaiseBindingsChanged(new(), bindings, new());
        }

        public List<IControlBinding<TControlIdentifier>> GetAllBindings()
        {
            return BindingMap.GetAllBindings();

        }

        public List<IControlBinding<TControlIdentifier>> GetBindings(Guid structureId)
        {
            return BindingMap.GetStructureBindings(structureId);
        }

        /// <summary>
        /// Creates and stores a default state on first request, so later calls return the same
        /// instance and changes made to it persist.
        /// </summary>
        public ControlState GetControlState(TControlIdentifier id)
        {
            if (!StateMap.TryGetValue(id, out var state))
            {
                StateMap[id] = state = new();
            }
            return state;
        }

        /// <summary>
        /// With no binding the result is a fresh default state that is not stored, so changes made
        /// to it are lost.
        /// </summary>
        public ControlState GetSFObjectState(Guid sfObjectId)
        {
            if (BindingMap.TryGetBinding(sfObjectId, out var binding) && binding != null)
            {
                return GetControlState(binding.ControlIdentifier);
            }
            return new ControlState();
        }

        public bool TryGetBinding(Guid sfObjectId, out IControlBinding<TControlIdentifier>? binding)
        {
            return BindingMap.TryGetBinding(sfObjectId, out binding);
        }

        public bool HandlesSFObject(Guid sfObjectId)
        {
            return BindingMap.SFObjectToControl.ContainsKey(sfObjectId);
        }

        public void Clear()
        {
            // Bindings are read before clearing so the event can still report them as removed.
            var bindings = GetAllBindings();
            BindingMap.Clear();
            StateMap.Clear();
            RaiseBindingsChanged(new(), bindings, new());
        }

        /// <summary>
        /// Bindings go through AddBindings and so raise BindingsChanged. State entries overwrite
        /// existing keys and share the same ControlState instances with the other store.
        /// </summary>
        public void Append(ControlModeStateStore<TControlIdentifier> stateStore)
        {
            AddBindings(stateStore.GetAllBindings());
            foreach (var pair in stateStore.StateMap)
            {
                StateMap[pair.Key] = pair.Value;
            }
        }

        private void RaiseBindingsChanged(
            List<IControlBinding<TControlIdentifier>> added,
            List<IControlBinding<TControlIdentifier>> removed,
            List<IControlBinding<TControlIdentifier>> replaced)
        {
            BindingsChanged?.Invoke(added, removed, replaced);
        }
    }
}
