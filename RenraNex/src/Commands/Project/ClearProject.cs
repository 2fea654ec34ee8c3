/*
 * Empties the active project as one undoable step. Before clearing, it keeps a full copy of the
 * project made by a JSON round-trip, and Undo puts that copy back as the active project.
 */
using RenraNex.Projects;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenraNex.Commands.Project
{
    [Serializable]
    [JsonDerivedType(typeof(ClearProject), "RenraNex.Commands.Project.ClearProject")]
    public class ClearProject : ICommand
    {
        /// <summary>
        /// The copy is made by Execute and is read only by Undo.
        /// </summary>
        private RenraNexProject _project;

        public ClearProject()
        {
        }

        public bool Execute()
        {
            // The project is serialized and read back, so the copy is a separate object graph that
            // Clear cannot reach.
            _project = JsonSerializer.Deserialize<RenraNexProject>(RenraNexProject.ActiveProject.ToJson());
            RenraNexProject.ActiveProject.Clear();
            return true;
        }

        public bool Undo()
        {
            // The copy replaces the active project as a whole object; it is not merged into the
            // cleared one.
            RenraNexProject.ActiveProject = _project;
            return true;
        }
    }
}
