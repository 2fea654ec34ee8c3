using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.Stud.IO.Export.Ordering.Kits.Drawings;
using STUDIO.GH.Drawings;
using System;
using System.Linq;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Drawing.Draw
{
    /// <summary>
    /// Builds a kit drawing from a member tree, then justifies it and places it on a drawing plane.
    /// </summary>
    public class KitDrawing_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the KitDrawing_Component class.
        /// </summary>
        public KitDrawing_Component()
            : base(
                  name: "[Kit] Drawing",
                  nickname: "KitDraw",
                  description: "Draw a kit",
                category: "RenraNex.Drawings",
                  subCategory: "Draw")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberTree_Param(), "Member Tree", "T", "Member Tree", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Drawing Plane", "P", "Drawing Plane", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddNumberParameter("X Justification", "X", "X Justification", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Y Justification", "Y", "Y Justification", GH_ParamAccess.item, 0.5);
            // Plane and both justifications are optional, defaulting to world XY and 0.5.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new STUDIO.GH.Drawings.Drawing_Param(), "Drawing", "D", "Assembly Drawing", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_MemberTree goo = new GH_MemberTree();
            Plane drawingPlane = Plane.WorldXY;
            double xJustification = 0.5;
            double yJustification = 0.5;
            if (!DA.GetData(0, ref goo)) { return; }
            DA.GetData(1, ref drawingPlane);
            DA.GetData(2, ref xJustification);
            DA.GetData(3, ref yJustification);
            KitDrawing kitDrawing = new KitDrawing();
            // Generate can return null; unlike the other draw components, this is reported as an
            // error on the canvas instead of ending silently.
            STUDIO.Core.Drawings.Drawing? drawing = kitDrawing.Generate(goo.Value);
            if (drawing == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to generate drawing.");
                return;
            }
            // Justification is applied to the freshly generated drawing, so no duplicate is needed
            // here.
            drawing.Justify(xJustification, yJustification);
            DA.SetData(0, new GH_Drawing(drawing, drawingPlane));
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("3D6B9C83-6ECE-4198-9FF3-7A5F1557C73A");
    }
}
