/*
 * Legacy Grasshopper component that draws an elevation of a planar frame assembly. SolveInstance
 * reads the assembly, an optional drawing plane and offsets, and checks that the assembly is an
 * IPlanarAssembly. It then builds a PlanarAssemblyElevation from four styled member generators and
 * no connection generators, generates the drawing from the frame, and outputs it paired with the
 * plane.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Assemblies;
using RenraNex.Drawings.Assemblies;
using RenraNex.Drawings.Members;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Members.ColorRules;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenraNexGH.Drawing.Legacy
{

    public class FrameDrawing_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public FrameDrawing_Component() : base("Frame Drawing", "FrameDraw", "Create an assembly drawing for a frame. Member labels will use the 'MemberLabel' annotation style.", "RenraNex", "07_Drawing")
        {
        }
        /// <summary>
        /// Octonary exposure; keep it as is so the component stays in the same ribbon slot.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.octonary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Takes a single assembly per solve even though the input is named Frames.
            pManager.AddParameter(new Assembly_Param(), "Frames", "F", "Frames", GH_ParamAccess.item);
            pManager.AddPlaneParameter("DrawingPlane", "P", "Plane for drawing", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager.AddNumberParameter("LabelOffsetFromMember", "O1", "Label offset from member", GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddNumberParameter("LabelOffsetAlongMember", "O2", "Label offset along member", GH_ParamAccess.item);
            pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Drawing_Param(), "Drawing", "D", "Assembly Drawing", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Assembly assGoo = new GH_Assembly();
            var drawingPlane = Plane.Unset;
            var labelOffsetFromMember = 0.0;
            var labelOffsetAlongMember = 0.0;
            // Without an assembly, GetData fails and the solve ends with no output.
            if (!DA.GetData(0, ref assGoo))
                return;
            // With no plane connected, the drawing falls back to World XY.
            if (!DA.GetData(1, ref drawingPlane))
                drawingPlane = Plane.WorldXY;
            // Unconnected offsets keep their initial value of 0.
            DA.GetData(2, ref labelOffsetFromMember);
            DA.GetData(3, ref labelOffsetAlongMember);
            IPlanarAssembly frame;
            // An assembly that is not planar gives null here and stops the solve with a warning
            // and no output.
            frame = assGoo.Value as IPlanarAssembly;
            if (frame == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Assembly must be a Planar Assembly");
                return;
            }
            // Each member generator is wrapped in a StyleProvider that sets its style. Member
            // shapes, coloured by assembly, and operation curves use stroke width 0.2, stud
            // hard-side lines use 0.35, and labels reference the MemberLabel dimension style. The
            // label Clearance comes from the LabelOffsetAlongMember input, and the connection
            // generator list is empty.
            var drawing = new PlanarAssemblyElevation(new List<IDrawingGenerator<Member>>
    {
                    new StyleProvider<Member>(
                        new MemberShape()
                        {
                            ColorRule = new ByAssembly()
                        },
                        new ElementStyle()
                        {
                            StrokeWidth = 0.2
                        }),
                    new StyleProvider<Member>(
                        new StudHardSideLine()
                        {
                        },
                        new ElementStyle()
                        {
                            StrokeWidth = 0.35
                        }),
                    new StyleProvider<Member>(
                        new OperationCurves()
                        {
                        },
                        new ElementStyle()
                        {
                            StrokeWidth = 0.2
                        }),
                    new StyleProvider<Member>(
                        new MemberLabel()
                        {
                            Clearance = labelOffsetAlongMember
                        },
                        new ElementStyle()
                        {
                            DimensionStyleRef = "MemberLabel"
                        })
                
    },
            new List<IDrawingGenerator<RenraNex.Connections.Connection>>
            {
            }).Generate(frame);
            // GH_Drawing carries the generated drawing together with the chosen plane, which is
            // World XY when none was given.
            DA.SetData(0, new GH_Drawing(drawing, drawingPlane));
        }
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("d91101bb-711c-41bf-8674-ed12bdeadfac");
    }
}
