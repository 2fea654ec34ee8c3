using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using RenraNex.Projects;
using RenraNex.Rhino.Data;
using RenraNex.UI.ViewModels.Services.ControlModes;
using RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling;
using System;

namespace RenraNex.Rhino.UI.Services.ControlModes
{
    /// <summary>
    /// A helper class that builds upon the native <see cref="ControlChangeHandler{DocType, SFObjectType, ControlType, ControlIdentifierType}"/> to provide additional
    /// utility methods that handover some of the complexity of control handling by providing easy-to-use, strongly-typed methods that work directly
    /// with Rhino objects and documents so that the developer doesn't need to be concerned with constant casting.
    /// </summary>
    /// <typeparam name="TSFObject">The type of the underlying RenraNex object to process, which inherits <see cref="IRenraNexObject"/></typeparam>
    /// <typeparam name="TControlObject">The type of the corresponding control that the RenraNex object is rendered as.</typeparam>
    /// <typeparam name="TUserData">The type of user data that this handler is capable of understanding and working with,
    /// which inherits <see cref="RenraNexUserData{T}"/>.</typeparam>
    /// <remarks>
    /// Handlers that directly implement <see cref="ControlChangeHandler{DocType, SFObjectType, ControlType, ControlIdentifierType}"/> might
    /// be better suited to arbitrary mode types that do not have this uniform structure, but any modes that output meshes or any other uniform
    /// controls whose <see cref="UserData"/> contains a <see cref="RenraNexPieceUserData"/> may directly work with this class.
    /// </remarks>
    public abstract class RhinoControlHandler<TSFObject, TControlObject, TUserData> : ControlChangeHandler<RhinoDoc, TSFObject, RhinoObject, Guid>
        where TSFObject : IRenraNexObject where TControlObject : RhinoObject where TUserData : RenraNexUserData<TSFObject>
    {
        public RhinoControlHandler() { }

        /// <summary>
        /// Gets the user data of the control object within the doc that has the provided <paramref name="controlId"/>. This method
        /// tries to cast the control object to <typeparamref name="TControlObject"/> using the slower <see cref="RhinoDoc.Objects"/>
        /// <see cref="FileIO.CommonComponentTable{T}.Find(Guid)"/> method, but will throw an exception if the resulting object isn't directly
        /// castable.
        /// </summary>
        protected TUserData GetUserData(Guid controlId, RhinoDoc doc)
        {
            var control = GetControlObject(controlId, doc);
            return GetUserData(control, doc);
        }

        /// <summary>
        /// Gets the <see cref="RenraNexUserData{T}"/> attached to the control object, throwing an exception if no such data exists.
        /// </summary>
        /// <param name="control">The control object who should have attached data.</param>
        /// <param name="doc">The doc used to look up the communication partners for the control.</param>
        /// <returns>The <see cref="RenraNexUserData{T}"/> attached to the control, as long as there is already one.</returns>
        protected TUserData GetUserData(RhinoObject control, RhinoDoc doc)
        {
            // The return value of TryGetUserData is ignored; a null result is what signals missing
            // data.
            RenraNexUserDataHelpers.TryGetUserData(control, out TUserData sfUserData);
            // Missing user data is a caller error here, unlike RhinoControlMode.GetUserData, which
            // returns null.
            if (sfUserData == null)
                throw new ArgumentException("Rhino object did not contain a valid RenraNex user data entry.");

            return sfUserData;
        }

        /// <summary>
        /// Casts the object represented by the binding to <typeparamref name="TControlObject"/> and returns the result.
        /// </summary>
        /// <param name="binding">The binding to convert to a <typeparamref name="TControlObject"/>.</param>
        /// <returns>The control object as a <typeparamref name="TControlObject"/>.</returns>
        /// <exception cref="InvalidCastException">Argument doesn't support conversion to the necessary type.</exception>
        protected TControlObject GetControlObject(RichControlBinding<TSFObject, RhinoObject, Guid> binding)
        {
            // Explicit cast: a control of another RhinoObject subtype throws InvalidCastException
            // instead of returning null.
            return (TControlObject)binding.ControlObject;
        }

        /// <summary>
        /// Converts the control object with the provided <paramref name="id"/> in the provided <paramref name="doc"/> to a <typeparamref name="TControlObject"/>,
        /// throwing an exception if the resulting object is not of the desired object type.
        /// </summary>
        /// <param name="id">The Id of the control to obtain.</param>
        /// <param name="doc">The document to search for the corresponding control object.</param>
        /// <returns>The control object with an id of <paramref name="id"/> found in the <paramref name="doc"/> as a <typeparamref name="TControlObject"/>.</returns>
        /// <exception cref="InvalidCastException">The result was in a format that cannot be casted to the desired type.</exception>
        protected TControlObject GetControlObject(Guid id, RhinoDoc doc)
        {
            // If the id is not found, Find returns null and the cast passes null through, so the
            // following user-data lookup receives null.
            return (TControlObject)doc.Objects.Find(id);
        }
    }
}
