/*
 * Lets the user pick RenraNex members and returns one FlipMemberNormal command per picked member,
 * grouped in a CompositeCommand. Each flip is addressed by the member's structure Id and its own
 * Id rather than by the selected Rhino object.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Net.Security;
using Rhino.Input.Custom;
using RenraNex.Rhino.Data;
using RenraNex.Commands;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Commands.Regions;
using RenraNex.Commands.Structures;

namespace RenraNex.Rhino.Commands.Structure
{
    public class FlipMemberNormal_Command : RenraNexRhinoCommand
    {
        public FlipMemberNormal_Command() => Instance = this;

        public static FlipMemberNormal_Command Instance { get; private set; }

        public override string EnglishName => "SFFlipMemberNormal";

        protected override Result CreateCommand(
          RhinoDoc doc,
          RunMode mode,
          out ICommand command)
        {
            command = null;

            var prompt = "Select members to flip normal";

            // GetRenraNexObjects performs the selection and fills members. Any non-success result,
            // such as a cancel, is returned before any command is built.
            var result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var members);

            if (result != Result.Success)
                return result;


            var commands = new List<ICommand>();
            foreach (var member in members)
            {
                // Two members of the same structure produce two separate flip commands that share
                // the same structure Id.
                commands.Add(new FlipMemberNormal(member.RenraNexObject.Structure.Id, member.RenraNexObject.Id));
            }

            command = new CompositeCommand(commands);

            return Result.Success;
        }
    }
}
