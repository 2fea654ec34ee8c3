/*
 * Builds a tick-style dimension generator from optional text, justification, extension, prefix,
 * suffix and style inputs, and emits it wrapped as GH_DimGenerator goo. RegisterInputParams fixes
 * the order of eight inputs. SolveInstance reads them back by the same indices 0–7, uses its own
 * defaults for any input left unconnected, and passes the values into a Ticks instance whose
 * extensions and affixes are set through an object initializer.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Drawings;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Drawings.Generators.Dims;
using STUDIO.Core.Drawings.Objects;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Drawings;
using System;
using System.Linq;

namespace RenraNexGH.Drawing.Dims
{
    public class Ticks_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the Ticks_Component class.
        /// </summary>
        public Ticks_Component()
            : base(
                name: "Ticks",
                nickname: "Ticks",
                description: "Draw dims as ticks",
                category: "RenraNex.Drawings",
                subCategory: "Dim")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Registration order fixes the indices 0–7 that SolveInstance reads, so inserting or
            // reordering an input here shifts the meaning of every GetData call below.
            pManager.AddNumberParameter("Text Height", "T", "Text Height", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Horizontal Justification", "H", "Horizontal Justification", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Vertical Justification", "V", "Vertical Justification", GH_ParamAccess.item);
            pManager.AddNumberParameter("Start Extension", "S", "Start extension", GH_ParamAccess.item);
            pManager.AddNumberParameter("End Extension", "E", "End extension", GH_ParamAccess.item);
            // Prefix and Suffix carry an empty-string default on the parameter itself, matching
            // the local defaults in SolveInstance.
            pManager.AddTextParameter("Prefix", "P", "Prefix for the dimension text", GH_ParamAccess.item, string.Empty);
            pManager.AddTextParameter("Suffix", "S", "Suffix for the dimension text", GH_ParamAccess.item, string.Empty);
            pManager.AddParameter(new STUDIO.GH.Drawings.ElementStyle_Param(), "Element Style", "S", "Element Style", GH_ParamAccess.item);
            // All eight inputs are marked optional, so the component still solves with nothing
            // connected and falls back to the defaults set in SolveInstance.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DimGenerator_Param(), "Dim Generator", "G", "Dim Generator", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These locals are the fallbacks: GetData leaves a variable untouched when its input
            // has no data, so an empty Text Height input yields 2 and empty justification inputs
            // yield 1.
            double textHeight = 2;
            int horizontalJustification = 1;
            int verticalJustification = 1;
            double startExtension = 0;
            double endExtension = 0;
            string prefix = string.Empty;
            string suffix = string.Empty;
            GH_ElementStyle styleGoo = new GH_ElementStyle();
            // The GetData results are not checked because every input is optional; a missing value
            // simply keeps its default.
            DA.GetData(0, ref textHeight);
            DA.GetData(1, ref horizontalJustification);
            DA.GetData(2, ref verticalJustification);
            DA.GetData(3, ref startExtension);
            DA.GetData(4, ref endExtension);
            DA.GetData(5, ref prefix);
            DA.GetData(6, ref suffix);
            DA.GetData(7, ref styleGoo);

            // The integers are cast straight to the enums with no lookup, so the number a user
            // enters is taken as the enum's underlying value; for example, the default 1 becomes
            // whichever member has value 1.
            HorizontalJustification x = (HorizontalJustification)horizontalJustification;
            VerticalJustification y = (VerticalJustification)verticalJustification;
            ElementStyle style = styleGoo.Value;
            // Extensions, prefix and suffix are assigned in the initializer rather than passed to
            // the constructor, so they are set after Ticks is constructed.
            Ticks generator = new Ticks(x, y, textHeight, style)
            {
                StartExtension = startExtension,
                EndExtension = endExtension,
                Prefix = prefix,
                Suffix = suffix
            };

            // Output index 0 is the single Dim Generator output registered in
            // RegisterOutputParams.
            DA.SetData(0, new GH_DimGenerator(generator));
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("FDE4E236-C57C-4468-9544-0A37DC6DB3C9");
    }
}
