/*
 * Builds a Ticks dim generator from nine optional inputs: text height, two justification codes,
 * start and end extensions, prefix, suffix, length format and element style. Each input falls back
 * to a local default when left unwired. The length units come from the active project rather than
 * from an input, and the finished generator is wrapped for output to drawing components.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Drawings.Generators.Dims;
using STUDIO.Core.Drawings.Objects;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Drawing.Dims
{
    public class Ticks_Component : STUDIOLicensedComponent
    {
        public Ticks_Component()
          : base("Ticks", "Ticks", "Draw dims as ticks", "RenraNex.Drawings", "Dim") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Text Height", "T", "Text Height", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Horizontal Justification", "H", "Horizontal Justification", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Vertical Justification", "V", "Vertical Justification", GH_ParamAccess.item);
            pManager.AddNumberParameter("Start Extension", "S", "Start extension", GH_ParamAccess.item);
            pManager.AddNumberParameter("End Extension", "E", "End extension", GH_ParamAccess.item);
            pManager.AddTextParameter("Prefix", "P", "Prefix for the dimension text", GH_ParamAccess.item, string.Empty);
            pManager.AddTextParameter("Suffix", "S", "Suffix for the dimension text", GH_ParamAccess.item, string.Empty);
            pManager.AddTextParameter("Text Format", "F", "Length formatting string (e.g. '0.00' for two decimal places, 'FI32' for feet inches rounded to 32nd)", GH_ParamAccess.item, "FI16");
            pManager.AddParameter(new ElementStyle_Param(), "Element Style", "S", "Element Style", GH_ParamAccess.item);
            // Every input is optional, so the component solves with no wires at all.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
            pManager[8].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DimGenerator_Param(), "Dim Generator", "G", "Dim Generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These locals are the fallbacks. GetData returns false on an empty optional input and
            // leaves them untouched, so an unwired T gives a text height of 2. Text inputs
            // registered with a default value supply that value instead.
            double textHeight = 2;
            int horizontalJust = 1;
            int verticalJust = 1;
            double startExtension = 0;
            double endExtension = 0;
            string prefix = string.Empty;
            string suffix = string.Empty;
            string textFormat = "FI16";
            GH_ElementStyle style = new GH_ElementStyle();
            DA.GetData(0, ref textHeight);
            DA.GetData(1, ref horizontalJust);
            DA.GetData(2, ref verticalJust);
            DA.GetData(3, ref startExtension);
            DA.GetData(4, ref endExtension);
            DA.GetData(5, ref prefix);
            DA.GetData(6, ref suffix);
            DA.GetData(7, ref textFormat);
            DA.GetData(8, ref style);

            // Units are read from the active project on each solve, so a change to the project
            // units takes effect the next time this component recomputes.
            var units = RenraNex.Projects.RenraNexProject.ActiveProject.LengthUnits;

            // The justification integers are cast straight to the enums, so an input of 1 becomes
            // whichever member has the underlying value 1. The extensions, prefix, suffix and
            // format are set through the initializer after the constructor runs.
            var generator = new Ticks(units, (HorizontalJustification)horizontalJust, (VerticalJustification)verticalJust, textHeight, style.Value)
            {
                StartExtension = startExtension,
                EndExtension = endExtension,
                Prefix = prefix,
                Suffix = suffix,
                TextFormat = textFormat
            };
            DA.SetData(0, new GH_DimGenerator(generator));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("d6e5928f-fd0e-4206-bfc9-ff8f8504741e");
    }
}
