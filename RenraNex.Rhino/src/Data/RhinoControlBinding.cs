/*
 * Pairs a Rhino object with its RenraNex user data and the project object that data links. All
 * three are captured once at construction. An object without user data of type TUserData makes the
 * constructor throw ArgumentException.
 */
using Rhino.DocObjects;
using RenraNex.Projects;
using System;

namespace RenraNex.Rhino.Data
{
  public class RhinoControlBinding<TSFObject, TRhinoObject, TUserData>
    where TUserData : RenraNexUserData<TSFObject>
    where TSFObject : IRenraNexObject
    where TRhinoObject : RhinoObject
  {
    public TRhinoObject ControlObject { get; }

    public TUserData UserData { get; }

    public TSFObject RenraNexObject { get; }

    public RhinoControlBinding(TRhinoObject rhinoObject)
    {
      ControlObject = rhinoObject;

      if (!RenraNexUserDataHelpers.TryGetUserData(rhinoObject, out TUserData? userData))
        throw new System.ArgumentException("Rhino object did not contain a valid RenraNex user data entry.");

      UserData = userData!;
      // This is a snapshot. A later RelinkToProject on the user data does not update this
      // property.
      RenraNexObject = userData.RenraNexObject;
    }
  }
}
