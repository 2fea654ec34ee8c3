/*
 * Undoable command that recolors one member of a structure in the active project. Execute finds
 * the structure and member, saves the current color, applies Color and passes the structure to
 * Replace. Undo restores the saved color and resets the saved value to Color.Empty.
 */
using System;
using System.Drawing;
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Members;

namespace RenraNex.Commands.Members
{
    [Serializable]
    [JsonDerivedType(typeof(ModifyColor), "RenraNex.Commands.Members.ModifyColor")]
    public class ModifyColor : ICommand
    {
        /// <summary>
        /// Color saved by Execute; it is Empty before Execute runs and after Undo.
        /// </summary>
        private System.Drawing.Color _originalColor = System.Drawing.Color.Empty;
        
        public Guid StructureId { get; set; }
        
        public Guid MemberId { get; set; }

        [JsonConverter(typeof(ColorJsonConverter))]
        public System.Drawing.Color Color { get; set; }

        public ModifyColor(Guid structureId, Guid memberId, System.Drawing.Color color)
        {
            StructureId = structureId;
            MemberId = memberId;
            Color = color;
        }

        public bool Execute()
        {
            if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure))
                throw new InvalidOperationException("Structure does not exist in project.");

            var member = structure.Members[MemberId] ?? throw new InvalidOperationException("Member does not exist in project.");
            _originalColor = member.Color;
            // The member is changed on the structure returned by TryGet, with no duplicate, before
            // Replace passes it back.
            member.Color = Color;
            RenraNexProject.ActiveProject.Structures.Replace(structure);
            return true;
        }

        public bool Undo()
        {
            if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure))
                throw new InvalidOperationException("Structure does not exist in project.");

            var member = structure.Members[MemberId] ?? throw new InvalidOperationException("Member does not exist in project.");
            member.Color = _originalColor;
            // Reset after restoring, so a second Undo without an Execute between would set the
            // member's color to Color.Empty.
            _originalColor = System.Drawing.Color.Empty;
            RenraNexProject.ActiveProject.Structures.Replace(structure);
            return true;
        }
    }
}
