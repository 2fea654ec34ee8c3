/*
 * Reads six optional display settings and builds a Leader3dDrawer, the base drawing generator this
 * decorated component returns from CreateBase. The local defaults repeat the registered defaults
 * (border on, callout type -1, size 2). The callout type picks the end decorator: negative leaves
 * it unset, 0 or any value above 1 gives a CallOut, and 1 gives an OpenArrow.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators.Leaders;
using STUDIO.Core.Drawings.Style.LineDecorators;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using STUDIO.GH.Wrappers;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Drawing.Generic;

namespace RenraNex.GH.Drawing.Annotations
{
  public class Leader3dDrawer_Component : DecoratedDrawingGeneratorComponentBase<STUDIO.Core.Geometry.Leader3d>
  {
    /// <summary>
    /// Matches the six inputs registered below, so the first input after them is at index 6.
    /// </summary>
    protected override int BaseInputCount => 6;
    public override GH_Exposure Exposure => GH_Exposure.secondary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBooleanParameter("Draw Border", "B", "Draw Border", GH_ParamAccess.item, true);
      pManager.AddIntegerParameter("Callout Type", "C", "Callout Type", GH_ParamAccess.item, -1);
      pManager.AddNumberParameter("Callout Size", "S", "Callout Size", GH_ParamAccess.item, 2);
      pManager.AddParameter(new ElementStyle_Param(), "Text Style", "TS", "Text Style", GH_ParamAccess.item);
      pManager.AddParameter(new ElementStyle_Param(), "Border Style", "BS", "Border Style", GH_ParamAccess.item);
      pManager.AddParameter(new ElementStyle_Param(), "Pointer Style", "PS", "Pointer Style", GH_ParamAccess.item);
      pManager[0].Optional = true;
      pManager[1].Optional = true;
      pManager[2].Optional = true;
      pManager[3].Optional = true;
      pManager[4].Optional = true;
      pManager[5].Optional = true;
    }

    protected override IDrawingGenerator<STUDIO.Core.Geometry.Leader3d> CreateBase(IGH_DataAccess DA)
    {
      var drawBorder = true;
      var calloutType = -1;
      var calloutSize = 2.0;
      var textStyle = new GH_ElementStyle();
      var borderStyle = new GH_ElementStyle();
      var pointerStyle = new GH_ElementStyle();
      
      DA.GetData(0, ref drawBorder);
      DA.GetData(1, ref calloutType);
      DA.GetData(2, ref calloutSize);
      // Unconnected style inputs keep their new GH_ElementStyle, and its Value goes to the drawer
      // unchanged.
      DA.GetData(3, ref textStyle);
      DA.GetData(4, ref borderStyle);
      DA.GetData(5, ref pointerStyle);
      
      var leaderDrawer = new Leader3dDrawer
      {
        DrawBorder = drawBorder,
        TextStyle = textStyle.Value,
        BorderStyle = borderStyle.Value,
        PointerStyle = pointerStyle.Value,
      };

      // The default -1 skips this block, so EndDecorator keeps whatever Leader3dDrawer sets by
      // itself.
      if (calloutType >= 0)
      {
        // The discard arm makes every value from 2 up fall back to CallOut; for example type 5
        // with size 3 gives new CallOut(true, false, 3).
        leaderDrawer.EndDecorator = calloutType switch
        {
          0 => new CallOut(true, false, calloutSize),
          1 => new OpenArrow(true, false, calloutSize),
          _ => new CallOut(true, false, calloutSize),
        };
      }

        return leaderDrawer;
    }

    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new Guid("A3657EE0-CE75-4F60-A740-739E5F21C9B1");

    public Leader3dDrawer_Component() : base("Leader3dDrawer_Component", "DrawLeader", "Draws a 3d Leader",
      "RenraNex.Drawings", "Annotate")
    {
    }
  }
}
