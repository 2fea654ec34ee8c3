/*
 * Sets the display color of a structure chosen by id and restores the previous color on Undo. The
 * lookup fails with an exception in either direction if the structure is gone. After each change
 * the structure is passed to Replace so the collection holds the updated object.
 */
using STUDIO.Core.Serialization;
using RenraNex.Projects;
using RenraNex.Structures;
using System;
using System.Drawing;
using System.Text.Json.Serialization;

namespace RenraNex.Commands.Structures
{
    [Serializable]
    [JsonDerivedType(typeof(ModifyColor), "RenraNex.Commands.Structures.ModifyColor")]
    public class ModifyColor : ICommand
    {
        public System.Guid StructureId { get; set; }

        /// <summary>
        /// The library's color converter handles this property in JSON.
        /// </summary>
        [JsonConverter(typeof(STUDIO.Core.Serialization.ColorJsonConverter))]
        public System.Drawing.Color Color { get; set; }

        public ModifyColor(System.Guid structureId, System.Drawing.Color color)
        {
            StructureId = structureId;
            Color = color;
        }

        /// <summary>
        /// Execute captures this value before overwriting the color.
        /// </summary>
        private Color _originalColor;

        public bool Execute()
        {
            // The command stops with an exception instead of returning false when the id is
            // unknown.
            if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure))
            {
                throw new System.InvalidOperationException("Structure does not exist in project.");
            }
            _originalColor = structure.Color;
            structure.Color = Color;
            // The color is set on the retrieved object and then written back with Replace.
            RenraNexProject.ActiveProject.Structures.Replace(structure);
            return true;
        }

        public bool Undo()
        {
            // Undo looks the structure up again by id instead of using an object kept from
            // Execute.
            if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure))
            {
                throw new System.InvalidOperationException("Structure does not exist in project.");
            }
            structure.Color = _originalColor;
            // The saved color is reset to Color.Empty once it has been restored.
            _originalColor = System.Drawing.Color.Empty;
            RenraNexProject.ActiveProject.Structures.Replace(structure);
            return true;
        }
    }
}
