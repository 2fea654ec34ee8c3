/*
 * Yields 3D geometries for an operation on a member, and CanProvide tests the same member and
 * operation pair.
 */
using RenraNex.Members;
using System.Collections.Generic;

namespace RenraNex.Operations
{
    public interface IOperationGeometryProvider
    {
        bool CanProvide(Member member, IOperation operation);

        IEnumerable<IOperationGeometry> GetGeometry(
            Member member,
            IOperation operation
        );
    }
}
