/*
 * Rhino command that shows a draggable grip for each connection point of a chosen mesh structure.
 * On its first run it registers a grips enabler for the connection grips type. It then asks for a
 * structure and builds a fresh set of grips for it.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;

using RenraNexRhino.Members;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;

namespace RenraNexRhino.MeshStructure.Commands
{
    public class ConnectionPointsOnCommand : Command
    {
        MeshStructureConnectionGripsEnabler enabler;

        public ConnectionPointsOnCommand()
        {
            _instance = this;
        }

        private static ConnectionPointsOnCommand _instance;
        public static ConnectionPointsOnCommand Instance => _instance;

        public override string EnglishName => "ConnectionPointsOn";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Registration happens once per command instance; later runs reuse the stored enabler.
            if (enabler == null)
            {
                enabler = new MeshStructureConnectionGripsEnabler();
                CustomObjectGrips.RegisterGripsEnabler(new TurnOnGripsEventHandler(enabler.TurnOnGrips), typeof(MeshStructureConnectionGrips));
            }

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
                // Existing grips are switched off first, so the new set is built from the current
                // connection list, including points added since grips were last shown.
                if (structure.GripsOn)
                { structure.GripsOn = false; }

                // Calls the enabler directly instead of waiting for Rhino to turn grips on.
                enabler.TurnOnGrips(structure);
            }

            doc.Views.Redraw();
            return Result.Success;
        }
    }
}
