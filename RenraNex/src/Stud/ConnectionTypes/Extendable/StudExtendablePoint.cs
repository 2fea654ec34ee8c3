/*
 * Lists reference points: the overlap start and the designed or collapsed overlap end.
 */
namespace RenraNex.Stud.ConnectionTypes.Extendable
{
    public enum StudExtendablePoint
    {
        OverlapStart,
        DesignedOverlapEnd,
        CollapsedOverlapEnd
    }
}
