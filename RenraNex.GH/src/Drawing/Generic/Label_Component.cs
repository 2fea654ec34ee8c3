/*
 * Grasshopper component that builds a label drawing generator. It reads a required list of point
 * generators, optional text that defaults to "Label", and an optional text style. These are passed
 * to LabelFactory, and factory exceptions are reported as component errors. Its three inputs come
 * before the style and condition inputs added by the shared base class.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Base;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Drawings.Generators.Tags;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Drawing.Generic
{
    public class Label_Component : GenericDrawingGeneratorComponentBase
    {
        /// <summary>
        /// Three inputs, so the shared Style and Condition inputs sit at indices 3 and 4.
        /// </summary>
        protected override int BaseInputCount => 3;

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override System.Guid ComponentGuid => new System.Guid("F5D5BC6C-D297-402A-855A-95B891140B3A");

        public Label_Component()
            : base("[Generic] Label", "Label", "Creates a label at a generated point.", "RenraNex.Drawings", "Generic")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PointGenerator_Param(), "Point Generators", "P", "Point generators", GH_ParamAccess.list);
            pManager.AddTextParameter("Text", "T", "Label Text", GH_ParamAccess.item, "Label");
            pManager.AddParameter(new TextStyle_Param(), "Text Style", "S", "Text Style", GH_ParamAccess.item);
            
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override IDrawingGenerator CreateBase(IGH_DataAccess DA)
        {
            var pointGens = new List<GH_PointGenerator>();
            // The same default as the parameter, so the text stays "Label" when input 1 yields
            // nothing.
            var text = "Label";
            var style = new GH_TextStyle();

            if (!DA.GetDataList(0, pointGens))
                return null;
            DA.GetData(1, ref text);
            // With no style supplied, the Value of the empty wrapper created above is what reaches
            // the factory.
            DA.GetData(2, ref style);

            // Filters out null wrappers and wrappers without a value before the points reach the
            // factory.
            IEnumerable<IPointGenerator> UnwrapPts(IEnumerable<GH_PointGenerator> list) =>
                list.Where(l => l?.Value != null).Select(m => m.Value);

            try
            {
                return LabelFactory.Create(
                    UnwrapPts(pointGens),
                    text,
                    style.Value);
            }
            catch (System.Exception e)
            {
                // Factory errors surface as a component error message, and no generator is
                // returned.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                return null;
            }
        }
    }
}
