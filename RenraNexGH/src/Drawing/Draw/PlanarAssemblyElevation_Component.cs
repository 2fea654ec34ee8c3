/*
 * Produces an elevation drawing of a planar assembly from separate lists of member and connection
 * drawing generators. SolveInstance requires an assembly that is an IPlanarAssembly and at least
 * one generator in either list. It then builds a PlanarAssemblyElevation from both lists,
 * generates the drawing, justifies it, and emits it together with the chosen plane as GH_Drawing
 * goo.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Assemblies;
using RenraNex.Drawings.Assemblies;
using RenraNex.GH.Core.Params;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Drawings;
using STUDIO.GH.Drawings;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Drawing.Draw
{
    public class PlanarAssemblyElevation_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public PlanarAssemblyElevation_Component()
            : base(
                  name: "[Planar Assembly] Elevation",
                  nickname: "Elev",
                  description: "Planar Assembly Elevation",
                category: "RenraNex.Drawings",
                  subCategory: "Draw")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Assembly_Param(), "Assembly", "A", "Planar Assembly", GH_ParamAccess.item);
            pManager.AddParameter(new DrawingGenerator_Param<RenraNex.Members.Member>(), "Member Drawing Generators", "MG", "Member drawing generators", GH_ParamAccess.list);
            // Each Optional flag is set right after its AddParameter call, so pManager[n] refers
            // to the parameter just added.
            pManager[1].Optional = true;
            pManager.AddParameter(new DrawingGenerator_Param<RenraNex.Connections.Connection>(), "Connection Drawing Generators", "CG", "Connection drawing generators", GH_ParamAccess.list);
            pManager[2].Optional = true;
            pManager.AddPlaneParameter("Plane", "P", "Plane", GH_ParamAccess.item, Plane.WorldXY);
            pManager[3].Optional = true;
            // The justification defaults of 0.5 on the parameters match the locals in
            // SolveInstance.
            pManager.AddNumberParameter("X Justification", "X", "X Justification", GH_ParamAccess.item, 0.5);
            pManager[4].Optional = true;
            pManager.AddNumberParameter("Y Justification", "Y", "Y Justification", GH_ParamAccess.item, 0.5);
            pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new STUDIO.GH.Drawings.Drawing_Param(), "Drawing", "D", "Assembly Drawing", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Assembly parm_assembly = new GH_Assembly();
            List<GH_DrawingGenerator<RenraNex.Members.Member>> memberGenerators = new List<GH_DrawingGenerator<RenraNex.Members.Member>>();
            List<GH_DrawingGenerator<RenraNex.Connections.Connection>> connectionGenerators = new List<GH_DrawingGenerator<RenraNex.Connections.Connection>>();
            Plane drawingPlane = Plane.WorldXY;
            double xJustification = 0.5;
            double yJustification = 0.5;
            if (!DA.GetData(0, ref parm_assembly)) { return; }
            // The generator lists and the remaining inputs are optional, so their GetData results
            // are not checked; an unconnected list stays empty.
            DA.GetDataList(1, memberGenerators);
            DA.GetDataList(2, connectionGenerators);
            DA.GetData(3, ref drawingPlane);
            DA.GetData(4, ref xJustification);
            DA.GetData(5, ref yJustification);
            // If the assembly is of another kind, the as-cast yields null, and the component
            // returns with no output and no runtime message.
            IPlanarAssembly? assembly = parm_assembly.Value as IPlanarAssembly;
            if (assembly == null) { return; }
            List<IDrawingGenerator<RenraNex.Members.Member>> memberGs = memberGenerators.Select(g => g.Value).ToList();
            List<IDrawingGenerator<RenraNex.Connections.Connection>> connectionGs = connectionGenerators.Select(g => g.Value).ToList();
            // Either list may be empty on its own, for example members with no connections, but
            // when both are empty there is nothing to draw, so no output is set.
            if (memberGs.Count == 0 && connectionGs.Count == 0) { return; }

            PlanarAssemblyElevation generator = new PlanarAssemblyElevation(memberGs, connectionGs);

            // Justify is applied to the drawing that Generate returns before the drawing is paired
            // with the plane; the plane is stored alongside the drawing in the goo rather than
            // applied to it here.
            STUDIO.Core.Drawings.Drawing drawing = generator.Generate(assembly);
            drawing.Justify(xJustification, yJustification);
            DA.SetData(0, new GH_Drawing(drawing, drawingPlane));
        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("41EA81D2-A50F-47B2-895F-F1B1AB85A8EC");
    }
}
