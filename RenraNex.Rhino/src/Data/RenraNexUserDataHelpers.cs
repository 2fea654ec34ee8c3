/*
 * Finds user data of the requested type on a Rhino object's attributes. It returns false with a
 * null result when none is found.
 */
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.FileIO;
using RenraNex.Projects;
using System.Text.Json;

namespace RenraNex.Rhino.Data
{
  public static class RenraNexUserDataHelpers
  {
    public static bool TryGetUserData<TUserData>(RhinoObject rhinoObject, out TUserData? userData) where TUserData : UserData
    {
      userData = rhinoObject.Attributes.UserData.Find(typeof(TUserData)) as TUserData;
      return userData != null;
    }
  }
}
