using RenraNex.Assemblies;
using RenraNex.Members;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Strategies.Generators
{
    /// <summary>
    /// A class that can create intersection operations from benders by orthogonal intersection
    /// </summary>
    public abstract class IntersectOperationGenerator
    {
        public Operations.IOperation OperationPrototype { get; set; }

        /// <summary>
        /// A list of member IDs to restrict the operation to.
        /// If this list is empty, every member will be a processed.
        /// </summary>
        public HashSet<Guid> IncludedMemberIds { get; set; } = new HashSet<Guid>();

        public IntersectOperationGenerator(Operations.IOperation operationPrototype)
        {
            OperationPrototype = operationPrototype;
        }

        public void Execute(IAssembly assembly)
        {
            // get all the members of the assembly
            List<Member> studs = assembly.GetMembers();

            // if we want to create operations for just a few members
            // narrow down the studs list to just those ids
            if (IncludedMemberIds.Count > 0)
                studs = studs.Where(m => IncludedMemberIds.Contains(m.Id)).ToList();

            foreach (var stud in studs)
            {
                if (TryGetIntersection(stud, out List<Triple> intersections))
                {
                    // for every intersection, create an operation and add it to the list
                    var operationList = new List<Operations.IOperation>();

                    foreach (var intersection in intersections)
                    {
                        // a prototype of the operation
                        var operation = OperationPrototype.Duplicate();

                        // Location is a distance along the axis: parameter 0.25 on a 2000-long
                        // axis gives 1000... rather 500.
                        operation.Location = stud.Axis.ParameterAtPoint(intersection) * stud.Axis.Length;
                        operationList.Add(operation);
                    }

                    // add this operation to the list of studs UserOperations
                    stud.UserOperations.AddRange(operationList);

                    // update user operations
                    stud.MemberType?.UpdateMemberOperations(stud);
                }
            }
        }

        /// <summary>
        /// Abstraction to account for the differences in intersection detection
        /// between planes and lines.
        /// </summary>
        protected abstract bool TryGetIntersection(Member member, out List<Triple> intersections);
    }
}
