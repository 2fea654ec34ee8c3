/*
 * Undoable command that sets the color of one assembly inside a project structure. Execute finds
 * the structure by StructureId and the assembly by AssemblyId, stores the current color, assigns
 * the new one and passes the structure back to the project through Replace. Undo looks them up the
 * same way and restores the stored color.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Assemblies;

namespace RenraNex.Commands.Assemblies
{
    [Serializable]
    [JsonDerivedType(typeof(ModifyColor), "RenraNex.Commands.Assemblies.ModifyColor")]
    public class ModifyColor : ICommand
    {
        /// <summary>
        /// Color captured by Execute for Undo to write back; until Execute runs it is Color.Empty,
        /// so an Undo first would set the assembly to Empty.
        /// </summary>
        private System.Drawing.Color _originalColor = System.Drawing.Color.Empty;
        
        public Guid StructureId { get; set; }
        public Guid AssemblyId { get; set; }

        [JsonConverter(typeof(ColorJsonConverter))]
        public System.Drawing.Color Color { get; set; }

        public ModifyColor(Guid structureId, Guid assemblyId, System.Drawing.Color color)
        {
            StructureId = structureId;
            AssemblyId = assemblyId;
            Color = color;
        }

        public bool Execute()
        {
            if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure))
                throw new InvalidOperationException("Structure does not exist in project.");

            var assembly = structure.Assemblies.First(assembly => assembly.Id == AssemblyId) ?? throw new InvalidOperationException("Assembly does not exist in project.");
            _originalColor = assembly.Color;
            // The color is changed on the structure returned by TryGet, with no Duplicate as in
            // some other commands here, and Replace then passes that same instance back.
            assembly.Color = Color;
            RenraNexProject.ActiveProject.Structures.Replace(structure);
            return true;
        }

        public bool Undo()
        {
            if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure))
                throw new InvalidOperationException("Structure does not exist in project.");

            var assembly = structure.Assemblies.First(assembly => assembly.Id == AssemblyId) ?? throw new InvalidOperationException("Assembly does not exist in project.");
            // The stored color is kept after restoring, so repeating Undo writes the same value
            // again.
            assembly.Color = _originalColor;
            RenraNexProject.ActiveProject.Structures.Replace(structure);
            return true;
        }
    }
}
