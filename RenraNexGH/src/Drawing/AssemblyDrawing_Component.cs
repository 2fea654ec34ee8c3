/*
 * Turns one planar assembly into a Rhino drawing viewed on the assembly's own plane. It uses an
 * assembly-level generator that hands each member to an outline generator and to a stud hard-side
 * line generator. The resulting drawing is rendered for Rhino and sent to the single output.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;

using RenraNex.Assemblies;
using RenraNex.Drawings.Assemblies;
using RenraNex.Drawings.Members;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;

using STUDIO.Core.Drawings;
using STUDIO.GH.Components;
using STUDIO.GH.Drawing;
using STUDIO.RhinoCommon.Drawings;

namespace RenraNexGH.Drawing
{
    public class AssemblyDrawing_Component : STUDIOLicensedComponent
    {
        public AssemblyDrawing_Component() : base("Assembly Drawing", "Draw", "Assembly Drawing", "RenraNex", "07_Drawing")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Assembly_Param(), "Frames", "F", "Frames", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RhinoDrawing_Param(), "Drawing", "D", "Assembly Drawing", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Assembly ghAssembly = new GH_Assembly();
            if (!DA.GetData(0, ref ghAssembly)) return;

            // Assemblies that do not implement IPlanarAssembly end the solution silently, with no
            // output and no runtime message, because the view needs their plane.
            if (!(ghAssembly.Value is IPlanarAssembly assembly)) return;

            var view = new ViewSettings(assembly.Plane);

            // create drawing generator
            var drawingGenerator = new AssemblyDrawingGenerator(new List<IDrawingGenerator<Member>>
            {
                new MemberOutline(),
                new StudHardSideLine()
            });

            // Drawing.Create receives the assembly, an array holding only the composed generator,
            // and the view. RhinoDrawingRenderer then renders the result, which is what the output
            // wraps.
            var drawing = RhinoDrawingRenderer.Render(STUDIO.Core.Drawings.Drawing.Create<IAssembly>(assembly, new IDrawingGenerator<IAssembly>[] { drawingGenerator }, view));

            DA.SetData(0, new GH_RhinoDrawing(drawing));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("41EA81D2-A50F-47B2-895F-F1B1AB85A8EC");
    }
}
