/*
 * Defines the Grasshopper parameter that holds Assembly_GH items and previews them. Clipping box,
 * mesh drawing and wire drawing each go straight to GH_Param's Preview_ helpers, which work on the
 * items the parameter holds. What shows in the viewport therefore comes from each Assembly_GH's
 * own preview code.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace RenraNexGH.Params
{
    /// <summary>
    /// IAssembly here is a generic type parameter name. It is not the RenraNex interface, and the
    /// class does not use it.
    /// </summary>
    public class Assembly_Param<IAssembly> : GH_Param<Assembly_GH>, IGH_PreviewObject
    {
        public bool IsPreviewCapable => true;

        /// <summary>
        /// Starts as false, so the preview is shown until the user hides it.
        /// </summary>
        private bool _hidden = false;
        public bool Hidden { get => _hidden; set => _hidden = value; }

        public Assembly_Param() : base("Assembly", "A",
         "Represents a RenraNex assembly",
         "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        public Assembly_Param(string name, string nickname, string description,
            string category, string subcategory, GH_ParamAccess access) : base(name, nickname, description,
                category, subcategory, access)
        { }

        /// <summary>
        /// Saved documents find this parameter by its fixed Guid, so the value must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("07c4ce8b-5cfa-4027-993d-90c5891068ea");

        public BoundingBox ClippingBox => Preview_ComputeClippingBox();

        protected override Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            Preview_DrawMeshes(args);
        }

        public void DrawViewportWires(IGH_PreviewArgs args)
        {
            Preview_DrawWires(args);
        }
    }
}
