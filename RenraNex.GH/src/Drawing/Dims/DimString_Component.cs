/*
 * Wraps a DimString dim generator as a Grasshopper component. It takes only an optional element
 * style and outputs the generator for drawing components to use.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Drawings.Generators.Dims;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Drawing.Dims
{
    public class DimString_Component : STUDIOLicensedComponent
    {
        public DimString_Component()
          : base("Dim String", "String", "Draw dims as a string of linear dimensions", "RenraNex.Drawings", "Dim") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // This is the only input, and it is optional, so the component solves even with
            // nothing wired.
            pManager.AddParameter(new ElementStyle_Param(), "Element Style", "S", "Element Style", GH_ParamAccess.item);
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DimGenerator_Param(), "Dim Generator", "G", "Dim Generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // When the style input is empty, GetData returns false and leaves this new wrapper in
            // place, so its Value is what reaches DimString.
            GH_ElementStyle style = new GH_ElementStyle();
            DA.GetData(0, ref style);

            var generator = new DimString(style.Value);
            // The generator is wrapped in GH_DimGenerator so it can travel on a DimGenerator_Param
            // output.
            DA.SetData(0, new GH_DimGenerator(generator));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("2318B627-DE65-42EE-949C-FF8FB3984CAD");
    }
}
