/*
 * Provides one lazily created singleton per derived conduit type. It keeps a cache of member
 * objects and their display states in step with Rhino document events. Each handler updates an
 * object or its state and sets ShouldRefresh when something changed. While the flag is set, the
 * idle handler asks the active document to redraw. The derived conduit then rebuilds its drawing
 * caches inside its draw callback, and the base Refresh clears the flag, ending the redraw
 * requests.
 */
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using RenraNexRhino.Members;
using System;
using System.Collections.Generic;

namespace RenraNexRhino.UI
{
    /// <summary>
    /// The self-referencing constraint lets Instance return the derived type itself.
    /// </summary>
    public abstract class MemberDisplayConduitBase<T> : DisplayConduit where T : MemberDisplayConduitBase<T>
    {
        private static readonly object _lock = new object();
        /// <summary>
        /// A static field in a generic class exists once per closed type, so each derived conduit
        /// gets its own singleton.
        /// </summary>
        private static T _instance;

        /// <summary>
        /// Dirty flag set by the event handlers and cleared only by Refresh.
        /// </summary>
        public bool ShouldRefresh;

        public static T Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        // Passing true lets Activator also use a non-public parameterless
                        // constructor.
                        _instance = (T)Activator.CreateInstance(typeof(T), true);
                    }
                    return _instance;
                }
            }
        }

        protected Dictionary<Guid, MemberDisplayState> _memberStates = new Dictionary<Guid, MemberDisplayState>();
        protected Dictionary<Guid, MemberObject> _memberObjects = new Dictionary<Guid, MemberObject>();

        public MemberDisplayConduitBase()
        {
            RhinoApp.Idle += OnIdle;
            RhinoDoc.CloseDocument += OnCloseDocument;
            RhinoDoc.SelectObjects += OnSelectObjects;
            RhinoDoc.DeleteRhinoObject += OnDeleteRhinoObject;
            RhinoDoc.DeselectObjects += OnDeselectObjects;
            RhinoDoc.DeselectAllObjects += OnDeselectAllObjects;
            RhinoDoc.AddRhinoObject += OnAddRhinoObject;
            RhinoDoc.LayerTableEvent += OnLayerTableEvent;
            RhinoDoc.ModifyObjectAttributes += OnModifyObjectAttributes;
            MemberObject.OnDisplayReset += OnDisplayReset;
        }

        protected override void OnEnable(bool enable)
        {
            if (enable)
            {
                // Forces a rebuild on enabling, since the caches may be out of date.
                ShouldRefresh = true;
            }
        }

        private void OnDisplayReset(object sender, DisplayResetEventArgs e)
        {
            // Add overwrites the entry under the same Id, so a reset member replaces its old
            // cached object and gets its state recomputed.
            Add(e.MemberObject);
        }

        private void OnModifyObjectAttributes(object sender, RhinoModifyObjectAttributesEventArgs e)
        {
            MemberObject memberObject = e.RhinoObject as MemberObject;
            // Only visibility, mode and layer changes are checked, because these are the
            // attributes that decide ShouldDraw.
            if (memberObject != null && (e.OldAttributes.Visible != e.NewAttributes.Visible
                || e.OldAttributes.Mode != e.NewAttributes.Mode
                || e.OldAttributes.LayerIndex != e.NewAttributes.LayerIndex))
            {
                UpdateState(memberObject);
            }
        }

        private void OnLayerTableEvent(object sender, LayerTableEventArgs e)
        {
            // Only a change in layer visibility matters here. Every cached member on that layer is
            // rechecked.
            if (e.EventType == LayerTableEventType.Modified && e.OldState.IsVisible != e.NewState.IsVisible)
            {
                foreach (MemberObject memberObject in _memberObjects.Values)
                {
                    if (memberObject.Attributes.LayerIndex == e.LayerIndex)
                    {
                        UpdateState(memberObject);
                    }
                }
            }
        }

        private void OnAddRhinoObject(object sender, RhinoObjectEventArgs e)
        {
            MemberObject memberObject = e.TheObject as MemberObject;
            if (memberObject != null)
            {
                Add(memberObject);
            }
        }

        private void OnDeleteRhinoObject(object sender, RhinoObjectEventArgs e)
        {
            MemberObject memberObject = e.TheObject as MemberObject;
            if (memberObject != null)
            {
                Remove(memberObject);
            }
        }

        private void OnSelectObjects(object sender, RhinoObjectSelectionEventArgs e)
        {
            foreach (RhinoObject rhinoObject in e.RhinoObjects)
            {
                MemberObject memberObject = rhinoObject as MemberObject;
                if (memberObject != null)
                {
                    UpdateState(memberObject);
                }
            }
        }

        private void OnDeselectAllObjects(object sender, RhinoDeselectAllObjectsEventArgs e)
        {
            // This event carries no object list, so every cached member is rechecked.
            foreach (MemberObject memberObject in _memberObjects.Values)
            {
                UpdateState(memberObject);
            }
        }

        private void OnDeselectObjects(object sender, RhinoObjectSelectionEventArgs e)
        {
            foreach (RhinoObject rhinoObject in e.RhinoObjects)
            {
                MemberObject memberObject = rhinoObject as MemberObject;
                if (memberObject != null)
                {
                    UpdateState(memberObject);
                }
            }
        }

        private void OnCloseDocument(object sender, DocumentEventArgs e)
        {
            Clear();
            // Setting the flag after Clear makes the next draw run Refresh, which rebuilds the
            // derived caches from the now empty member set.
            ShouldRefresh = true;
        }

        private void OnIdle(object sender, EventArgs e)
        {
            // Repeats each idle cycle until a draw callback runs Refresh and clears the flag.
            if (ShouldRefresh && RhinoDoc.ActiveDoc != null)
            {
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
        }

        protected virtual void Refresh()
        {
            ShouldRefresh = false;
        }

        public void Add(MemberObject memberObject)
        {
            if (memberObject == null)
            {
                return;
            }
            // Members without a Member or with an empty Id are ignored, since both dictionaries
            // are keyed by Id.
            if (memberObject.Member == null)
            {
                return;
            }
            if (memberObject.Id == Guid.Empty)
            {
                return;
            }

            // The indexer replaces an existing entry, so adding the same member twice keeps one
            // copy.
            _memberObjects[memberObject.Id] = memberObject;
            UpdateState(memberObject);
            ShouldRefresh = true;
        }

        public void Remove(MemberObject memberObject)
        {
            // Removing an unknown Id is a no-op for Dictionary, so removing a member that was
            // never added only sets the flag.
            _memberStates.Remove(memberObject.Id);
            _memberObjects.Remove(memberObject.Id);
            ShouldRefresh = true;
        }

        public virtual void Clear()
        {
            _memberStates.Clear();
            // Leaves ShouldRefresh as it is; OnCloseDocument sets it afterwards.
            _memberObjects.Clear();
        }

        public void UpdateState(MemberObject memberObject)
        {
            // Only a real state change marks the conduit dirty, so repeated selection events on an
            // unchanged member cause no redraw.
            MemberDisplayState state = DetermineMemberState(memberObject);
            if (SetState(memberObject, state))
            {
                ShouldRefresh = true;
            }
        }

        private MemberDisplayState DetermineMemberState(MemberObject memberObject)
        {
            // The order gives precedence: hidden first, then dragging, then selected. For example,
            // a selected member being dragged is DynamicTransform and is drawn gray.
            if (!ShouldDraw(memberObject))
            {
                return MemberDisplayState.None;
            }
            if (memberObject.HasDynamicTransform)
            {
                return MemberDisplayState.DynamicTransform;
            }
            if (IsSelected(memberObject))
            {
                return MemberDisplayState.Selected;
            }
            return MemberDisplayState.Normal;
        }

        /// <summary>
        /// Stores the state of the member and returns true when it changed.
        /// </summary>
        private bool SetState(MemberObject memberObject, MemberDisplayState state)
        {
            if (!_memberStates.ContainsKey(memberObject.Id))
            {
                _memberStates[memberObject.Id] = state;
                return true;
            }
            if (_memberStates[memberObject.Id] != state)
            {
                _memberStates[memberObject.Id] = state;
                return true;
            }
            return false;
        }

        private bool IsSelected(MemberObject memberObject)
        {
            // A count above zero means the object is selected; false leaves sub-object selection
            // out of the check.
            return memberObject.IsSelected(false) > 0;
        }

        public bool ShouldDraw(MemberObject memberObject)
        {
            if (memberObject == null)
            {
                return false;
            }
            if (memberObject.IsDeleted)
            {
                return false;
            }
            if (memberObject.IsHidden)
            {
                return false;
            }
            // Looks the layer up by index in the active document's layer table.
            if (!RhinoDoc.ActiveDoc.Layers[memberObject.Attributes.LayerIndex].IsVisible)
            {
                return false;
            }
            return true;
        }
    }
}
