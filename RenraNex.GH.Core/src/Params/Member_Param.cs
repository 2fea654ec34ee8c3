/*
 * Holds member goo in a parameter that, through RenraNexObjectGHPersistentParam, answers Rhino
 * referencing prompts with cancel and hides the related menu items unless AllowReference is set.
 * On top of that it adds viewport preview and baking. Preview and the clipping box are handed to
 * Grasshopper's own helpers over the stored data, and the box is recomputed on every read. Baking
 * walks the whole data tree, lets each non-null item bake itself, and hands back the new Rhino
 * object IDs.
 */
using Grasshopper.Kernel;
using Rhino.DocObjects;
using Rhino.Geometry;
using RenraNex.GH.Core.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a Grasshopper parameter for members.
    /// </summary>
    public class Member_Param : RenraNexObjectGHPersistentParam<GH_Member>, IGH_PreviewObject, IGH_BakeAwareObject
    {
        /// <inheritdoc/>
        public bool IsPreviewCapable { get; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="Member_Param"/> class.
        /// </summary>
        public Member_Param() : base("Member", "M", $"{nameof(RenraNex)} Member", "RenraNex", "00_Params")
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("aa15ad9d-79d6-4325-86e8-e760b5e70c46");

        /// <inheritdoc/>
        public bool Hidden { get; set; }

        /// <inheritdoc/>
        public bool IsBakeCapable => true;

        /// <inheritdoc/>
        public BoundingBox ClippingBox => Preview_ComputeClippingBox();

        /// <inheritdoc/>
        public void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            Preview_DrawMeshes(args);
        }

        /// <inheritdoc/>
        public void DrawViewportWires(IGH_PreviewArgs args)
        {
            Preview_DrawWires(args);
        }

        /// <inheritdoc/>
        public void BakeGeometry(global::Rhino.RhinoDoc doc, List<Guid> obj_ids)
        {
            // No attributes are given here, so every item bakes with null attributes.
            BakeGeometry(doc, null, obj_ids);
        }

        /// <inheritdoc/>
        public void BakeGeometry(global::Rhino.RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
        {
            // IDs are gathered here first and appended to the caller's list only after every item
            // has baked.
            List<Guid> add = new List<Guid>();
            // The foreach casts every stored item to IGH_BakeAwareData.
            foreach (IGH_BakeAwareData data in m_data)
            {
                if (data == null)
                {
                    continue;
                }
                Guid obj_guid;
                data.BakeGeometry(doc, att, out obj_guid);
                add.Add(obj_guid);
            }
            obj_ids.AddRange(add);
        }

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
