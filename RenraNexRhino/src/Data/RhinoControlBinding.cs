using Rhino.DocObjects;
using RenraNex.Projects;

namespace RenraNexRhino.Data
{
    /// <summary>
    /// Binds a Rhino object to the RenraNex object carried in its user data, so both can be used
    /// together.
    /// </summary>
    public class RhinoControlBinding<TSFObject, TRhinoObject, TUserData> where TSFObject : IRenraNexObject where TUserData : RenraNexUserData<TSFObject> where TRhinoObject : RhinoObject
    {


        /// <summary>
        /// The Rhino object that the receiving RenraNex object is linked to.
        /// </summary>
        public TRhinoObject ControlObject { get; }

        /// <summary>
        /// The RenraNex user data of the given <see cref="ControlObject"/>.
        /// </summary>
        public TUserData UserData { get; }

        /// <summary>
        /// The RenraNex object that is associated with the given <see cref="ControlObject"/>.
        /// </summary>
        public TSFObject RenraNexObject { get; }




        public RhinoControlBinding(TRhinoObject rhinoObject)
        {
            ControlObject = rhinoObject;

            // Construction fails rather than producing a binding whose RenraNex side is missing.
            if (!RenraNexUserDataHelpers.TryGetUserData<TUserData>(rhinoObject, out var userData))
            {
                throw new System.ArgumentException("Rhino object did not contain a valid RenraNex user data entry.");
            }
            


            this.UserData = userData;
            // Taken once at construction; a later RelinkToProject on the user data is not
            // reflected here.
            RenraNexObject = userData.RenraNexObject;
        }
    }
}
