/*
 * Lets a user pick Rhino objects that carry RenraNex user data. The non-generic class accepts any
 * object with some IRenraNexUserData and returns each object paired with its data. The generic
 * class also requires a given Rhino object type and user data type, and wraps each picked object
 * in a RhinoControlBinding. GetMemberObject and GetConnectionObject fix those types for members
 * drawn as curves and connections drawn as points. GetRenraNexObjects sets the prompt, runs
 * GetMultiple and then reads the picked objects from the same instance.
 */
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Runtime.InteropWrappers;
using RenraNex.Projects;
using STUDIO.RhinoCommon.UI.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace RenraNex.Rhino.Data
{
    public class GetRenraNexObject : GetObject
    {
        public override bool CustomGeometryFilter(RhinoObject rhObject, global::Rhino.Geometry.GeometryBase geometry, global::Rhino.Geometry.ComponentIndex componentIndex)
        {
            // The loop returns on its first match, so it only checks whether any attached user
            // data implements IRenraNexUserData.
            foreach (IRenraNexUserData userData in rhObject.Attributes.UserData.OfType<IRenraNexUserData>())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The out list is created before any return, so it is empty on the early exits. The pick's
        /// own result is returned when it is not Success (for example a cancel), Nothing when no
        /// object came back, and Success otherwise.
        /// </summary>
        public Result GetRenraNexObjects(string prompt, int minimumNumber, int maximumNumer, out List<(RhinoObject rhObject, IRenraNexUserData sfData)> renraNexGetResults)
        {
            renraNexGetResults = new List<(RhinoObject rhObject, IRenraNexUserData sfData)>();

            // Set Selections
            AlreadySelectedObjectSelect = true;

            SetCommandPrompt(prompt);

            // Completing the Get
            GetMultiple(minimumNumber, maximumNumer);

            if (CommandResult() != global::Rhino.Commands.Result.Success)
            {
                return CommandResult();
            }

            if (Object(0) == null)
            {
                return global::Rhino.Commands.Result.Nothing;
            }

            // Get our object into our userData
            for (int i = 0; i < ObjectCount; i++)
            {
                RhinoObject rhinoObject = Object(i).Object();
                // First() relies on CustomGeometryFilter having admitted only objects with such
                // data. If an object has several such entries, the first one attached is used.
                var sfData = rhinoObject.Attributes.UserData.OfType<IRenraNexUserData>().First();

                renraNexGetResults.Add((rhinoObject, sfData));
            }

            if (renraNexGetResults == null || renraNexGetResults.Count == 0)
            {
                return global::Rhino.Commands.Result.Nothing;
            }

            return global::Rhino.Commands.Result.Success;
        }
    }

    /// <summary>
    /// Narrows the pick to objects of type TRhinoObject that also carry TUserData, and returns each
    /// one as a binding built from the picked object.
    /// </summary>
    public class GetRenraNexObject<TSFObject, TRhinoObject, TUserData> : GetObject
        where TSFObject : IRenraNexObject
        where TRhinoObject : RhinoObject
        where TUserData : RenraNexUserData<TSFObject>
    {
        public override bool CustomGeometryFilter(RhinoObject rhObject, global::Rhino.Geometry.GeometryBase geometry, global::Rhino.Geometry.ComponentIndex componentIndex)
        {
            // Both tests must pass: for GetConnectionObject, a point with no ConnectionData, or a
            // curve that has ConnectionData, is rejected.
            if (rhObject is TRhinoObject && RenraNexUserDataHelpers.TryGetUserData<TUserData>(rhObject, out _))
                return true;

            return false;
        }

        public Result GetRenraNexObjects(string prompt, int minimumNumber, int maximumNumer, out List<RhinoControlBinding<TSFObject, TRhinoObject, TUserData>> renraNexGetResults)
        {
            renraNexGetResults = new List<RhinoControlBinding<TSFObject, TRhinoObject, TUserData>>();

            // Set Selections
            AlreadySelectedObjectSelect = true;

            SetCommandPrompt(prompt);

            // Completing the Get
            GetMultiple(minimumNumber, maximumNumer);

            if (CommandResult() != global::Rhino.Commands.Result.Success)
            {
                return CommandResult();
            }

            if (Object(0) == null)
            {
                return global::Rhino.Commands.Result.Nothing;
            }

            for (int i = 0; i < ObjectCount; i++)
            {
                RhinoObject rhinoObject = Object(i).Object();
                // The cast relies on CustomGeometryFilter having admitted only TRhinoObject
                // instances.
                renraNexGetResults.Add(new RhinoControlBinding<TSFObject, TRhinoObject, TUserData>((TRhinoObject)rhinoObject));
            }

            if (renraNexGetResults == null || renraNexGetResults.Count == 0)
            {
                return global::Rhino.Commands.Result.Nothing;
            }

            return global::Rhino.Commands.Result.Success;
        }
    }

    /// <summary>
    /// Picks curve objects that carry MemberData.
    /// </summary>
    public class GetMemberObject : GetRenraNexObject<Members.Member, CurveObject, MemberData>
    {

    }

    /// <summary>
    /// Picks point objects that carry ConnectionData, matching how ConnectionControlMode draws each
    /// connection as a point.
    /// </summary>
    public class GetConnectionObject : GetRenraNexObject<Connections.Connection, PointObject, ConnectionData>
    {

    }
}
