/*
 * Lists relations between normals, from perpendicular and parallel through combined parallel,
 * antiparallel and perpendicular cases; Perpendicular is zero.
 */
namespace RenraNex.Model.Solver.Constraints
{
    public enum NormalRelation
    {
        Perpendicular,
        Parallel,
        Antiparallel,
        ParallelOrAntiparallel,
        ParallelAntiparallelOrPerpendicular
    }
}
