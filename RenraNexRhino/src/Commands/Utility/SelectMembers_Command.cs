/*
 * Selects every object in the document that carries MemberData user data, whatever its geometry.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using RenraNexRhino.Data;
using System.Collections.Generic;

namespace RenraNexRhino.Commands.Utility
{
    public class SelectMembers_Command : Command
    {
        public SelectMembers_Command()
        {
            Instance = this;
        }

        public static SelectMembers_Command Instance { get; private set; }

        public override string EnglishName => "SFSelMembers";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            List<System.Guid> memberIds = new List<System.Guid>();

            foreach (var rhinoObject in doc.Objects)
            {
                // Only the presence of the user data counts; its contents are not checked.
                if (RenraNexUserDataHelpers.TryGetUserData(rhinoObject, out MemberData userData))
                {
                    // We are in business.
                    memberIds.Add(rhinoObject.Id);
                }
            }


            // All collected ids are selected in one call. If none are found, nothing new is
            // selected and the command still reports Success.
            doc.Objects.Select(memberIds);

            return Result.Success;
        }
    }
}
