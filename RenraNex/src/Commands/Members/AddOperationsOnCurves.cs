/*
 * Undoable command that adds a copy of an operation prototype to each listed member at every point
 * where any of the given curves crosses the member's axis. Execute edits a duplicate of the
 * structure from the active project and then swaps it in. Undo restores the stored original.
 * Member ids not found in the structure are skipped, and the duplicate replaces the structure even
 * when nothing was added.
 */
using STUDIO.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Structures;
using System.Text.Json.Serialization;

namespace RenraNex.Commands.Members
{
    [Serializable]
    [JsonDerivedType(typeof(AddOperationsOnCurves), "RenraNex.Commands.Members.AddOperationsOnCurves")]
    public class AddOperationsOnCurves : ICommand
    {
        /// <summary>
        /// Pre-Execute structure, restored by Undo; null until Execute runs.
        /// </summary>
        private Structure _originalStructure;

        public IOperation OperationPrototype { get; set; }

        public Guid StructureId { get; set; }

        /// <summary>
        /// Enumerated once per Execute; ids missing from the structure are ignored without error.
        /// </summary>
        public IEnumerable<Guid> MemberIds { get; set; }

        public IEnumerable<Curve> Curves { get; set; }

        public double Tolerance { get; set; }



        public AddOperationsOnCurves(Guid structureId, IEnumerable<Guid> memberIds, IOperation operationPrototype, IEnumerable<Curve> curves, double tolerance)
        {
            StructureId = structureId;
            MemberIds = memberIds;
            OperationPrototype = operationPrototype;
            Curves = curves;
            Tolerance = tolerance;
        }

        public bool Execute()
        {
            //Get active structure
            if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure))
                throw new InvalidOperationException("Structure does not exist in project.");

            //Duplicate structure for undo command
            _originalStructure = structure;

            // Edits go to this copy so the original stays intact for Undo.
            var duplicate = _originalStructure.DuplicateStructure();

            //Add operation to member
            foreach (var memberId in MemberIds)
                if (duplicate.Members.TryGet(memberId, out var member))
                {
                    // SelectMany flattens the hits of all curves into one sequence: a curve
                    // crossing the axis twice gives two points, and a curve that misses it gives
                    // none.
                    var intersectionPoints = Curves.SelectMany(curve => curve.IntersectWith(member.Axis));

                    var operations = new List<IOperation>();

                    foreach (var intersectionPoint in intersectionPoints)
                    {
                        // A fresh copy per hit, so no two placed operations share an instance.
                        var operation = OperationPrototype.Duplicate();

                        // Turns each hit point into a distance along the axis, e.g. parameter 0.5
                        // on a 3000-long axis gives 1500.
                        operation.Location = (member.Axis.ParameterAtPoint(intersectionPoint) * member.Axis.Length);

                        operations.Add(operation);
                    }

                    // The whole batch for a member is added before its member type recomputes the
                    // member's operations.
                    member.UserOperations.AddRange(operations);
                    //Update operations for member
                    member.MemberType?.UpdateMemberOperations(member);
                }


            //Replace structure in project
            RenraNexProject.ActiveProject.Structures.Replace(duplicate);

            // True whenever the structure exists, even if no member matched or no curve hit.
            return true;
        }

        /// <summary>
        /// Returns false only when Execute has not stored an original.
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
