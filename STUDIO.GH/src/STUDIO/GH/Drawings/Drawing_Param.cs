/*
 * Grasshopper param for GH_Drawing items. It previews through the built-in param helpers and bakes
 * by asking each stored item to bake itself.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.Core.Drawings;
using STUDIO.GH.Drawings;
using STUDIO.RhinoCommon.Drawings;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace STUDIO.GH.Drawings
{
    public class Drawing_Param : GH_Param<GH_Drawing>, IGH_PreviewObject, IGH_BakeAwareObject
    {
        public bool IsPreviewCapable { get; } = true;
        public Drawing_Param() : base("Drawing", "D", "RenraNex Drawing", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }
        public override GH_Exposure Exposure { get => GH_Exposure.quarternary; }
        public override Guid ComponentGuid { get => new Guid("5da3755a-8315-46fc-8a96-1f8f44fd06c2"); }

        public bool Hidden { get; set; }
        /// <summary>
        /// Preview bounds and drawing are delegated to GH_Param's Preview_* helpers.
        /// </summary>
        public BoundingBox ClippingBox => Preview_ComputeClippingBox();
        public void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);
        public void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);

        public bool IsBakeCapable => true;

        public void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
        {
            // The overload without attributes passes null attributes on to each item.
            BakeGeometry(doc, null, obj_ids);          
        }

        public void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
        {
            // Enumerates every item in the data tree across all branches. Items that are not
            // bake-aware are skipped, and the guid from each bake is discarded rather than added
            // to obj_ids.
            foreach (object item in m_data)
            {
                IGH_BakeAwareData bakeItem = item as IGH_BakeAwareData;
                if (bakeItem != null)
                    bakeItem.BakeGeometry(doc, att, out _);
            }   
        }
    }
}
