using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Drawings;
using System;
using System.Linq;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Drawings;

namespace RenraNexGH.Drawing.Draw
{
    /// <summary>
    /// Repositions a drawing about a fractional anchor; 0.5, 0.5 is the default for both axes.
    /// </summary>
    public class JustifyDrawing_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the JustifyDrawing_Component class.
        /// </summary>
        public JustifyDrawing_Component()
            : base(
                name: "Justify Drawing",
                nickname: "Justify",
                description: "Justify a drawing",
                category: "RenraNex.Drawings",
                subCategory: "Draw")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new STUDIO.GH.Drawings.Drawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
            pManager.AddNumberParameter("X Justification", "X", "X Justification", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Y Justification", "Y", "Y Justification", GH_ParamAccess.item, 0.5);
            // Both justification inputs are optional and keep 0.5 when unconnected.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new STUDIO.GH.Drawings.Drawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Drawing goo = new GH_Drawing();
            double xJustification = 0.5;
            double yJustification = 0.5;
            if (!DA.GetData(0, ref goo)) { return; }
            // These reads ignore failure, so the 0.5 defaults above stand in when nothing is
            // supplied.
            DA.GetData(1, ref xJustification);
            DA.GetData(2, ref yJustification);
            // Justifying a duplicate leaves the upstream drawing unchanged, since Grasshopper may
            // share the same goo with other components.
            STUDIO.Core.Drawings.Drawing drawing = goo.Value.Duplicate();
            drawing.Justify(xJustification, yJustification);
            // The plane is cloned too, so the output does not share its plane with the input goo.
            DA.SetData(0, new GH_Drawing(drawing, goo.DrawingPlane.Clone()));
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("3FDA1058-9A37-44FB-AE2F-4AA720EFE15A");
    }
}
