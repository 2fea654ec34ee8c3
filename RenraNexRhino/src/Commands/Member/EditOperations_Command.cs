/*
 * Lets the user pick members and shows draggable grips for their user-defined operations. One
 * OperationGripsEnabler is made on the first run and registered with Rhino for the OperationGrips
 * type. Each run then uses it to build grips on every picked member.
 */
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNexRhino.Members;
using RenraNexRhino.Members.Commands;

namespace RenraNexRhino.Commands.Member
{
    public class EditOperations_Command : Command
    {
        OperationGripsEnabler enabler;
        static EditOperations_Command _instance;
        public EditOperations_Command()
        {
            _instance = this;
        }

        public static EditOperations_Command Instance => _instance;

        public override string EnglishName => "SFEditOperations";

        protected override Result RunCommand(Rhino.RhinoDoc doc, RunMode mode)
        {
            // The null check keeps the enabler from being registered more than once across runs.
            if(enabler == null)
            {
                enabler = new OperationGripsEnabler();
                CustomObjectGrips.RegisterGripsEnabler(enabler.TurnOnGrips, typeof(OperationGrips));
            }

            var getter = new GetMemberObject();
            string prompt = "Select a members to edit operations";
            var result = getter.GetMemberObjects(prompt, 1, 0, out var memberObjects);

            foreach (var memberObject in memberObjects)
            {
                if (memberObject != null)
                {
                    // Grips that are already on are switched off first, so the member gets a newly
                    // built set from its current operations.
                    if (memberObject.GripsOn)
                    {
                        memberObject.GripsOn = false;
                    }
                    enabler.TurnOnGrips(memberObject);
                }
            }

            doc.Views.Redraw();
            return Result.Success;
        }
    }
}
