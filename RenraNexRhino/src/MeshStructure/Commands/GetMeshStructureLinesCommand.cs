/*
 * Rhino command that bakes a mesh structure's current member axis lines into the document as plain
 * line objects. The lines are computed once from the connection data when the command runs, so
 * later edits to the connections do not change the baked lines.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;

using RenraNexRhino.Members;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;

namespace RenraNexRhino.MeshStructure.Commands
{
    public class GetMeshStructureLinesCommand : Command
    {
        public GetMeshStructureLinesCommand()
        {
            _instance = this;
        }

        private static GetMeshStructureLinesCommand _instance;
        public static GetMeshStructureLinesCommand Instance => _instance;

        public override string EnglishName => "GetMeshStructureLines";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            MeshStructureObject structure;

            using (var go = new GetMeshStructureObject())
            {
                go.AlreadySelectedObjectSelect = true;
                go.SetCommandPrompt("Select mesh structure");
                go.Get();

                if (go.CommandResult() != Result.Success) return go.CommandResult();
                if (go.Object(0) == null) return Result.Failure;

                structure = go.Object(0).Object() as MeshStructureObject;
                if (structure == null) return Result.Failure;
            }

            if (structure != null)
            { 
                // Each face contributes one line per connection on its edges, so a connection on
                // an edge shared by two faces yields a line in each of those faces.
                var lines = structure.MeshStructureData.GetAxisLines();

                foreach(var line in lines)
                { doc.Objects.AddLine(line); }
            }

            doc.Views.Redraw();
            return Result.Success;
        }
    }

}
