/*
 * Named positions used as the Start and End of an operation series.
 */
namespace RenraNex.Connections
{
    public enum StudInPlaneLocation
    {
        WebLip,
        WebWeb,
        LipLip,
        LipWeb,
        OverlapStart,
        OverlapEnd,
        AxisEndPoint
    }
}
