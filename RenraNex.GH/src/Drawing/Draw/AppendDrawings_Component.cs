/*
 * Grasshopper component that merges drawings. It reads one required base drawing and an optional
 * list of further drawings. It duplicates the base, then appends a duplicate of each non-null
 * extra drawing in list order, and outputs the result on the base drawing's plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Projects;
using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using STUDIO.Core.Drawings;

namespace RenraNex.GH.Drawing.Draw
{
    public class AppendDrawings_Component : STUDIOLicensedComponent
    {
        public AppendDrawings_Component()
          : base("Append Drawings", "Append",
              "Append a set of drawings to a base drawing",
              "RenraNex.Drawings", "Draw")
        { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Drawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
            pManager.AddParameter(new Drawing_Param(), "Other Drawings", "O", "Other Drawings", GH_ParamAccess.list);

            // Other Drawings may be left empty; the loop then adds nothing and the output is a
            // copy of the base alone.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Drawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var baseDrawing = new GH_Drawing();
            var others = new List<GH_Drawing>();
            // Without a base drawing the solve stops here and no output is set.
            if (!DA.GetData(0, ref baseDrawing))
                return;
            DA.GetDataList(1, others);

            var output = baseDrawing.Value.Duplicate();
            
            foreach (var drawing in others)
            {
                // Null items in the list are skipped rather than failing the whole solve.
                if (drawing?.Value == null)
                    continue;
                    
                output.Append(drawing.Value.Duplicate());
            }

            // The output takes the base drawing's plane; the planes of the appended drawings are
            // not used.
            DA.SetData(0, new GH_Drawing(output, baseDrawing.DrawingPlane));
        }
        
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("F703AAAC-32C3-4A91-9B69-7996351FF721");
    }
}
