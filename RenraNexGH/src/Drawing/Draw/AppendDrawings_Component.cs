/*
 * Merges drawings. The base drawing from the first input is duplicated. Each non-null drawing from
 * the optional second list is duplicated and appended to that copy. The result is output on the
 * base drawing's plane, and without a base drawing the solve stops and sets no output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using STUDIO.Core.Drawings;
using STUDIO.GH.Components;
using STUDIO.GH.Drawings;

namespace RenraNexGH.Drawing.Draw
{
    public class AppendDrawings_Component : STUDIOLicensedComponent
    {
        public AppendDrawings_Component()
          : base("Append Drawings","Append","Append a set of drawings to a base drawing","RenraNex.Drawings","Draw")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Drawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
            pManager.AddParameter(new Drawing_Param(), "Other Drawings", "O", "Other Drawings", GH_ParamAccess.list);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Drawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Drawing drawing = new GH_Drawing();
            var drawings = new List<GH_Drawing>();


            // If no base drawing arrives there is nothing to append to, so the method returns
            // before reading the list.
            if (!DA.GetData(0, ref drawing)) return;
            DA.GetDataList(1, drawings);

            var newDrawing = drawing.Value.Duplicate();

            // Appending happens on the duplicate, never on the incoming Value. Null wrappers and
            // empty values are skipped, and an empty list yields a plain copy of the base.
            foreach (var lDrawing in drawings)
                if (lDrawing?.Value != null)
                    newDrawing.Append(lDrawing.Value.Duplicate());
            DA.SetData(0, new GH_Drawing(newDrawing, drawing.DrawingPlane));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("F703AAAC-32C3-4A91-9B69-7996351FF721");
    }
    
}
