/*
 * Re-justifies an existing drawing by the given X and Y factors and outputs it on the same drawing
 * plane. The factors default to 0.5 when unwired. The drawing input is required; the factors are
 * optional.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Drawing.Draw
{
    public class JustifyDrawing_Component : STUDIOLicensedComponent
    {
        public JustifyDrawing_Component()
          : base("Justify Drawing", "Justify", "Justify a drawing", "RenraNex.Drawings", "Draw") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Drawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
            pManager.AddNumberParameter("X Justification", "X", "X Justification", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Y Justification", "Y", "Y Justification", GH_ParamAccess.item, 0.5);
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Drawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Drawing drawing = new();
            double xJust = 0.5;
            double yJust = 0.5;

            if (!DA.GetData(0, ref drawing))
                return;

            // An empty optional input leaves the 0.5 default in place, so the return value of
            // GetData is not needed here.
            DA.GetData(1, ref xJust);
            DA.GetData(2, ref yJust);

            // Justify acts on what Duplicate returns rather than on drawing.Value itself. The
            // input's DrawingPlane is passed on through Clone, so the output keeps the input's
            // placement.
            var result = drawing.Value.Duplicate();
            result.Justify(xJust, yJust);
            DA.SetData(0, new GH_Drawing(result, drawing.DrawingPlane.Clone()));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("3FDA1058-9A37-44FB-AE2F-4AA720EFE15A");
    }
}
