/*
 * Lays out a tree of geometry as a grid and outputs the rectangle of each cell, keeping the
 * input's branch structure. The geometry tree is simplified first, and each branch becomes one
 * list of geometry. The nested lists go to a Grid together with the two planes, the padding and
 * three sizing flags. After Compute, each list of rectangles is written back under the branch path
 * at the same index, so the output tree lines up with the simplified input tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Rhino.Display;
using Rhino.Geometry;

using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using STUDIO.Graphics.Color;
using STUDIO.RhinoCommon.Drawings;

using RenraNex.GH.Base.Attributes;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Drawing.Legacy
{
    /// <summary>
    /// Create a grid of geometry.
    /// </summary>
    public class CreateGrid_Component : STUDIOLicensedComponent
    {
        public CreateGrid_Component() : base("Create Grid", "Grid", "Create a grid of geometry", "RenraNex", "07_Drawing") { }
        public override GH_Exposure Exposure => GH_Exposure.octonary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Geometry", GH_ParamAccess.tree);
            pManager.AddPlaneParameter("Measuring Plane", "P0", "Plane to measure from", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Grid Plane", "P1", "Coordinate system for grid", GH_ParamAccess.item);
            pManager.AddNumberParameter("Padding", "P", "Padding", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Standardize Rows", "RS", "Standardize heights of rows", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Fit Columns", "CF", "Fit widths of columns", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Standardize Columns", "CS", "Standardize widths of columns", GH_ParamAccess.item);

            // Every input after Geometry is optional. Unconnected inputs keep the defaults set at
            // the top of SolveInstance: WorldXY for both planes, a padding of 1 and all three
            // flags false.
            for (int i = 1; i <= 6; i++)
            {
                pManager[i].Optional = true;
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddRectangleParameter("Rectangles", "R", "Rectangles", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure<IGH_GeometricGoo> geometryGooTree;
            Plane measuringPlane = Plane.WorldXY;
            Plane gridPlane = Plane.WorldXY;
            double padding = 1;
            bool standardizeRows = false;
            bool fitColumns = false;
            bool standardizeColumns = false;

            DA.GetDataTree(0, out geometryGooTree);
            DA.GetData(1, ref measuringPlane);
            DA.GetData(2, ref gridPlane);
            DA.GetData(3, ref padding);
            DA.GetData(4, ref standardizeRows);
            DA.GetData(5, ref fitColumns);
            DA.GetData(6, ref standardizeColumns);

            // Simplifying before the paths are read means the branch order used to build the lists
            // is the same path order used later for the output.
            geometryGooTree.Simplify(GH_SimplificationMode.CollapseAllOverlaps);

            List<List<GeometryBase>> nestedLists = new List<List<GeometryBase>>();

            foreach (GH_Path path in geometryGooTree.Paths)
            {
                // Rectangles become NURBS curves; any other geometry is converted to its geometry base.
                var geometryList = geometryGooTree.get_DataList(path).Select(i => i is GH_Rectangle rect ? (GeometryBase)rect.Value.ToNurbsCurve() : GH_Convert.ToGeometryBase(i)). ToList();
                // There is one list per branch, added in path order, so a list's index is the only
                // link back to its path.
                nestedLists.Add(geometryList);
            }

            Grid grid = new Grid(nestedLists)
            {
                MeasuringPlane = measuringPlane,
                GridPlane = gridPlane,
                Padding = padding,
                StandardizeRows = standardizeRows,
                FitColumns = fitColumns,
                StandardizeColumns = standardizeColumns
            };

            grid.Compute();

            var rectangleTree = grid.GridRectangles;
            GH_Structure<GH_Rectangle> outputRectangles = new GH_Structure<GH_Rectangle>();

            // Rectangle list i is written under the i-th simplified path. For example, the
            // rectangles from the second branch land under Paths[1]. The loop relies on
            // GridRectangles keeping the same list order as nestedLists.
            for (int listIdx = 0; listIdx < rectangleTree.Count; listIdx++)
            {
                // Each Rhino rectangle is wrapped as a GH_Rectangle so that it can go into the
                // output tree.
                var converted = rectangleTree[listIdx].Select(r => new GH_Rectangle(r));
                outputRectangles.AppendRange(converted, geometryGooTree.Paths[listIdx]);
            }

            DA.SetDataTree(0, outputRectangles);
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("04A6EA2A-0039-4011-8302-6C32D3819C36");
    }
}
