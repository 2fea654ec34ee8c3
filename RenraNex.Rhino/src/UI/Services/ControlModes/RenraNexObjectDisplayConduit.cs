/*
 * Holds, for a Rhino display conduit, one map from object id to the project object and another to
 * its ControlState. ShouldRefresh is raised whenever either map changes. Subclasses do the real
 * work in RefreshInternal, and Refresh lowers the flag only after that call returns.
 */
using Rhino.Display;
using RenraNex.Projects;
using RenraNex.UI.ViewModels.Services.ControlModes;
using System;
using System.Collections.Generic;

namespace RenraNex.Rhino.UI.Services.ControlModes
{
    public abstract class RenraNexObjectDisplayConduit<TSFObject> : DisplayConduit
        where TSFObject : IRenraNexObject
    {
        public bool ShouldRefresh { get; set; }

        protected Dictionary<Guid, ControlState> _objectStates = new Dictionary<Guid, ControlState>();
        protected Dictionary<Guid, TSFObject> _objects = new Dictionary<Guid, TSFObject>();

        protected abstract void RefreshInternal(bool force);

        public void Refresh(bool force)
        {
            RefreshInternal(force);
            ShouldRefresh = false;
        }

        public virtual void Add(TSFObject renraNexObject)
        {
            _objects[renraNexObject.Id] = renraNexObject;
            // An existing state is kept when an id is added again, so re-adding an object
            // preserves its current selection and visibility state.
            if (!_objectStates.ContainsKey(renraNexObject.Id)) _objectStates[renraNexObject.Id] = new ControlState();
            ShouldRefresh = true;
        }

        public virtual void Remove(Guid renraNexObjectId)
        {
            _objectStates.Remove(renraNexObjectId);
            _objects.Remove(renraNexObjectId);
            ShouldRefresh = true;
        }

        public virtual void Clear()
        {
            _objects.Clear();
            _objectStates.Clear();
            ShouldRefresh = true;
        }

        /// <summary>
        /// This can store a state for an id that has no entry in _objects.
        /// </summary>
        public virtual void SetDisplayState(Guid renraNexObjectId, ControlState displayState)
        {
            _objectStates[renraNexObjectId] = displayState;
            ShouldRefresh = true;
        }
    }
}
