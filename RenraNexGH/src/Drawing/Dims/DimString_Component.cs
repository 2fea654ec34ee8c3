using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Drawings;
using STUDIO.GH.Drawings;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Drawings.Generators.Dims;
using System;
using System.Linq;

namespace RenraNexGH.Drawing.Dims
{
    /// <summary>
    /// Outputs a dim generator that draws dimensions as a string of linear dimensions in an
    /// optional element style.
    /// </summary>
    public class DimString_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the DimString_Component class.
        /// </summary>
        public DimString_Component()
            : base(
                name: "Dim String",
                nickname: "String",
                description: "Draw dims as a string of linear dimensions",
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
            pManager.AddParameter(new STUDIO.GH.Drawings.ElementStyle_Param(), "Element Style", "S", "Element Style", GH_ParamAccess.item);
            pManager[0].Optional = true;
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
            GH_ElementStyle styleGoo = new GH_ElementStyle();
            // The read result is ignored; when no style is connected, the empty goo's Value is
            // passed to DimString.
            DA.GetData(0, ref styleGoo);
            DimString generator = new DimString(styleGoo.Value);
            DA.SetData(0, new GH_DimGenerator(generator));

        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("2318B627-DE65-42EE-949C-FF8FB3984CAD");
    }
}
