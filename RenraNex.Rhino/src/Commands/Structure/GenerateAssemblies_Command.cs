/*
 * Lets the user pick RenraNex members, collects the distinct structures they belong to, and
 * returns one GenerateAssemblies command per structure inside a CompositeCommand. Picking a single
 * member is enough to cover its whole structure.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;
using System.Net.Security;
using Rhino.Input.Custom;
using RenraNex.Rhino.Data;
using RenraNex.Commands;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Commands.Regions;
using RenraNex.Commands.Structures;

namespace RenraNex.Rhino.Commands.Structure
{
    public class GenerateAssemblies_Command : RenraNexRhinoCommand
    {
        public GenerateAssemblies_Command() => Instance = this;

        public static GenerateAssemblies_Command Instance { get; private set; }

        public override string EnglishName => "SFGenerateAssemblies";

        protected override Result CreateCommand(
          RhinoDoc doc,
          RunMode mode,
          out ICommand command)
        {
            command = null;

            var prompt = "Select at least one member from each structure to generate assemblies";

            // The member selection and its cancel handling are the same as in the flip command,
            // and any non-success result is returned unchanged.
            var result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var members);

            if (result != Result.Success)
                return result;

            // Distinct runs on the structure objects before their Ids are taken. For example,
            // members from structures A, A and B yield two commands, one for A and one for B.
            var structureIds = members.Select(m => m.RenraNexObject.Structure).Distinct().Select(s => s.Id);

            var commands = new List<ICommand>();
            // The Select is lazy, so the structure Ids are computed during this loop.
            foreach (var structureId in structureIds)
            {
                commands.Add(new GenerateAssemblies(structureId));
            }

            command = new CompositeCommand(commands);

            return Result.Success;
        }
    }
}
