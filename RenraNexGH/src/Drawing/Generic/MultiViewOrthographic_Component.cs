/*
 * Combines drawing generators for front, left, right, top and bottom views into one multiview
 * generator built by MultiviewFactory, with a spacing between views. Only the front list is
 * required, and the other view lists may be empty. As with the other generic components, the base
 * class adds style and condition inputs after the six declared here.
 */
using Grasshopper.Kernel;
using RenraNexGH.Base;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Drawing.Generic
{
    public class MultiviewOrthographic_Component : GenericDrawingGeneratorComponentBase
    {
        /// <summary>
        /// Six registered inputs, five view lists and the spacing, so decorator inputs begin at
        /// index 6.
        /// </summary>
        protected override int BaseInputCount => 6;

        public override GH_Exposure Exposure => GH_Exposure.primary;


        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new System.Guid("7FED91C2-97CD-49D2-9BEB-6F434B83E4E6");

        public MultiviewOrthographic_Component() : base("[Generic] Multiview", "Multi", "Creates a multiview drawing generator.", "RenraNex.Drawings", "Generic") { }


        protected override void RegisterInputParams(GH_InputParamManager p)
        {
            p.AddParameter(new DrawingGenerator_Param(), "Front Generators", "F", "Front view generators", GH_ParamAccess.list);
            p.AddParameter(new DrawingGenerator_Param(), "Left Generators", "L", "Left view generators", GH_ParamAccess.list);
            p.AddParameter(new DrawingGenerator_Param(), "Right Generators", "R", "Right view generators", GH_ParamAccess.list);
            p.AddParameter(new DrawingGenerator_Param(), "Top Generators", "T", "Top view generators", GH_ParamAccess.list);
            p.AddParameter(new DrawingGenerator_Param(), "Bottom Generators", "B", "Bottom view generators", GH_ParamAccess.list);
            p.AddNumberParameter("Spacing", "S", "Spacing between views", GH_ParamAccess.item, 10);

            p[1].Optional = true;
            p[2].Optional = true;
            p[3].Optional = true;
            p[4].Optional = true;
            p[5].Optional = true;
        }

        protected override IDrawingGenerator CreateBase(IGH_DataAccess DA)
        {
            var l_front = new List<GH_DrawingGenerator>();
            var l_left = new List<GH_DrawingGenerator>();
            var l_right = new List<GH_DrawingGenerator>();
            var l_top = new List<GH_DrawingGenerator>();
            var l_bottom = new List<GH_DrawingGenerator>();
            // Matches the registered default of 10, so both paths give the same spacing when the
            // input is unset.
            var spacing = 10.0;

            // A missing front list is reported at Blank level rather than as an error, and null is
            // returned. The other four lists stay empty when unconnected.
            if (!DA.GetDataList(0, l_front))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, "Provide at least one Front generator.");
                return null;
            }
            DA.GetDataList(1, l_left);
            DA.GetDataList(2, l_right);
            DA.GetDataList(3, l_top);
            DA.GetDataList(4, l_bottom);
            DA.GetData(5, ref spacing);

            // Unwrap GH wrappers
            IEnumerable<IDrawingGenerator> Unwrap(IEnumerable<GH_DrawingGenerator> list) =>
                list.Where(p => p?.Value != null).Select(r => r.Value);

            // The Unwrap filter above is deferred LINQ, so null wrappers and null values are
            // removed only when the factory enumerates each sequence.
            try
            {
                // Named arguments bind each list to its view no matter what order the factory
                // declares its parameters in.
                return MultiviewFactory.Create(
                    front: Unwrap(l_front),
                    left: Unwrap(l_left),
                    right: Unwrap(l_right),
                    top: Unwrap(l_top),
                    bottom: Unwrap(l_bottom),
                    spacing: spacing);
            }
            catch (System.Exception e)
            {
                // Factory exceptions are shown as a component error, and null is returned.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                return null;
            }
        }
    }
}
