/*
 * Renames a structure chosen by id and restores its previous name on Undo. Both directions go
 * through one helper. The helper looks the structure up, returns the current name, sets the new
 * one and writes the structure back with Replace.
 */
using RenraNex.Projects;
using RenraNex.Structures;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Commands.Structures
{
    [Serializable]
    [JsonDerivedType(typeof(ModifyName), "RenraNex.Commands.Structures.ModifyName")]
    public class ModifyName : ICommand
    {
        public Guid StructureId { get; set; }
        public string Name { get; set; }

        public ModifyName(Guid structureId, string name)
        {
            StructureId = structureId;
            Name = name;
        }

        /// <summary>
        /// Execute stores the name the structure had before it was renamed.
        /// </summary>
        private string _originalName = "";

        public bool Execute()
        {
            // The helper either throws or returns true, so when Execute returns normally the
            // captured original name is stored.
            _originalName = ChangeStructureName(Name, out string orginalName) ? orginalName : _originalName;
            return true;
        }

        public bool Undo()
        {
            // Undo reapplies the saved name and ignores the name being replaced.
            return ChangeStructureName(_originalName, out _);
        }

        private bool ChangeStructureName(string name, out string originalName)
        {
            // A missing id and a null entry both throw, so the method returns only true.
            if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out Structure structure) || structure == null)
            {
                throw new System.InvalidOperationException("Structure does not exist in project.");
            }
            originalName = structure.Name;
            structure.Name = name;
            // Replace stores the renamed object back into the collection.
            RenraNexProject.ActiveProject.Structures.Replace(structure);
            return true;
        }
    }
}
