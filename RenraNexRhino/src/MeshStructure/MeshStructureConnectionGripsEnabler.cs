/*
 * Turns on connection grips for an object when called by Rhino or by a command. It does nothing
 * for objects that are not mesh structures or that have no connection points to show.
 */
using Rhino.DocObjects.Custom;
using Rhino.DocObjects;

namespace RenraNexRhino.MeshStructure
{
    class MeshStructureConnectionGripsEnabler
    {
        public void TurnOnGrips(RhinoObject rhObject)
        {
            if (rhObject == null) return;
            var structure = rhObject as MeshStructureObject;
            if (structure == null) return;

            var grips = new MeshStructureConnectionGrips(structure);

            if (!grips.CreateGrips()) return;

            rhObject.EnableCustomGrips(grips);
        }

    }
}
