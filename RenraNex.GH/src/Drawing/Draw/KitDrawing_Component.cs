/*
 * Generates a kit drawing from a member tree, justifies it and outputs it on a chosen plane. The
 * tree is required; the plane defaults to world XY and both justification factors to 0.5. Unlike
 * the general Draw component, it takes no generators and no view plane, because
 * KitDrawing.Generate is given only the tree.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Stud.IO.Export.Ordering.Kits.Drawings;
using System;
using System.Drawing;

namespace RenraNex.GH.Drawing.Draw
{
    public class KitDrawing_Component : STUDIOLicensedComponent
    {
        public KitDrawing_Component()
          : base("[Kit] Drawing", "KitDraw", "Draw a kit", "RenraNex.Drawings", "Draw") { }

        /// <summary>
        /// Secondary exposure places this component in the lower section of its tab, below the
        /// primary components.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberTree_Param(), "Member Tree", "T", "Member Tree", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Drawing Plane", "P", "Drawing Plane", GH_ParamAccess.item, global::Rhino.Geometry.Plane.WorldXY);
            pManager.AddNumberParameter("X Justification", "X", "X Justification", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Y Justification", "Y", "Y Justification", GH_ParamAccess.item, 0.5);
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Drawing_Param(), "Drawing", "D", "Assembly Drawing", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_MemberTree tree = new GH_MemberTree();
            global::Rhino.Geometry.Plane plane = global::Rhino.Geometry.Plane.WorldXY;
            double xJust = 0.5;
            double yJust = 0.5;

            if (!DA.GetData(0, ref tree))
                return;

            DA.GetData(1, ref plane);
            DA.GetData(2, ref xJust);
            DA.GetData(3, ref yJust);

            // Generate can return null. That case is reported as an error on the component instead
            // of passing a null drawing downstream.
            var kitDrawing = new KitDrawing().Generate(tree.Value);
            if (kitDrawing == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to generate drawing.");
                return;
            }

            // Justification is applied in place to the generated drawing before it is wrapped. The
            // plane is stored alongside the drawing, not applied to its geometry here.
            kitDrawing.Justify(xJust, yJust);

            DA.SetData(0, new GH_Drawing(kitDrawing, plane));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("3D6B9C83-6ECE-4198-9FF3-7A5F1557C73A");
    }
}
