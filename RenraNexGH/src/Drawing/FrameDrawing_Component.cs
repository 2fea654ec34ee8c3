/*
 * Grasshopper component that builds a FrameDrawing from one frame assembly and outputs it wrapped
 * in Drawing_GH. Any assembly that is not a Frame gives a warning and produces no output. The
 * drawing plane falls back to world XY. Each label offset is copied onto the drawing only when it
 * is supplied, so unset inputs keep FrameDrawing's own values. The offsets are assigned before
 * Generate is called, and Generate runs once per solve.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using STUDIO.GH.Drawing;
using RenraNexRhinoCommon.Drawing;
using System;

namespace RenraNexGH.Drawing
{
    public class FrameDrawing_Component : STUDIOLicensedComponent
    {
        public FrameDrawing_Component() : base("Frame Drawing", "FrameDraw", "Create an assembly drawing for a frame", "RenraNex", "07_Drawing") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Assembly_Param(), "Frames", "F", "Frames", GH_ParamAccess.item);
            pManager.AddPlaneParameter("DrawingPlane", "P", "Plane for drawing", GH_ParamAccess.item);
            // The pManager[n] indices refer to parameters in the order they were added, so
            // reordering the Add calls would make the wrong inputs optional.
            pManager[1].Optional = true;
            pManager.AddNumberParameter("LabelOffsetFromMember", "O1", "Label offset from member", GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddNumberParameter("LabelOffsetAlongMember", "O2", "Label offset along member", GH_ParamAccess.item);
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexDrawing_Param(), "Drawing", "D", "Frame Drawing", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Assembly ghFrame = null;
            Plane drawingPlane = Plane.Unset;
            double offsetFromMember = 0;
            double offsetAlongMember = 0;
            // These flags record whether each offset input arrived. When a flag is false, the 0
            // initial value is never applied to the drawing.
            bool setOffsetFromMember = true;
            bool setOffsetAlongMember = true;

            if (!DA.GetData(0, ref ghFrame)) { return; }
            if (!DA.GetData(1, ref drawingPlane))
            {
                drawingPlane = Plane.WorldXY;
            }
            if (!DA.GetData(2, ref offsetFromMember)) { setOffsetFromMember = false; }
            if (!DA.GetData(3, ref offsetAlongMember)) { setOffsetAlongMember = false; }
            // The `as` cast gives null for any assembly type other than Frame, and the check below
            // catches that.
            Frame frame = ghFrame.Value as Frame;

            if (frame == null)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Assembly must be a Frame");
                return;
            }

            // The drawing plane is either the supplied plane or WorldXY, so it is never left as
            // Plane.Unset here.
            FrameDrawing drawing = new FrameDrawing(frame, drawingPlane);
            if (setOffsetFromMember)
            {
                drawing.LabelOffsetFromMember = offsetFromMember;
            }
            if (setOffsetAlongMember)
            {
                drawing.LabelOffsetAlongMember = offsetAlongMember;
            }
            drawing.Generate();

            // Output index 0 is the single Drawing parameter registered above.
            DA.SetData(0, new Drawing_GH(drawing));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid
        {
            get { return new Guid("d91101bb-711c-41bf-8674-ed12bdeadfac"); }
        }
    }
}
