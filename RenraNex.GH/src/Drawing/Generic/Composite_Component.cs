/*
 * Merges several drawing generators into one through CompositeFactory. The component reads a
 * single list input and passes the wrapped values straight through. Errors raised by the factory
 * are reported on the canvas and produce a null result.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Drawing_Param = STUDIO.GH.Drawings.Drawing_Param;
using DrawingGenerator_Param = STUDIO.GH.Params.DrawingGenerator_Param;
using PointGenerator_Param = STUDIO.GH.Params.PointGenerator_Param;

namespace RenraNex.GH.Drawing.Generic
{
    public class Composite_Component : GenericDrawingGeneratorComponentBase
    {
        public Composite_Component() : base("[Generic] Composite", "Comp", "Combine multiple drawing generators", "RenraNex.Drawings", "Generic") { }


        /// <summary>
        /// Only the drawing generator list counts as a base input.
        /// </summary>
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new DrawingGenerator_Param(), "Drawing Generators", "G", "Drawing generators", GH_ParamAccess.list);
        }
        protected override STUDIO.Core.Drawings.IDrawingGenerator CreateBase(IGH_DataAccess DA)
        {
            List<STUDIO.GH.Params.GH_DrawingGenerator> genGoos = new List<STUDIO.GH.Params.GH_DrawingGenerator>();

            // No connected generators means no composite is built.
            if (!DA.GetDataList(0, genGoos))
                return null;

            try
            {
                // The Select is lazy, so the wrapped values are only read when the factory
                // enumerates them, which happens inside this try block.
                return STUDIO.Core.Drawings.Generators.CompositeFactory.Create(genGoos.Select(g => g.Value));
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                return null;
            }
        }
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("51C4F66C-C178-4D92-BE78-7317A8C67DCD");
    }
}
