using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;

namespace STUDIO.Revit.ElementUtilities.StructureExtraction
{
    /// <summary>
    /// One structural layer of a wall, floor or ceiling: the element's outline as a planar subdivision in the
    /// layer's mid plane, that plane, and the layer's thickness (Revit internal units, feet).
    /// </summary>
    public class FramingSetup
    {
        public FramingSetup(PSub psub, Plane plane, double layerWidth, int layerIndex)
        {
            Psub = psub;
            Plane = plane;
            LayerWidth = layerWidth;
            LayerIndex = layerIndex;
        }

        public PSub Psub { get; }
        public Plane Plane { get; }
        public double LayerWidth { get; }
        /// <summary>The layer's index in the type's compound structure.</summary>
        public int LayerIndex { get; }
    }
}
