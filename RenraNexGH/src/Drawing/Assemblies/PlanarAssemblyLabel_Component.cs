/*
 * Builds an assembly drawing generator that labels planar assemblies. It reads an optional text
 * style, point generator and color rule number, picks a color rule from that number, and passes
 * all three to PlanarAssemblyLabel. The inherited style and condition decorator inputs follow
 * these three inputs.
 */
using System;

using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.Assemblies;
using STUDIO.Core.Drawings;
using STUDIO.RhinoCommon.Drawings;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Drawings.Style;
using System.Windows.Forms;
using STUDIO.Core.Geometry;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Drawings.Assemblies;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.GH.Drawings;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Drawing.Assemblies
{
    public class PlanarAssemblyLabel_Component
       : AssemblyDrawingGeneratorComponentBase
    {
        /// <summary>
        /// Counts the three inputs registered below, so the inherited decorator inputs start at
        /// index 3.
        /// </summary>
        protected override int BaseInputCount => 3;
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("BA0F7A27-14D5-4A48-8D5A-5B820631004E");

        public PlanarAssemblyLabel_Component()
            : base("[Planar Assembly] Label", "PALabel", "Draws the label of the Planar Assembly", "RenraNex.Drawings", "Assemblies")
        {
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new STUDIO.GH.Drawings.TextStyle_Param(), "Text Style", "S", "Text Style", GH_ParamAccess.item);
            pManager.AddParameter(new PointGenerator_Param<IPlanarAssembly>(), "Point Generator", "P", "Planar Assembly Point generator", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Color Rule", "C", "Color By Rule", GH_ParamAccess.item, 0);
            // All three inputs are optional. An unwired style or point generator leaves the
            // freshly created wrapper, and its Value is passed on as is.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override IDrawingGenerator<IAssembly> CreateBase(IGH_DataAccess DA)
        {
            GH_TextStyle textStyle = new GH_TextStyle();
            GH_PointGenerator<IPlanarAssembly> pointGenerator = new GH_PointGenerator<IPlanarAssembly>();
            int colorRule = 0;

            DA.GetData(0, ref textStyle);
            DA.GetData(1, ref pointGenerator);
            DA.GetData(2, ref colorRule);

            RenraNex.Members.ColorRules.IColorByRule<IAssembly> colormaker;

            // Only 0 selects BySelf. Any other value, such as 1 or -2, gives a Uniform rule in
            // black, so the input works as a two-way switch.
            if (colorRule == 0)
            {
                colormaker = new RenraNex.Members.ColorRules.BySelf();
            }
            else
            {
                colormaker = new RenraNex.Members.ColorRules.Uniform() { Color = Color.Black };
            }


            return new PlanarAssemblyLabel(colormaker, pointGenerator.Value, textStyle.Value);
        }
    }
}
