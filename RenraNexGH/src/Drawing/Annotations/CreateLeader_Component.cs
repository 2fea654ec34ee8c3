/*
 * Builds one leader annotation for Grasshopper from a list of points, a text plane, a text string
 * and an optional text style. SolveInstance reads the three required inputs and stops without
 * output if any is missing. When no style is given it falls back to a default style of height 2.
 * It then places the text on the plane, adds one pointer per input point, and emits the leader as
 * a single item.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Geometry;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Drawing.Annotations
{
    public class CreateLeader_Component
        : STUDIOLicensedComponent
    {

        public CreateLeader_Component()
          : base("Create Leader", "Leader", "Create a STUDIO Leader", "RenraNex.Drawings", "Annotate")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Points to add leaders to", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Text Location", "L", "Text plane", GH_ParamAccess.item);
            pManager.AddTextParameter("Text", "T", "Text for the leader", GH_ParamAccess.item);
            pManager.AddParameter(new TextStyle_Param(), "Text Style", "S", "Text Style", GH_ParamAccess.item);
            // Only the Text Style input at index 3 is optional. Points, plane and text must all be
            // supplied or SolveInstance returns early.
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Leader3d_Param(), "Leader", "L", "Leader", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Rhino.Geometry.Point3d> pts = new List<Rhino.Geometry.Point3d>();
            Rhino.Geometry.Plane labelPlane = Rhino.Geometry.Plane.Unset;
            string txt = "";
            GH_TextStyle style = new GH_TextStyle();

            // Each required read returns on failure, so the output stays unset rather than holding
            // a leader built from Plane.Unset or empty text.
            if (!DA.GetDataList(0, pts)) return;
            if (!DA.GetData(1, ref labelPlane)) return;
            if (!DA.GetData(2, ref txt)) return;

            DA.GetData(3, ref style);

            TextStyle styleCore = style.Value;
            // An unwired style input leaves the placeholder GH_TextStyle in place, so its Value is
            // checked here. A null value is replaced by a fresh TextStyle with Height 2.
            if (styleCore == null)
            {
                styleCore = new TextStyle();
                styleCore.Height = 2;
            }

            Leader3d stlLeader = new Leader3d(new Text3d(txt, labelPlane.ToStudioPlane(), styleCore), new List<LeaderPointer3d>());
            // Every point becomes its own pointer holding a single vertex, so three input points
            // give three separate pointers to the same text.
            foreach (Rhino.Geometry.Point3d p in pts)
            {
                stlLeader.AddPointer(new[] { p.ToStudioPoint3d() });
            }

            DA.SetData(0, new GH_Leader3d(stlLeader));

        }


        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("ABE55338-4A28-43E4-889A-7D0F1A0AC771");
    }
}
