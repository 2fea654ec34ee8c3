// Line types of the active document used for STUDIO drawings, found by name or created.
using Rhino;
using Rhino.DocObjects;

namespace STUDIO.RhinoCommon.Styles
{
    public static class STUDIO_Linetypes
    {
        // Dashes one unit long with one-unit gaps.
        public static Linetype Dash_1_1_ => Get("STUDIO_Dash_1_1_", new[] { 1.0, -1.0 });

        static Linetype Get(string name, double[] segmentLengths)
        {
            var linetypes = RhinoDoc.ActiveDoc.Linetypes;
            var index = linetypes.Find(name);
            if (index < 0) index = linetypes.Add(name, segmentLengths);
            return linetypes[index];
        }
    }
}
