/*
 * Serves as the base for Rhino control change handlers, offering lookups from a control id or
 * binding to the typed Rhino object and from an object to its RenraNex user data. Here GetUserData
 * throws ArgumentException when the entry is missing, unlike RhinoControlMode's version, which
 * returns null.
 */
using RenraNex.Commands;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.UI.ViewModels.Services;
using RenraNex.UI.ViewModels.Services.ControlModes;
using RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling;
using RenraNex.UI.ViewModels.Services.ControlModes.DisplayConduits;
using RenraNex.UI.ViewModels.Services.Connectivity;
using Rhino;
using Rhino.DocObjects;
using RenraNexRhino.Data;
using System;

namespace RenraNexRhino.UI.Services.ControlModes
{
    /// <summary>
    /// Shared lookups for handlers whose controls are Rhino objects carrying RenraNex user data
    /// of type TUserData.
    /// </summary>
    public abstract class RhinoControlHandler<TSFObject, TControlObject, TUserData> :
        ControlChangeHandler<RhinoDoc, TSFObject, RhinoObject, Guid>
        where TSFObject : IRenraNexObject
        where TControlObject : RhinoObject
        where TUserData : RenraNexUserData<TSFObject>
    {
        public RhinoControlHandler() : base() { }

        protected TUserData? GetUserData(Guid controlId, RhinoDoc doc)
        {
            var control = GetControlObject(controlId, doc);
            return GetUserData(control, doc);
        }

        protected TUserData? GetUserData(RhinoObject control, RhinoDoc doc)
        {
            RenraNexUserDataHelpers.TryGetUserData(control, out TUserData data);
            // A missing or mismatched user-data entry is treated as an error, not as a null
            // result.
            if (data == null)
            {
                throw new ArgumentException("Rhino object did not contain a valid RenraNex user data entry.");
            }

            return data;
        }

        protected TControlObject GetControlObject(RichControlBinding<TSFObject, RhinoObject, Guid> binding)
        {
            // The explicit cast throws InvalidCastException if the bound control is not a
            // TControlObject.
            return (TControlObject)binding.ControlObject;
        }

        protected TControlObject? GetControlObject(Guid id, RhinoDoc doc)
        {
            // Find yields null for an unknown id; an object of another type makes the cast throw.
            return (TControlObject?)doc.Objects.Find(id);
        }
    }
}
