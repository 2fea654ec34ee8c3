/*
 * Draws an elevation of a planar assembly by building a PlanarAssemblyElevation from a
 * member-typed list and a connection-typed list of generators, then generating it for the
 * assembly. The result is justified and output on a plane. Either generator list may be empty, but
 * the component yields nothing when both are empty, when the assembly input is missing, or when
 * the assembly is not an IPlanarAssembly. The plane defaults to world XY and both justification
 * factors to 0.5.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using RenraNex.Connections;
using RenraNex.Drawings.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Drawing.Draw
{
    public class PlanarAssemblyElevation_Component : STUDIOLicensedComponent
    {
        public PlanarAssemblyElevation_Component()
          : base("[Planar Assembly] Elevation", "Elev", "Planar Assembly Elevation", "RenraNex.Drawings", "Draw") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Assembly_Param(), "Assembly", "A", "Planar Assembly", GH_ParamAccess.item);
            // This list is typed on Member and the next on Connection, so the two kinds of
            // generator arrive on separate inputs.
            pManager.AddParameter(new DrawingGenerator_Param<Member>(), "Member Drawing Generators", "MG", "Member drawing generators", GH_ParamAccess.list);
            pManager[1].Optional = true;
            pManager.AddParameter(new DrawingGenerator_Param<Connection>(), "Connection Drawing Generators", "CG", "Connection drawing generators", GH_ParamAccess.list);
            pManager[2].Optional = true;
            pManager.AddPlaneParameter("Plane", "P", "Plane", GH_ParamAccess.item, global::Rhino.Geometry.Plane.WorldXY);
            pManager[3].Optional = true;
            pManager.AddNumberParameter("X Justification", "X", "X Justification", GH_ParamAccess.item, 0.5);
            pManager[4].Optional = true;
            pManager.AddNumberParameter("Y Justification", "Y", "Y Justification", GH_ParamAccess.item, 0.5);
            pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Drawing_Param(), "Drawing", "D", "Assembly Drawing", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Assembly assembly = new GH_Assembly();
            var memberDrawingGens = new System.Collections.Generic.List<GH_DrawingGenerator<Member>>();
            var connectionDrawingGens = new System.Collections.Generic.List<GH_DrawingGenerator<Connection>>();
            global::Rhino.Geometry.Plane plane = global::Rhino.Geometry.Plane.WorldXY;
            double xJust = 0.5;
            double yJust = 0.5;

            if (!DA.GetData(0, ref assembly))
                return;

            // The list inputs are optional, so an unwired list is left empty and is handled by the
            // count check below.
            DA.GetDataList(1, memberDrawingGens);
            DA.GetDataList(2, connectionDrawingGens);
            DA.GetData(3, ref plane);
            DA.GetData(4, ref xJust);
            DA.GetData(5, ref yJust);

            // Assemblies of any other kind are skipped silently, with no runtime message, so the
            // output stays empty.
            if (assembly.Value is not RenraNex.Assemblies.IPlanarAssembly planarAssembly)
                return;

            var unwrappedMemberGens = memberDrawingGens.Select(g => g.Value).ToList();
            var unwrappedConnectionGens = connectionDrawingGens.Select(g => g.Value).ToList();
            // The component stops here only when both lists are empty. Select keeps the count, so
            // testing connectionDrawingGens gives the same answer as testing its unwrapped list.
            // For example, two member generators and zero connection generators still produce a
            // drawing.
            if (unwrappedMemberGens.Count == 0 && connectionDrawingGens.Count == 0)
                return;

            var drawing = new PlanarAssemblyElevation(unwrappedMemberGens, unwrappedConnectionGens).Generate(planarAssembly);

            // Justify is applied in place to the generated drawing. The plane is only stored in
            // the output wrapper.
            drawing.Justify(xJust, yJust);

            DA.SetData(0, new GH_Drawing(drawing, plane));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("41EA81D2-A50F-47B2-895F-F1B1AB85A8EC");
    }
}
