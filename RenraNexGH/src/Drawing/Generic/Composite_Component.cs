/*
 * Grasshopper component that merges a list of drawing generators into one through
 * CompositeFactory. CreateBase reads the list and unwraps each goo's Value. It returns the
 * combined generator, or null with an error message when the factory throws.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Drawing.Generic
{
    public class Composite_Component : GenericDrawingGeneratorComponentBase
    {
        /// <summary>
        /// One base input: the drawing generator list.
        /// </summary>
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("51C4F66C-C178-4D92-BE78-7317A8C67DCD");
        public Composite_Component()
            : base("[Generic] Composite", "Comp", "Combine multiple drawing generators", "RenraNex.Drawings", "Generic")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {

            pManager.AddParameter(new RenraNex.GH.Core.Params.DrawingGenerator_Param(), "Drawing Generators", "G", "Drawing generators", GH_ParamAccess.list);
        }

        protected override STUDIO.Core.Drawings.IDrawingGenerator CreateBase(IGH_DataAccess DA)
        {
            List<RenraNex.GH.Core.Params.GH_DrawingGenerator> gens = new List<RenraNex.GH.Core.Params.GH_DrawingGenerator>();
            // A missing or empty list ends here with null and no factory call.
            if (!DA.GetDataList(0, gens))
                return null;
           
            try
            {
                // Select is deferred, so anything thrown while the factory enumerates the values
                // is also caught below.
                return CompositeFactory.Create(gens.Select(g=>g.Value));
            }
            catch (Exception ex)
            {
                // The message appears on the component, and returning null leaves the caller
                // without a generator for this solve.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                return null;
            }

        }
    }
}
