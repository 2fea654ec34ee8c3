/*
 * Changes the display color of one structure looked up by RegionId and can restore the old color.
 * Both Execute and Undo throw if the id is not in the active project. Both write through Replace
 * after changing the color.
 */
using STUDIO.Core.Serialization;
using RenraNex.Projects;
using RenraNex.Structures;
using System;
using System.Text.Json.Serialization;

using System.Drawing;


namespace RenraNex.Commands.Regions
{
    [Serializable]
    [JsonDerivedType(typeof(ModifyColor), "RenraNex.Commands.Regions.ModifyColor")]
    public class ModifyColor : ICommand
    {
        public Guid RegionId { get; set; }

        /// <summary>
        /// The color goes through the library's color converter when the command is serialized.
        /// </summary>
        [JsonConverter(typeof(STUDIO.Core.Serialization.ColorJsonConverter))]
        public Color Color { get; set; }

        public ModifyColor(Guid regionId, Color color)
        {
            RegionId = regionId;
            Color = color;
        }

        /// <summary>
        /// Execute records this color, and Undo reads it.
        /// </summary>
        private Color _originalColor;

        public bool Execute()
        {
            // The lookup is made in the project's Structures collection using RegionId.
            if (!RenraNexProject.ActiveProject.Structures.TryGet(RegionId, out var region))
            {
                throw new System.InvalidOperationException("Region does not exist in project.");
            }
            _originalColor = region.Color;
            region.Color = Color;
            // The structure is changed in place and then passed to Replace, so the collection
            // receives the updated object.
            RenraNexProject.ActiveProject.Structures.Replace(region);
            return true;
        }

        public bool Undo()
        {
            if (!RenraNexProject.ActiveProject.Structures.TryGet(RegionId, out var region))
            {
                throw new System.InvalidOperationException("Region does not exist in project.");
            }
            region.Color = _originalColor;
            // After restoring, the saved color is reset to Color.Empty.
            _originalColor = System.Drawing.Color.Empty;
            RenraNexProject.ActiveProject.Structures.Replace(region);
            return true;
        }
    }
}
