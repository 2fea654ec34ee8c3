/*
 * Legacy component that draws a fixed elevation of a planar assembly. It reads the assembly, an
 * optional plane and label offsets. It then builds a PlanarAssemblyElevation from four member
 * generators, each with a hard-coded style: member shapes coloured by assembly, stud hard side
 * lines, operation curves and member labels. The generated drawing is output on the chosen plane.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using RenraNex.Drawings.Assemblies;
using RenraNex.Drawings.Members;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Members.ColorRules;
using System;
using System.Drawing;
using Drawing_Param = STUDIO.GH.Drawings.Drawing_Param;

namespace RenraNex.GH.Drawing.Legacy
{
    public class FrameDrawing_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        /// <inheritdoc />
        public FrameDrawing_Component()
            : base("Frame Drawing", "FrameDraw", "Create an assembly drawing for a frame. Member labels will use the 'MemberLabel' annotation style.", "RenraNex", "07_Drawing")
        { }

        /// <inheritdoc />
        public override GH_Exposure Exposure => GH_Exposure.octonary;

        /// <inheritdoc />
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Despite the plural name, a single assembly is read per solve.
            pManager.AddParameter(new Assembly_Param(), "Frames", "F", "Frames", GH_ParamAccess.item);
            pManager.AddPlaneParameter("DrawingPlane", "P", "Plane for drawing", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager.AddNumberParameter("LabelOffsetFromMember", "O1", "Label offset from member", GH_ParamAccess.item);
            pManager[2].Optional = true;
            // This value becomes the Clearance of the member labels.
            pManager.AddNumberParameter("LabelOffsetAlongMember", "O2", "Label offset along member", GH_ParamAccess.item);
            pManager[3].Optional = true;
        }

        /// <inheritdoc />
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Drawing_Param(), "Drawing", "D", "Assembly Drawing", GH_ParamAccess.item);
        }

        /// <inheritdoc />
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // An instance is created up front because GetData fills it through a ref argument.
            var frameGoo = new GH_Assembly();
            var plane = global::Rhino.Geometry.Plane.Unset;
            double memberNameOffset = 0;
            double memberLengthOffset = 0;

            if (!DA.GetData(0, ref frameGoo))
                return;
            // An unconnected plane falls back to world XY.
            if (!DA.GetData(1, ref plane))
                plane = global::Rhino.Geometry.Plane.WorldXY;
            DA.GetData(2, ref memberNameOffset);
            DA.GetData(3, ref memberLengthOffset);

            // Assemblies that are not planar, including a null Value, give a warning and no
            // drawing.
            if (frameGoo.Value is not RenraNex.Assemblies.IPlanarAssembly frame)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Assembly must be a Planar Assembly");
                return;
            }

            // Stroke widths are 0.2 for shapes and operation curves and 0.35 for stud hard side
            // lines. Labels take their look from the dimension style named "MemberLabel".
            var drawing = new PlanarAssemblyElevation(
                [
                    new STUDIO.Core.Drawings.Generators.StyleProvider<Member>(
                        new MemberShape
                        {
                            ColorRule = new ByAssembly()
                        },
                        new ElementStyle
                        {
                            StrokeWidth = 0.2
                        }
                    ),
                    new STUDIO.Core.Drawings.Generators.StyleProvider<Member>(
                        new StudHardSideLine(),
                        new ElementStyle
                        {
                            StrokeWidth = 0.35
                        }
                    ),
                    new STUDIO.Core.Drawings.Generators.StyleProvider<Member>(
                        new OperationCurves(),
                        new ElementStyle
                        {
                            StrokeWidth = 0.2
                        }
                    ),
                    new STUDIO.Core.Drawings.Generators.StyleProvider<Member>(
                        new MemberLabel
                        {
                            Clearance = memberLengthOffset
                        },
                        new ElementStyle
                        {
                            DimensionStyleRef = "MemberLabel"
                        }
                    )
                ],
                []
            ).Generate(frame);

            // The drawing is paired with the plane read above, or world XY by default.
            DA.SetData(0, new GH_Drawing(drawing, plane));
        }

        /// <inheritdoc />
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <inheritdoc />
        public override Guid ComponentGuid => new Guid("d91101bb-711c-41bf-8674-ed12bdeadfac");
    }
}
