/*
 * Wraps Rhino's interactive object picking so that only objects carrying RenraNex user data can be
 * chosen. Both getters follow the same path: CustomGeometryFilter rejects unsuitable objects while
 * the user picks, then GetRenraNexObjects runs the pick, passes on Rhino's result unless it is
 * Success, and pairs each picked object with its RenraNex data. The non-generic getter accepts any
 * object with any IRenraNexUserData and returns the first such entry. The generic one also
 * requires a given RhinoObject subtype and user data type, and wraps each pick in a
 * RhinoControlBinding. GetMemberObject and GetConnectionObject fix those types for curve members
 * and point connections.
 */
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexRhino.Data
{
    /// <summary>
    /// Object getter that accepts only Rhino objects carrying any RenraNex user data.
    /// </summary>
    public class GetRenraNexObject : GetObject
    {
        /// <summary>
        /// Rhino calls this for each candidate during the pick. It returns true when the object's
        /// attributes hold at least one user data entry implementing IRenraNexUserData, whatever
        /// its concrete type.
        /// </summary>
        public override bool CustomGeometryFilter(RhinoObject rhObject, GeometryBase geometry, ComponentIndex componentIndex)
        {
            return rhObject.Attributes.UserData.OfType<IRenraNexUserData>().Any();
        }

        /// <summary>
        /// Runs a multi-object pick and fills renraNexGetResults with each picked object and its
        /// first RenraNex user data. The out list is created before any early return, so callers
        /// get an empty list rather than null on cancel.
        /// </summary>
        public Result GetRenraNexObjects(string prompt, int minimumNumber, int maximumNumer, out List<(RhinoObject rhObject, IRenraNexUserData userData)> renraNexGetResults)
        {
            renraNexGetResults = new List<(RhinoObject rhObject, IRenraNexUserData userData)>();

            // allow already selected to be selected
            AlreadySelectedObjectSelect = true;

            SetCommandPrompt(prompt);
            // Blocks until the user finishes or cancels; the count limits follow RhinoCommon's
            // GetMultiple rules.
            GetMultiple(minimumNumber, maximumNumer);

            // A cancelled or failed pick returns Rhino's own result unchanged and leaves the list
            // empty.
            if (CommandResult() != Result.Success)
            {
                return CommandResult();
            }

            // A success that has no first object is reported as a cancel.
            if (Object(0) == null)
            {
                return Result.Cancel;
            }

            for (var i = 0; i < ObjectCount; i++)
            {
                var rhObject = Object(i).Object();

                // Takes the first RenraNex user data found; the filter above ensures at least
                // one exists.
                var storedSFData = rhObject.Attributes.UserData.OfType<IRenraNexUserData>().First();
                renraNexGetResults.Add((rhObject, storedSFData));
            }

            if (renraNexGetResults == null || renraNexGetResults.Count == 0)
            {
                return Result.Cancel;
            }

            return Result.Success;
        }
    }

    /// <summary>
    /// The type parameters tie together the RenraNex object type, the Rhino geometry type and the
    /// user data class, so every accepted pick can be bound to its RenraNex object.
    /// </summary>
    public class GetRenraNexObject<TSFObject, TRhinoObject, TUserData> : GetObject
        where TSFObject : IRenraNexObject
        where TRhinoObject : RhinoObject
        where TUserData : RenraNexUserData<TSFObject>
    {
        public override bool CustomGeometryFilter(RhinoObject rhObject, GeometryBase geometry, ComponentIndex componentIndex)
        {
            TUserData storedData;
            // Both tests must pass. The object must be the expected Rhino subtype, such as a
            // PointObject for connections, and TryGetUserData must find TUserData on it.
            if (rhObject is TRhinoObject && RenraNexUserDataHelpers.TryGetUserData<TUserData>(rhObject, out storedData))
            {
                return true;
            }
            return false;
        }

        public Result GetRenraNexObjects(string prompt, int minimumNumber, int maximumNumer, out List<RhinoControlBinding<TSFObject, TRhinoObject, TUserData>> renraNexGetResults)
        {
            renraNexGetResults = new List<RhinoControlBinding<TSFObject, TRhinoObject, TUserData>>();

            // allow already selected to be selected
            AlreadySelectedObjectSelect = true;

            SetCommandPrompt(prompt);
            GetMultiple(minimumNumber, maximumNumer);

            if (CommandResult() != Result.Success)
            {
                return CommandResult();
            }

            if (Object(0) == null)
            {
                return Result.Cancel;
            }

            for (var i = 0; i < ObjectCount; i++)
            {
                var rhObject = Object(i).Object();

                // The cast relies on the filter having rejected anything that is not a
                // TRhinoObject.
                renraNexGetResults.Add(new RhinoControlBinding<TSFObject, TRhinoObject, TUserData>((TRhinoObject)rhObject));
            }

            if (renraNexGetResults == null || renraNexGetResults.Count == 0)
            {
                return Result.Cancel;
            }

            return Result.Success;
        }
    }

    /// <summary>
    /// Picks curve objects that carry MemberData.
    /// </summary>
    public class GetMemberObject : GetRenraNexObject<Member, CurveObject, MemberData>
    {
    }

    /// <summary>
    /// Picks point objects that carry ConnectionData.
    /// </summary>
    public class GetConnectionObject : GetRenraNexObject<Connection, PointObject, ConnectionData>
    {
    }
}
