/*
 * Adds one straight member to the structure of a picked member. Exactly one existing member is
 * picked, and only its structure is used. The user then gives a start point and an end point, with
 * a rubber-band line drawn from the start. The two points become a new Member wrapped in an
 * AddMembers command.
 */
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Members;
using RenraNexRhino;
using RenraNexRhino.Data;
using RenraNexRhino.Extensions;
using STUDIO.RhinoCommon.Extensions;
using Line = STUDIO.Core.Geometry.Line;

namespace RenraNexRhino.Commands.Structure
{
    public class AddMember_Command : RenraNexRhinoCommand
    {
        public AddMember_Command() => Instance = this;

        public static AddMember_Command Instance { get; private set; }

        public override string EnglishName => "SFAddMember";

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            string prompt = "Select a member of the structure to add to";

            // Minimum and maximum of 1 force exactly one member.
            Result result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 1, out List<RhinoControlBinding<Member, CurveObject, MemberData>> bindings);
            if (result != Result.Success) return result;

            RhinoControlBinding<Member, CurveObject, MemberData> binding = bindings[0];
            binding.ControlObject.Select(false);
            Member member = binding.RenraNexObject;

            Point3d start;
            using (GetPoint gp = new GetPoint())
            {
                gp.SetCommandPrompt("Start of member");
                gp.Get();

                if (gp.CommandResult() != Result.Success)
                    return gp.CommandResult();

                start = gp.Point();
            }

            // End keeps its default value unless the second Get actually returns a point.
            Point3d end = default;
            using (GetPoint gp = new GetPoint())
            {
                gp.PermitOrthoSnap(true);
                gp.SetCommandPrompt("End of member");

                gp.SetBasePoint(start, false);
                gp.DrawLineFromPoint(start, true);

                GetResult get = gp.Get();

                if (gp.CommandResult() != Result.Success)
                    return gp.CommandResult();

                if (get == GetResult.Point)
                    end = gp.Point();
            }

            Vector3d vector = end - start;
            // A zero or near-zero length ends the command with Nothing and no command.
            if (vector.IsTiny(2.3283064365386963E-10))
                return Result.Nothing;

            // The new member has an empty name and a null vector and goes into the picked member's
            // structure.
            command = new AddMembers(
                member.Structure.Id,
                new List<Member>(1) { new Member(new Line(start.ToStudioPoint3d(), end.ToStudioPoint3d()), "", (STUDIO.Core.Geometry.Vector3d)null) });

            return Result.Success;
        }
    }
}
