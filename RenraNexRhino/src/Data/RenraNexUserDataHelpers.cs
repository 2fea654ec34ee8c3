using Rhino.DocObjects;
using Rhino.DocObjects.Custom;

namespace RenraNexRhino.Data
{
    public static class RenraNexUserDataHelpers
    {

        /// <summary>
        /// Retrieves the RenraNex user data object from the given RhinoObject.
        /// </summary>
        /// <typeparam name="TUserData">
        /// The object type of the user data.
        /// </typeparam>
        public static bool TryGetUserData<TUserData>(RhinoObject rhinoObject, out TUserData userData)
            where TUserData : UserData
        {
            // Find matches on the exact user data type, and the cast yields null when no such
            // entry exists.
            userData = rhinoObject.Attributes.UserData.Find(typeof(TUserData)) as TUserData;

            // False means the object carries no RenraNex user data of the requested type.
            return userData != null;
        }
    }
}
