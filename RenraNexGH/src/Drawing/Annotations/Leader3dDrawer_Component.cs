/*
 * Configures a Leader3dDrawer from six optional inputs and returns it from CreateBase as the
 * undecorated generator for the decorated base class. CreateBase reads a border toggle, a callout
 * type, a callout size and three element styles. Anything not supplied keeps its registered
 * default. An end decorator is attached only when the callout type is zero or more.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using STUDIO.Core.Geometry;
using STUDIO.GH.Drawings;
using STUDIO.Core.Drawings;
using RenraNexGH.Drawing.Generic;
using STUDIO.Core.Drawings.Generators.Leaders;
using STUDIO.Core.Drawings.Style.LineDecorators;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Drawing.Annotations
{
    public class Leader3dDrawer_Component : DecoratedDrawingGeneratorComponentBase<Leader3d>
    {
        /// <summary>
        /// Matches the six parameters registered in RegisterInputParams.
        /// </summary>
        protected override int BaseInputCount => 6;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("A3657EE0-CE75-4F60-A740-739E5F21C9B1");


        public Leader3dDrawer_Component()
          : base("Leader3dDrawer_Component", "DrawLeader", "Draws a 3d Leader", "RenraNex.Drawings", "Annotate")
        {
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Draw Border", "B", "Draw Border", GH_ParamAccess.item, true);
            pManager.AddIntegerParameter("Callout Type", "C", "Callout Type", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("Callout Size", "S", "Callout Size", GH_ParamAccess.item, 2);
            pManager.AddParameter(new ElementStyle_Param(), "Text Style", "TS", "Text Style", GH_ParamAccess.item);
            pManager.AddParameter(new ElementStyle_Param(), "Border Style", "BS", "Border Style", GH_ParamAccess.item);
            pManager.AddParameter(new ElementStyle_Param(), "Pointer Style", "PS", "Pointer Style", GH_ParamAccess.item);

            // All six inputs are optional, so the component can run with nothing wired, using
            // true, -1 and 2 for the first three and unassigned wrappers for the styles.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
        }



        protected override IDrawingGenerator<Leader3d> CreateBase(IGH_DataAccess DA)
        {
            // These locals mirror the registered defaults, and a GetData call that finds no data
            // leaves its local unchanged.
            bool drawBorder = true;
            int endDecIndex = -1;
            double endSize = 2.0;
            GH_ElementStyle ts = new GH_ElementStyle();
            GH_ElementStyle bs = new GH_ElementStyle();
            GH_ElementStyle ps = new GH_ElementStyle();
            
            DA.GetData(0, ref drawBorder);
            DA.GetData(1, ref endDecIndex);
            DA.GetData(2, ref endSize);
            DA.GetData(3, ref ts);
            DA.GetData(4, ref bs);
            DA.GetData(5, ref ps);


            Leader3dDrawer leaderDrawer = new Leader3dDrawer()
            {
                DrawBorder = drawBorder,
                TextStyle = ts.Value,
                BorderStyle = bs.Value,
                PointerStyle = ps.Value,

            };

            // A negative callout type, including the default -1, leaves EndDecorator unassigned on
            // the drawer. Type 1 gives an OpenArrow, while 0 and every value from 2 up fall
            // through to a CallOut. For example, C = 7 with S = 2 gives a CallOut of size 2.
            if(endDecIndex >= 0)
            {
                leaderDrawer.EndDecorator  = endDecIndex switch
                {
                    0 => new CallOut(true, false, endSize),
                    1 => new OpenArrow(true, false, endSize),
                    _ => new CallOut(true, false, endSize)
                };
            }


            return leaderDrawer;

        }
    }
}
