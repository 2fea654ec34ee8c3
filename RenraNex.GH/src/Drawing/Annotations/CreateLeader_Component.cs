/*
 * Builds a leader annotation from a list of points, a text plane, a text string and an optional
 * text style, and outputs it as a single leader item. The text is placed once on the given plane,
 * and each input point gets its own pointer on that one leader. Without a connected style, a new
 * style with height 2 is used instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Resources;
using Leader3d = STUDIO.Core.Geometry.Leader3d;
using Text3d = STUDIO.Core.Geometry.Text3d;

namespace RenraNex.GH.Drawing.Annotations
{
  public class CreateLeader_Component : STUDIOLicensedComponent
  {
    public override GH_Exposure Exposure => GH_Exposure.primary;

    public CreateLeader_Component() : base("Create Leader", "Leader", "Create a STUDIO Leader",
      "RenraNex.Drawings", "Annotate")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Points to add leaders to", GH_ParamAccess.list);
      pManager.AddPlaneParameter("Text Location", "L", "Text plane", GH_ParamAccess.item);
      pManager.AddTextParameter("Text", "T", "Text for the leader", GH_ParamAccess.item);
      pManager.AddParameter(new TextStyle_Param(), "Text Style", "S", "Text Style", GH_ParamAccess.item);
      // Only the text style input (index 3) is optional; it is the one input whose absence does
      // not stop the solve.
      pManager[3].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Leader3d_Param(), $"Leader", $"L", $"Leader", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var pts = new List<Point3d>();
      var plane = Plane.Unset;
      var txt = "";
      var style = new GH_TextStyle();

      // Any missing point list, plane or text returns before anything is built, so the output
      // stays empty for that iteration; the style read below is not checked.
      if (!DA.GetDataList(0, pts)) return;
      if (!DA.GetData(1, ref plane)) return;
      if (!DA.GetData(2, ref txt)) return;
      DA.GetData(3, ref style);

      var textStyle = style.Value;
      // An unconnected style input leaves the default GH_TextStyle, whose Value is null here, so a
      // fresh style with height 2 is built.
      if (textStyle == null)
      {
        textStyle = new TextStyle();
        textStyle.Height = 2;
      }
      
      var leader = new Leader3d(new Text3d(txt, plane.ToStudioPlane(), textStyle),new List<STUDIO.Core.Geometry.LeaderPointer3d>());
      
      // Each point becomes a separate pointer built from a one-element array, so three points give
      // one text with three pointers leading to it.
      foreach (var pt in pts)
      {
        leader.AddPointer(new[] { pt.ToStudioPoint3d() });
      }

      DA.SetData(0, new GH_Leader3d(leader));
    }

    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new Guid("ABE55338-4A28-43E4-889A-7D0F1A0AC771");
  }
}
