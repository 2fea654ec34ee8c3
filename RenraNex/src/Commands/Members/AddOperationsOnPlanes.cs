/*
 * Undoable command that adds a copy of an operation prototype to each listed member wherever any
 * given plane cuts the member's axis. Intersections come from CurvePlaneIntersection.Intersect.
 * Execute edits a duplicate of the active project's structure and swaps it in, and Undo restores
 * the stored original. Members not found in the structure are skipped, and the duplicate is
 * swapped in even if no plane cut any axis.
 */
using STUDIO.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Structures;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry.Intersect;

namespace RenraNex.Commands.Members
{
    [Serializable]
    [JsonDerivedType(typeof(AddOperationsOnPlanes), "RenraNex.Commands.Members.AddOperationsOnPlanes")]
    public class AddOperationsOnPlanes : ICommand
    {
        /// <summary>
        /// Pre-Execute structure kept for Undo; null until Execute runs.
        /// </summary>
        private Structure _originalStructure;

        public IOperation OperationPrototype { get; set; }

        public Guid StructureId { get; set; }

        /// <summary>
        /// Enumerated once per Execute; ids absent from the structure are ignored.
        /// </summary>
        public IEnumerable<Guid> MemberIds { get; set; }

        public IEnumerable<Plane> Planes { get; set; }

        public double Tolerance { get; set; }



        public AddOperationsOnPlanes(Guid structureId, IEnumerable<Guid> memberIds, IOperation operationPrototype, IEnumerable<Plane> planes, double tolerance)
        {
            StructureId = structureId;
            MemberIds = memberIds;
            OperationPrototype = operationPrototype;
            Planes = planes;
            Tolerance = tolerance;
        }

        public bool Execute()
        {
            //Get active structure
            if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure))
                throw new InvalidOperationException("Structure does not exist in project.");

            //Duplicate structure for undo command
            _originalStructure = structure;

            // Changes are made on this copy so the original is untouched for Undo.
            var duplicate = _originalStructure.DuplicateStructure();

            //Add operation to member
            foreach (var memberId in MemberIds)
                if (duplicate.Members.TryGet(memberId, out var member))
                {
                    // Results for all planes are flattened into one sequence; a plane that misses
                    // the axis contributes no points.
                    var intersectionPoints = Planes.SelectMany(plane => CurvePlaneIntersection.Intersect(member.Axis, plane));

                    var operations = new List<IOperation>();

                    foreach (var intersectionPoint in intersectionPoints)
                    {
                        // Each cut gets its own copy of the prototype.
                        var operation = OperationPrototype.Duplicate();

                        // Converts the cut point into a distance along the axis, e.g. parameter
                        // 0.2 on a 5000-long axis gives 1000.
                        operation.Location = (member.Axis.ParameterAtPoint(intersectionPoint) * member.Axis.Length);

                        operations.Add(operation);
                    }

                    // Operations are added together, then the member type, if set, recomputes the
                    // member's operations.
                    member.UserOperations.AddRange(operations);
                    //Update operations for member
                    member.MemberType?.UpdateMemberOperations(member);
                }


            //Replace structure in project
            RenraNexProject.ActiveProject.Structures.Replace(duplicate);

            // True whenever the structure was found, whether or not anything was added.
            return true;
        }

        /// <summary>
        /// Returns false only when no original was stored by Execute.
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
