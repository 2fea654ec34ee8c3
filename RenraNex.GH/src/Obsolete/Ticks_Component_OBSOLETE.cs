/*
 * Builds a Ticks dimension generator from optional text and extension settings, and outputs it
 * wrapped for Grasshopper. Every input is optional, so the component also produces a generator
 * with no wires. Unwired inputs keep the defaults set in SolveInstance. Length units are not an
 * input; they come from the active project, and the generator is created with its constructor
 * values first and its extensions and text affixes second.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Drawings.Generators.Dims;
using STUDIO.Core.Drawings.Objects;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Geometry.Units;
using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Projects;

namespace RenraNex.GH.Obsolete
{
    public class Ticks_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public Ticks_Component_OBSOLETE() : base("Ticks", "Ticks", "Draw dims as ticks", "RenraNex.Drawings", "Dim")
        {
        }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar while definitions that already hold
        /// it still load.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Text Height", "T", "Text Height", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Horizontal Justification", "H", "Horizontal Justification", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Vertical Justification", "V", "Vertical Justification", GH_ParamAccess.item);
            pManager.AddNumberParameter("Start Extension", "S", "Start extension", GH_ParamAccess.item);
            pManager.AddNumberParameter("End Extension", "E", "End extension", GH_ParamAccess.item);
            pManager.AddTextParameter("Prefix", "P", "Prefix for the dimension text", GH_ParamAccess.item, string.Empty);
            pManager.AddTextParameter("Suffix", "S", "Suffix for the dimension text", GH_ParamAccess.item, string.Empty);

            pManager.AddParameter(new ElementStyle_Param(), "Element Style", "S", "Element Style", GH_ParamAccess.item);

            // Marking all eight inputs optional lets every GetData call fail quietly and leave its
            // default in place.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DimGenerator_Param(), "Dim Generator", "G", "Dim Generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These are the values used for any unwired input: text height 2.0, both
            // justifications 1, zero extensions and empty prefix and suffix.
            double textHeight = 2.0;
            int horJust = 1;
            int verJust = 1;
            double startExt = 0.0;
            double endExt = 0.0;
            string prefix = string.Empty;
            string suffix = string.Empty;
            GH_ElementStyle elementStyle = new GH_ElementStyle();



            // The GetData results are ignored on purpose, because a missing value simply keeps its
            // default.
            DA.GetData(0, ref textHeight);
            DA.GetData(1, ref horJust);
            DA.GetData(2, ref verJust);
            DA.GetData(3, ref startExt);
            DA.GetData(4, ref endExt);
            DA.GetData(5, ref prefix);
            DA.GetData(6, ref suffix);
            DA.GetData(7, ref elementStyle);

            LengthUnits units = RenraNexProject.ActiveProject.LengthUnits;

            // The integers are cast straight to the justification enums. A C# enum cast does not
            // check the range, so any integer is passed through as it is.
            var horizontalJustification = (HorizontalJustification)horJust;
            var verticalJustification = (VerticalJustification)verJust;
            // With no style wired, the Value of the default-constructed GH_ElementStyle is what
            // reaches Ticks.
            var elemStyle = elementStyle.Value;

            // Units, justification, text height and style go to the constructor. Extensions and
            // the prefix and suffix are then set as properties.
            var dimGen = new Ticks(units, horizontalJustification, verticalJustification, textHeight, elemStyle)
            {
                StartExtension = startExt,
                EndExtension = endExt,
                Prefix = prefix,
                Suffix = suffix
            };

            DA.SetData(0, new GH_DimGenerator(dimGen));
        }

        protected override System.Drawing.Bitmap Icon { get { return RenraNexGHResources.RenraNex_Red; } }
        /// <summary>
        /// The GUID ties saved Grasshopper definitions to this component and must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("FDE4E236-C57C-4468-9544-0A37DC6DB3C9"); } }
    }
}
