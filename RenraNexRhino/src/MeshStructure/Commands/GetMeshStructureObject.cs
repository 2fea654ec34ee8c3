/*
 * Object getter whose filter accepts only mesh structure objects, so prompts that use it skip
 * every other kind of object.
 */
using Rhino.Input.Custom;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace RenraNexRhino.MeshStructure.Commands
{
    class GetMeshStructureObject : GetObject
    {
        public override bool CustomGeometryFilter(RhinoObject rhObject, GeometryBase geometry, ComponentIndex componentIndex)
        {
            return rhObject is MeshStructureObject;
        }
    }
}
