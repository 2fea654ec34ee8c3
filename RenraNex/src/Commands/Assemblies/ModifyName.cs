/*
 * Undoable command that renames one assembly of a structure in the active project. Execute looks
 * up the structure and assembly, remembers the old name, sets Name and passes the structure to
 * Replace. Undo repeats the lookup and puts the remembered name back.
 */
using System;
using System.Linq;
using System.Text.Json.Serialization;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Assemblies;

namespace RenraNex.Commands.Assemblies
{
    [Serializable]
    [JsonDerivedType(typeof(ModifyName), "RenraNex.Commands.Assemblies.ModifyName")]
    public class ModifyName : ICommand
    {
        /// <summary>
        /// Old name saved by Execute; it is null until Execute runs, so an Undo first would set the
        /// name to null.
        /// </summary>
        private string _originalName;
        
        public Guid StructureId { get; set; }
        public Guid AssemblyId { get; set; }
        public string Name { get; set; }

        public ModifyName(Guid structureId, Guid assemblyId, string name)
        {
            StructureId = structureId;
            AssemblyId = assemblyId;
            Name = name;
        }

        public bool Execute()
        {
            if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure))
                throw new InvalidOperationException("Structure does not exist in project.");

            var assembly = structure.Assemblies.First(assembly => assembly.Id == AssemblyId) ?? throw new InvalidOperationException("Assembly does not exist in project.");
            _originalName = assembly.Name;
            // Edits the structure instance returned by TryGet directly rather than a duplicate,
            // then hands it back through Replace.
            assembly.Name = Name;
            RenraNexProject.ActiveProject.Structures.Replace(structure);
            return true;
        }

        public bool Undo()
        {
            if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure))
                throw new InvalidOperationException("Structure does not exist in project.");

            var assembly = structure.Assemblies.First(assembly => assembly.Id == AssemblyId) ?? throw new InvalidOperationException("Assembly does not exist in project.");
            // Unlike the member rename, the stored name is kept after undo, so a second Undo
            // restores it again.
            assembly.Name = _originalName;
            RenraNexProject.ActiveProject.Structures.Replace(structure);
            return true;
        }
    }
}
