/*
 * Grasshopper component that builds a multiview orthographic drawing generator. It takes lists of
 * generators for the front, left, right, top and bottom views, plus a spacing between views. The
 * front list is required and the other four may be empty. Each list is stripped of null entries
 * before MultiviewFactory combines them. Six inputs precede the style and condition inputs added
 * by the shared base class.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using RenraNex.GH.Base;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using System;

namespace RenraNex.GH.Drawing.Generic
{
    public class MultiviewOrthographic_Component : GenericDrawingGeneratorComponentBase
    {
        /// <summary>
        /// Six inputs, so the shared Style and Condition inputs sit at indices 6 and 7.
        /// </summary>
        protected override int BaseInputCount => 6;

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override System.Guid ComponentGuid => new System.Guid("7FED91C2-97CD-49D2-9BEB-6F434B83E4E6");

        public MultiviewOrthographic_Component()
            : base("[Generic] Multiview", "Multi", "Creates a multiview drawing generator.", "RenraNex.Drawings", "Generic")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager p)
        {
            p.AddParameter(new DrawingGenerator_Param(), "Front Generators", "F", "Front view generators", GH_ParamAccess.list);
            p.AddParameter(new DrawingGenerator_Param(), "Left Generators", "L", "Left view generators", GH_ParamAccess.list);
            p.AddParameter(new DrawingGenerator_Param(), "Right Generators", "R", "Right view generators", GH_ParamAccess.list);
            p.AddParameter(new DrawingGenerator_Param(), "Top Generators", "T", "Top view generators", GH_ParamAccess.list);
            p.AddParameter(new DrawingGenerator_Param(), "Bottom Generators", "B", "Bottom view generators", GH_ParamAccess.list);
            p.AddNumberParameter("Spacing", "S", "Spacing between views", GH_ParamAccess.item, 10.0);
            
            p[1].Optional = true;
            p[2].Optional = true;
            p[3].Optional = true;
            p[4].Optional = true;
            p[5].Optional = true;
        }

        protected override IDrawingGenerator CreateBase(IGH_DataAccess DA)
        {
            var front = new List<GH_DrawingGenerator>();
            var left = new List<GH_DrawingGenerator>();
            var right = new List<GH_DrawingGenerator>();
            var top = new List<GH_DrawingGenerator>();
            var bottom = new List<GH_DrawingGenerator>();
            // Matches the parameter default, so an empty spacing input still gives 10.
            var spacing = 10.0;

            // Without front generators the component posts a blank-level message rather than an
            // error and yields no generator.
            if (!DA.GetDataList(0, front))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, "Provide at least one Front generator.");
                return null;
            }

            // Missing side lists stay empty and reach the factory as empty sequences.
            DA.GetDataList(1, left);
            DA.GetDataList(2, right);
            DA.GetDataList(3, top);
            DA.GetDataList(4, bottom);
            DA.GetData(5, ref spacing);

            // Drops null wrappers and wrappers without a value from each view list.
            IEnumerable<IDrawingGenerator> Unwrap(IEnumerable<GH_DrawingGenerator> list) => list.Where(p => p?.Value != null).Select(r => r.Value);
            
            try
            {
                return MultiviewFactory.Create(Unwrap(front), Unwrap(left), Unwrap(right), Unwrap(top), Unwrap(bottom), spacing);
            }
            catch (System.Exception e)
            {
                // Factory errors surface as a component error message, and null is returned.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                return null;
            }
        }
    }
}
