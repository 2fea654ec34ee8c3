/*
 * Removes several structures from the active project by id and keeps each removed object so Undo
 * can bring it back. Execute stops with an exception at the first id it cannot find. Undo restores
 * the structures by adding them back or replacing them, depending on whether the id is present.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using RenraNex.Projects;
using RenraNex.Structures;

namespace RenraNex.Commands.Structures
{
    [Serializable]
    [JsonDerivedType(typeof(RemoveStructures), "RenraNex.Commands.Structures.RemoveStructures")]
    public class RemoveStructures : ICommand
    {
        /// <summary>
        /// The ids are handled in list order in both directions.
        /// </summary>
        public List<Guid> StructureIds { get; set; }

        public RemoveStructures(List<Guid> structureIds)
        {
            StructureIds = structureIds;
        }

        /// <summary>
        /// This dictionary maps each removed id to its structure object. Execute rebuilds it on
        /// each run.
        /// </summary>
        private Dictionary<Guid, Structure> _oldStructures;

        public bool Execute()
        {
            _oldStructures = new Dictionary<Guid, Structure>();
            foreach (var id in StructureIds)
            {
                // Structures earlier in the list are already removed when a missing id throws. A
                // repeated id also throws, because its first pass has already removed it.
                if (!RenraNexProject.ActiveProject.Structures.TryGet(id, out Structure structure))
                {
                    throw new InvalidOperationException("Structure does not exist in project.");
                }
                // The object is saved before removal so Undo can return this same instance.
                _oldStructures.Add(id, structure);
                RenraNexProject.ActiveProject.Structures.Remove(structure);
            }
            return true;
        }

        public bool Undo()
        {
            foreach (var id in StructureIds)
            {
                // If a structure with the id exists again, it is overwritten with the saved one.
                // Otherwise the saved one is added.
                if (RenraNexProject.ActiveProject.Structures.Contains(id))
                {
                    RenraNexProject.ActiveProject.Structures.Replace(_oldStructures[id]);
                }
                else
                {
                    RenraNexProject.ActiveProject.Structures.Add(_oldStructures[id]);
                }
            }
            return true;
        }
    }
}
