/*
 * Undoable command that strips whole assemblies out of a structure by removing their members.
 * Execute keeps the project's structure for Undo, works on a duplicate, and for each listed id
 * removes that assembly's members. If assemblies remain, the duplicate replaces the original;
 * otherwise the structure is removed from the project. Undo restores the kept structure, adding it
 * back when it was removed.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using RenraNex.Changes.Structures;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Assemblies;

namespace RenraNex.Commands.Assemblies
{
    /// <summary>
    /// Remove assemblies from a structure.
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(RemoveAssemblies), "RenraNex.Commands.Assemblies.RemoveAssemblies")]
    public class RemoveAssemblies : ICommand
    {
        /// <summary>
        /// Instance taken from the project before editing; Undo puts it back.
        /// </summary>
        private Structure _originalStructure = null;

        /// <summary>
        /// Id of the structure the assembly will be removed from.
        /// </summary>
        public Guid StructureId { get; set; }

        /// <summary>
        /// List of assembly ids to remove.
        /// </summary>
        public List<Guid> AssemblyIds { get; set; }

        public RemoveAssemblies(Guid structureId, List<Guid> assemblyIds)
        {
            StructureId = structureId;
            AssemblyIds = assemblyIds;
        }

        public bool Execute()
        {
            if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure))
                throw new InvalidOperationException("Structure does not exist in project.");

            _originalStructure = structure;
            var newStructure = _originalStructure.Duplicate();

            foreach (var assemblyId in AssemblyIds)
            {
                // Get is called without a presence check, so each id must name an assembly in the
                // structure.
                var assembly = newStructure.Assemblies.Get(assemblyId);
                RemoveMembers.Execute(newStructure, assembly.MemberIds);
            }

            // A structure left with no assemblies is dropped from the project entirely rather than
            // kept empty.
            if (newStructure.Assemblies.Count > 0)
                RenraNexProject.ActiveProject.Structures.Replace(newStructure);
            else
                RenraNexProject.ActiveProject.Structures.Remove(newStructure);

            return true;
        }

        public bool Undo()
        {
            // The structure may be gone after Execute, so Undo chooses Replace or Add depending on
            // whether the id is still present.
            if (RenraNexProject.ActiveProject.Structures.Contains(StructureId))
                RenraNexProject.ActiveProject.Structures.Replace(_originalStructure);
            else
                RenraNexProject.ActiveProject.Structures.Add(_originalStructure);

            return true;
        }
    }
}
