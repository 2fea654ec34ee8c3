/*
 * Creates a label drawing generator that places text at the points of the given point generators,
 * with optional text and text style, through LabelFactory.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using RenraNexGH.Base;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Drawings.Objects;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Drawing.Generic
{
    public class Label_Component : GenericDrawingGeneratorComponentBase
    {
        /// <summary>
        /// There are three registered inputs, so the style and condition inputs added by the base
        /// class start at index 3.
        /// </summary>
        protected override int BaseInputCount => 3;

        public override GH_Exposure Exposure => GH_Exposure.primary;


        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new System.Guid("F5D5BC6C-D297-402A-855A-95B891140B3A");

        public Label_Component() : base("[Generic] Label", "Label", "Creates a label at a generated point.", "RenraNex.Drawings", "Generic") { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PointGenerator_Param(), "Point Generators", "P", "Point generators", GH_ParamAccess.list);
            pManager.AddTextParameter("Text", "T", "Label Text", GH_ParamAccess.item, "Label");
            pManager.AddParameter(new TextStyle_Param(), "Text Style", "S", "Text Style", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override IDrawingGenerator CreateBase(IGH_DataAccess DA)
        {
            var Points = new List<GH_PointGenerator>();
            // Matches the registered default, so the text is "Label" when nothing overrides it.
            var Text = "Label";
            var Style = new GH_TextStyle();

            // Filters out null wrappers and null values before the generators reach the factory.
            IEnumerable<IPointGenerator> UnwrapPts(IEnumerable<GH_PointGenerator> list) =>
                list.Where(l => l?.Value != null).Select(m => m.Value);


            // Only the point list is required, and a failed read of it returns null. Text and
            // style keep their initial values when absent.
            if (!DA.GetDataList(0, Points)) return null;
            DA.GetData(1, ref Text);
            DA.GetData(2, ref Style);

            try
            {
                // Style.Value is passed as is, so an unconnected style input gives the factory
                // whatever the freshly created GH_TextStyle holds. Factory exceptions become a
                // component error.
                return LabelFactory.Create(UnwrapPts(Points), Text, Style.Value);
            }
            catch (System.Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                return null;
            }
        }
    }
}
