/*
 * Solver variable for the normal of one member segment. Its DomainComparer ranks candidates by how
 * closely they align with an optional guide vector, putting the most aligned first. If the domain
 * is still empty at initialization, the guide itself becomes the only candidate.
 */
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Geometry;
using RenraNex.Members;
using System;
using System.Collections.Generic;

namespace RenraNex.Model.Solver
{
    public class NormalVariable : Variable<(Member member, MemberSegment segment), Vector3d>
    {
        private readonly Vector3d _guide;

        public NormalVariable((Member member, MemberSegment segment) variableObject, Vector3d guide, IEnumerable<Vector3d> domain)
            : base(variableObject, domain) {

            _guide = guide?.Normalized();
            DomainComparer = Comparer<Vector3d>.Create((Vector3d a, Vector3d b) => {

                if (_guide == null)
                    return 0;

                // Example: with guide (0,0,1), candidates (0,0,1) and (1,0,0) have agreements 1
                // and 0. Negating the comparison makes the first compare lower, so it sorts ahead.
                var guideA = a.Normalized().Dot(_guide);
                var guideB = b.Normalized().Dot(_guide);

                // sort in descending order of normalized guide agreement -- we don't have an order function,
                // so we'll always sort in ascending order
                return -1 * guideA.CompareTo(guideB);
            });
        }

        protected override void OnInitialize(IProblem problem)
        {
            if(Domain.Count == 0 && _guide != null)
            {
                Domain = new List<Vector3d> { _guide };
            }
        }
    }
}
