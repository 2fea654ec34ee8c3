/*
 * Provides a generic base for control modes that show RenraNex objects as Rhino objects carrying
 * user data, plus an optional display conduit. CreateControlObject lets the subclass build the
 * geometry, then attaches the data from CreateData, so GetBoundRenraNexObject can later map the
 * Rhino object back. Binding changes are mirrored into the conduit. Updates re-read the bound
 * object from the user data and let the subclass replace the geometry.
 */
using RenraNex.Geometry;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling;
using RenraNex.UI.ViewModels.Services.ControlModes.DisplayConduits;
using RenraNex.Utility;
using RenraNex.Utilities.Extensions;
using RenraNexRhino.Data;
using Rhino;
using Rhino.DocObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.UI.Helpers;
using RenraNex.UI.ViewModels.Services.ControlModes;

namespace RenraNexRhino.UI.Services.ControlModes
{
    /// <summary>
    /// Base for modes that draw RenraNex objects as Rhino objects tagged with user data, plus an
    /// optional display conduit.
    /// </summary>
    public abstract class RhinoControlMode<TSFObject, TControlObject, TUserData> :
        ControlMode<RhinoDoc, TSFObject, RhinoObject, Guid>
        where TSFObject : IRenraNexObject
        where TControlObject : RhinoObject
        where TUserData : RenraNexUserData<TSFObject>
    {
        /// <summary>
        /// May be null; every use goes through the null-conditional operator.
        /// </summary>
        private readonly RenraNexObjectDisplayConduit<TSFObject> _displayConduit;

        public RhinoControlMode(string name, IControlChangeHandler<RhinoDoc, TSFObject, RhinoObject, Guid> controlHandler, RenraNexObjectDisplayConduit<TSFObject> displayConduit) : base(name, controlHandler)
        {
            _displayConduit = displayConduit;
        }



        /// <summary>
        /// Returns false with default outputs when the object has no matching user data; otherwise
        /// reads the object and its structure id from that data.
        /// </summary>
        public override bool GetBoundRenraNexObject(RhinoObject controlObject, out TSFObject sfObject, out Guid structureId)
        {
            sfObject = default;
            structureId = default;
            var data = GetUserData(controlObject);
            if (!(data is null))
            {
                sfObject = data.RenraNexObject;
                structureId = data.StructureId;
                return true;
            }

            return false;
        }


        /// <summary>
        /// The control identifier is the Rhino object's Id.
        /// </summary>
        protected override Guid GetControlIdentifier(RhinoObject platformObject) => platformObject.Id;

        protected TUserData? GetUserData(RhinoObject? hostObject)
        {
            // Returns null when the entry is missing, rather than throwing.
            RenraNexUserDataHelpers.TryGetUserData<TUserData>(hostObject, out var data);
            return data;
        }

        protected abstract Guid CreateModelObjectInternal(TSFObject sfObject, RhinoDoc doc);
        protected override Guid CreateControlObject(TSFObject sfObject, RhinoDoc doc)
        {
            // The subclass must add the object to the document and return its id, because it is
            // looked up with Find and cast straight away.
            var modelId = CreateModelObjectInternal(sfObject, doc);
            var control = (TControlObject)doc.Objects.Find(modelId);
            // User data is attached after creation, so it sits on the object already in the
            // document.
            control.Attributes.UserData.Add(CreateData(sfObject));

            return modelId;
        }

        protected abstract void ReplaceModelObjectInternal(TControlObject control, TSFObject sfObject, RhinoDoc doc);

        protected override void DeleteControlObject(Guid controlId, RhinoDoc doc)
        {
            doc.Objects.Delete(controlId, true);
        }

        protected override void OnBindingsChanged(List<IControlBinding<Guid>> added, List<IControlBinding<Guid>> removed, List<IControlBinding<Guid>> replaced)
        {
            // Added and replaced bindings are both (re)added to the conduit with the object
            // currently in the active project.
            if (added.Any() || replaced.Any())
            {
                foreach (var add in added.Concat(replaced))
                {
                    var structure = RenraNexProject.ActiveProject.Structures[add.StructureId];
                    // First throws if the structure no longer holds an object with the bound id.
                    var sfObject = GetObjects(structure).First(sf => sf.Id == add.RenraNexObjectId);
                    _displayConduit?.Add(sfObject);
                }
            }

            foreach (var rm in removed)
            {
                // Removal needs only the RenraNex object id, not the structure.
                _displayConduit?.Remove(rm.RenraNexObjectId);
            }
        }

        protected override void UpdateControlObject(IControlBinding<Guid> binding, RhinoDoc doc)
        {
            var control = (TControlObject)doc.Objects.FindId(binding.ControlIdentifier);
            if (control == null)
            {
                // A control no longer in the document is skipped without error.
                return;
            }

            // The object passed on comes from the user data on the Rhino object, not from the
            // binding.
            GetBoundRenraNexObject(control, out TSFObject sfObject, out Guid structureId);

            ReplaceModelObjectInternal(control, sfObject, doc);
        }

        protected override void OnRefreshDisplay(RhinoDoc doc, bool force)
        {
            // The force flag is passed through to the conduit unchanged.
            _displayConduit?.Refresh(force);
        }

        /// <summary>
        /// Produces the user data that CreateControlObject attaches to each new Rhino object.
        /// </summary>
        protected abstract TUserData CreateData(TSFObject sfObject);
    }
}
