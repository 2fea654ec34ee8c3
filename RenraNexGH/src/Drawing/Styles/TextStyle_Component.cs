/*
 * Builds a TextStyle from four optional inputs and outputs it as one item. An input that is not
 * connected leaves its property null, and the two justification integers are converted to their
 * enum types.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Drawing.Styles
{
    /// <summary>
    /// Builds a STUDIO.Core.Drawings.Style.TextStyle from optional inputs.
    /// </summary>
    public class TextStyle_Component : STUDIOLicensedComponent
    {
        public TextStyle_Component()
            : base("Text Style", "Text Style",
                   "Create a style for STUDIO text",
            "RenraNex.Drawings", "Styles")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Font", "F", "Font name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "H", "Text height", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Horizontal Justification", "JH", "Horizontal Justification", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Vertical Justification", "JV", "Vertical Justification", GH_ParamAccess.item);

            // All four inputs are optional, so the component still solves with nothing connected
            // and then outputs a TextStyle whose properties are all null.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new TextStyle_Param(), "Text Style", "TS", "Text Style", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string font = null;
            // The nullable locals keep an unset input apart from a real zero, such as a height of
            // 0 or a justification of 0.
            double? height = null;
            int? hJust = null;
            int? vJust = null;

            // GetData results are ignored on purpose. An unconnected input leaves null, which
            // TextStyle treats as "not set".
            DA.GetData(0, ref font);
            DA.GetData(1, ref height);
            DA.GetData(2, ref hJust);
            DA.GetData(3, ref vJust);

            // The justification integers are cast straight to the enums, so an input of 2 becomes
            // the enum value whose underlying number is 2.
            var ts = new TextStyle
            {
                Font = font,
                Height = height,
                HJustification = hJust.HasValue ? (STUDIO.Core.Drawings.Objects.HorizontalJustification)hJust.Value : null,
                VJustification = vJust.HasValue ? (STUDIO.Core.Drawings.Objects.VerticalJustification)vJust.Value : null
            };

            // The style goes out wrapped in GH_TextStyle, which matches the TextStyle_Param
            // registered on output 0.
            DA.SetData(0, new GH_TextStyle(ts));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("13952A8A-B19D-4308-AEA8-BA9358D126A5");
    }
}
