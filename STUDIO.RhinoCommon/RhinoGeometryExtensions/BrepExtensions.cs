// The ref-argument form of BrepConversions.TryToPsub.
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.RhinoCommon.Extensions;

namespace STUDIO.RhinoCommon.RhinoGeometryExtensions
{
    public static class BrepExtensions
    {
        // Sets psub and plane only on success; on failure both keep the values passed in.
        public static bool TryToPsub(this Rhino.Geometry.Brep brep, ref PSub psub, ref Plane plane)
        {
            if (!BrepConversions.TryToPsub(brep, out var p, out var pl)) return false;
            psub = p;
            plane = pl;
            return true;
        }
    }
}
