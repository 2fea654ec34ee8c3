/*
 * Rhino command that turns a picked mesh into a mesh structure object with seeded structure data,
 * and puts it in the document in place of the picked object.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.DocObjects;

namespace RenraNexRhino.MeshStructure.Commands
{
    public class CreateMeshStructureCommand : Command
    {
        public CreateMeshStructureCommand()
        {
            _instance = this;
        }

        private static CreateMeshStructureCommand _instance;
        public static CreateMeshStructureCommand Instance => _instance;
        public override string EnglishName => "CreateMeshStructure";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef obj_ref;
            var rc = RhinoGet.GetOneObject("Select mesh", false, ObjectType.Mesh, out obj_ref);
            if (rc != Result.Success) return rc;

            // Building the object rebuilds the normals and gives each topology edge one
            // connection, so axis lines appear on the next redraw.
            var structure = new MeshStructureObject(obj_ref.Mesh());
            doc.Objects.Replace(obj_ref, structure);
            doc.Views.Redraw();

            
            return Result.Success;
        }
    }
}
