using Rhino;
using Rhino.DocObjects;
using RenraNex.Projects;
using RenraNex.Rhino.Data;
using RenraNex.UI.ViewModels.Services.ControlModes;
using RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Rhino.UI.Services.ControlModes
{
    /// <summary>
    /// Defines the baseline properties and behaviors for a control mode that handles controls of the generic type <typeparamref name="TSFObject"/> with the
    /// control type <typeparamref name="TControlObject"/> whose user data is of the type <typeparamref name="TUserData"/>.
    /// </summary>
    public abstract class RhinoControlMode<TSFObject, TControlObject, TUserData> : ControlMode<RhinoDoc, TSFObject, RhinoObject, Guid>
        where TSFObject : IRenraNexObject where TControlObject : RhinoObject where TUserData : RenraNexUserData<TSFObject>
    {
        private readonly RenraNexObjectDisplayConduit<TSFObject> _displayConduit;

        /// <inheritdoc />
        public RhinoControlMode(string name, IControlChangeHandler<RhinoDoc, TSFObject, RhinoObject, Guid> controlHandler, RenraNexObjectDisplayConduit<TSFObject> displayConduit) : base(name, controlHandler)
        {
            _displayConduit = displayConduit;
        }

        /// <inheritdoc />
        public override bool GetBoundRenraNexObject(RhinoObject controlObject, out TSFObject sfObject, out Guid structureId)
        {
            sfObject = default;
            structureId = default;
            // The type check also rejects null, so objects without matching user data return false
            // with both outputs left at default.
            if (GetUserData(controlObject) is TUserData userData)
            {
                sfObject = userData.RenraNexObject;
                structureId = userData.StructureId;
                return true;
            }

            return false;
        }

        /// <inheritdoc />
        protected override Guid GetControlIdentifier(RhinoObject platformObject)
        {
            return platformObject.Id;
        }

        /// <summary>
        /// Gets the platform-specific user data of the doc object in the active Rhino document.
        /// </summary>
        /// <param name="hostObject">The object to get the user data for.</param>
        /// <returns>The user data of <paramref name="hostObject"/> as a <typeparamref name="TUserData"/>.</returns>
        protected TUserData GetUserData(RhinoObject hostObject)
        {
            RenraNexUserDataHelpers.TryGetUserData(hostObject, out TUserData userData);
            return userData;
        }

        /// <summary>
        /// Creates a <typeparamref name="TControlObject"/> control object, adds corresponding user data, and returns the id of the control object.
        /// </summary>
        /// <param name="sfObject">The original RenraNex object</param>
        /// <param name="doc">The doc to place the control in.</param>
        /// <returns>The id of the created control object.</returns>
        protected override Guid CreateControlObject(TSFObject sfObject, RhinoDoc doc)
        {
            // The object must already be in the document so it can be found by id before user data
            // is attached.
            Guid objectId = CreateModelObjectInternal(sfObject, doc);
            ((TControlObject)doc.Objects.Find(objectId)).Attributes.UserData.Add(CreateData(sfObject));

            return objectId;
        }

        /// <inheritdoc />
        protected override void DeleteControlObject(Guid controlId, RhinoDoc doc)
        {
            // The second argument deletes the object even if it is locked.
            doc.Objects.Delete(controlId, true);
        }

        /// <inheritdoc />
        protected override void OnBindingsChanged(List<IControlBinding<Guid>> added, List<IControlBinding<Guid>> removed, List<IControlBinding<Guid>> replaced)
        {
            // Added and replaced bindings are both re-added to the conduit so replacements show
            // current data.
            if (added.Any() || replaced.Any())
            {
                foreach (IControlBinding<Guid> add in added.Concat(replaced))
                {
                    // Throws if the structure id is not in the project; First throws if no object
                    // in it has the bound id.
                    var structure = RenraNexProject.ActiveProject.Structures[add.StructureId];
                    var sfObject = GetObjects(structure).First(o => o.Id == add.RenraNexObjectId);
                    _displayConduit?.Add(sfObject);
                }
            }

            foreach (var rem in removed)
            {
                _displayConduit?.Remove(rem.RenraNexObjectId);
            }
        }

        /// <inheritdoc />
        protected override void UpdateControlObject(IControlBinding<Guid> binding, RhinoDoc doc)
        {
            // A binding whose control no longer exists in the document is silently skipped.
            var controlObj = (TControlObject)doc.Objects.FindId(binding.ControlIdentifier);

            if (controlObj == null)
            {
                return;
            }

            // If the control lacks matching user data, sfObject stays default and is still passed
            // to the replacement.
            GetBoundRenraNexObject(controlObj, out TSFObject sfObject, out Guid _);

            ReplaceModelObjectInternal(controlObj, sfObject, doc);
        }

        /// <inheritdoc />
        protected override void OnStateChange(RichControlBinding<TSFObject, RhinoObject, Guid> binding, ControlState state)
        {
            if (binding.RenraNexObject != null) _displayConduit?.SetDisplayState(binding.RenraNexObject.Id, state);
        }

        /// <inheritdoc />
        protected override void OnRefreshDisplay(RhinoDoc doc, bool force)
        {
            _displayConduit?.Refresh(force);
        }

        /// <summary>
        /// Creates the platform-specific model object with actual geometry from the provided <paramref name="sfObject"/>.
        /// </summary>
        protected abstract Guid CreateModelObjectInternal(TSFObject sfObject, RhinoDoc doc);

        /// <summary>
        /// Replaces the provided <paramref name="control"/> with an equivalent control object that represents the provided <paramref name="sfObject"/>.
        /// </summary>
        /// <param name="control">The control to be replaced.</param>
        /// <param name="sfObject">The object that the replacement control should represent.</param>
        /// <param name="doc">The doc in which to update the control.</param>
        protected abstract void ReplaceModelObjectInternal(TControlObject control, TSFObject sfObject, RhinoDoc doc);

        /// <summary>
        /// Creates platform-specific user data from the provided RenraNex object.
        /// </summary>
        protected abstract TUserData CreateData(TSFObject sfObject);
    }
}
