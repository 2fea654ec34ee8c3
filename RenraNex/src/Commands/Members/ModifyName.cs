/*
 * Undoable command that renames one member of a structure in the active project. Execute looks up
 * the structure and member by id, keeps the old name and sets Name; Undo restores the kept name
 * and then clears it to an empty string. Both pass the edited structure back through Replace.
 */
using System;
using System.Text.Json.Serialization;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Members;

namespace RenraNex.Commands.Members
{
    [Serializable]
    [JsonDerivedType(typeof(ModifyName), "RenraNex.Commands.Members.ModifyName")]
    public class ModifyName : ICommand
    {
        /// <summary>
        /// Old name saved by Execute; null before it runs.
        /// </summary>
        private string _originalName;
        
        public Guid StructureId { get; set; }
        public Guid MemberId { get; set; }
        public string Name { get; set; }

        public ModifyName(Guid structureId, Guid memberId, string name)
        {
            StructureId = structureId;
            MemberId = memberId;
            Name = name;
        }

        public bool Execute()
        {
            if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure))
                throw new InvalidOperationException("Structure does not exist in project.");

            var member = structure.Members[MemberId] ?? throw new InvalidOperationException("Member does not exist in project.");
            _originalName = member.Name;
            // Edits the member inside the structure returned by TryGet directly, without a
            // duplicate.
            member.Name = Name;
            RenraNexProject.ActiveProject.Structures.Replace(structure);
            return true;
        }

        public bool Undo()
        {
            if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure))
                throw new InvalidOperationException("Structure does not exist in project.");

            var member = structure.Members[MemberId] ?? throw new InvalidOperationException("Member does not exist in project.");
            member.Name = _originalName;
            // After undo the kept name is an empty string, so a repeated Undo would blank the
            // member's name.
            _originalName = string.Empty;
            RenraNexProject.ActiveProject.Structures.Replace(structure);
            return true;
        }
    }
}
