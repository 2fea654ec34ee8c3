// Layers of the active document that STUDIO bakes into, found by full path or created.
using Rhino;
using Rhino.DocObjects;

namespace STUDIO.RhinoCommon.Styles
{
    public static class STUDIO_Layers
    {
        // Top-level layer holding one sub-layer per baked structure.
        public static Layer StructuresLayer => GetLayer("Structures", null);

        // Top-level layer holding the baked drawings and tables.
        public static Layer DrawingsLayer => GetLayer("Drawings", null);

        // The layer `name` under `parent` (top level when parent is null). A missing layer is added;
        // it takes its colour, plot colour, plot weight and line type from `attributes` when given.
        public static Layer GetLayer(string name, Layer parent, ObjectAttributes attributes = null)
        {
            var layers = RhinoDoc.ActiveDoc.Layers;
            var path = parent == null ? name : parent.FullPath + "::" + name;
            var index = layers.FindByFullPath(path, -1);
            if (index < 0)
            {
                var layer = new Layer { Name = name };
                if (parent != null) layer.ParentLayerId = parent.Id;
                if (attributes != null)
                {
                    layer.Color = attributes.ObjectColor;
                    layer.PlotColor = attributes.PlotColor;
                    layer.PlotWeight = attributes.PlotWeight;
                    layer.LinetypeIndex = attributes.LinetypeIndex;
                }
                index = layers.Add(layer);
            }
            return layers[index];
        }
    }
}
