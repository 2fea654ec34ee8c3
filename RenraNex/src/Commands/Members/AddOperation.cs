/*
 * Undoable command that adds one copy of an operation prototype to a single member of a structure
 * in the active project. Execute finds the structure by id, edits a duplicate of it and swaps the
 * duplicate into the project. Undo puts the stored original back.
 */
using STUDIO.Core.Geometry;
using System;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Serialization.Json;
using RenraNex.Structures;
using System.Text.Json.Serialization;

namespace RenraNex.Commands.Members
{
    [Serializable]
    [JsonDerivedType(typeof(AddOperation), "RenraNex.Commands.Members.AddOperation")]
    public class AddOperation : ICommand
    {
        /// <summary>
        /// Structure as it was before Execute, kept for Undo. It is null until Execute runs and is
        /// set before the member lookup.
        /// </summary>
        private Structure _originalStructure;

        public IOperation OperationPrototype { get; set; }

        public Guid StructureId { get; set; }

        public Guid MemberId { get; set; }

        public Triple Location { get; set; }

        public AddOperation(Guid structureId, Guid memberId, IOperation operationPrototype, Triple location)
        {
            StructureId = structureId;
            MemberId = memberId;
            OperationPrototype = operationPrototype;
            Location = location;
        }

        public bool Execute()
        {
            //Get active structure
            if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure))
                throw new InvalidOperationException("Structure does not exist in project.");

            //Duplicate structure for undo command
            _originalStructure = structure;

            // All edits go to the duplicate, so the stored original stays as it was for Undo.
            var duplicate = _originalStructure.DuplicateStructure();

            //Add operation to member
            if (!duplicate.Members.TryGet(MemberId, out var member))
                return false;

            // Each command adds its own copy, so the prototype itself is never placed on a member.
            var operation = OperationPrototype.Duplicate();
            // The axis parameter scaled by the axis length gives the location as a distance along
            // the axis, e.g. 0.25 × 4000 = 1000.
            operation.Location = (member.Axis.ParameterAtPoint(Location) * member.Axis.Length);

            // The member type, if there is one, then recomputes the member's operations, which
            // must happen after the new operation is in UserOperations.
            member.UserOperations.Add(operation);
            //Update operations for member
            member.MemberType?.UpdateMemberOperations(member);

            //Replace structure in project
            RenraNexProject.ActiveProject.Structures.Replace(duplicate);

            return true;

        }

        /// <summary>
        /// Returns false only when Execute never stored an original.
        /// </summary>
        public bool Undo()
        {
            if (_originalStructure != null)
            {
                RenraNexProject.ActiveProject.Structures.Replace(_originalStructure);
                return true;
            }

            return false;
        }
    }
}
