/*
 * Lays input geometry out as a grid of cells and returns one rectangle per cell. After the input
 * tree is simplified, each branch becomes one list of GeometryBase items. These lists, the two
 * planes, the padding and the three layout flags configure a Grid. After Compute, the grid's
 * rectangles are written back under the branch paths they came from, so output branches mirror the
 * simplified input.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;

using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Drawings;

using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Drawing
{
    public class CreateGrid_Component : STUDIOLicensedComponent
    {
        public CreateGrid_Component() : base("Create Grid", "Grid", "Create a grid of geometry", "RenraNex", "07_Drawing")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Geometry is read as a tree because its branch structure defines how cells are
            // grouped.
            pManager.AddGeometryParameter("Geometry", "G", "Geometry", GH_ParamAccess.tree);
            pManager.AddPlaneParameter("Measuring Plane", "P0", "Plane to measure from", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Grid Plane", "P1", "Coordinate system for grid", GH_ParamAccess.item);
            pManager.AddNumberParameter("Padding", "P", "Padding", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Standardize Rows", "RS", "Standardize heights of rows", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Fit Columns", "CF", "Fit widths of columns", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Standardize Columns", "CS", "Standardize widths of columns", GH_ParamAccess.item);

            // Every input except Geometry is optional; unset ones keep the defaults assigned in
            // SolveInstance.
            for (int i = 1; i <= 6; i++)
            {
                pManager[i].Optional = true;
            }
        }

        /// <summary>
        /// The output is a tree, so the row grouping of the input survives.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddRectangleParameter("Rectangles", "R", "Rectangles", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure<IGH_GeometricGoo> geo;
            // Both planes default to World XY, padding to 1 and all three layout flags to false
            // when their inputs are empty.
            var measuringPlane = Plane.WorldXY;
            var gridPlane = Plane.WorldXY;
            var padding = 1d;
            var standardizeRows = false;
            var fitColumns = false;
            var standardizeColumns = false;

            DA.GetDataTree(0, out geo);
            DA.GetData(1, ref measuringPlane);
            DA.GetData(2, ref gridPlane);
            DA.GetData(3, ref padding);
            DA.GetData(4, ref standardizeRows);
            DA.GetData(5, ref fitColumns);
            DA.GetData(6, ref standardizeColumns);

            // Collapses the path indices that all branches share, so each path stands for one row
            // the grid builds.
            geo.Simplify(GH_SimplificationMode.CollapseAllOverlaps);

            // One inner list per simplified path, added in the order of geo.Paths.
            var geometry = new List<List<GeometryBase>>();
            foreach (var p in geo.Paths)
            {
                // Rectangles become NURBS curves; any other geometry is converted to its GeometryBase.
                var innerGeo = geo.get_DataList(p).Select(i => i is GH_Rectangle rect ? (GeometryBase)rect.Value.ToNurbsCurve() : GH_Convert.ToGeometryBase(i)).ToList();
                geometry.Add(innerGeo);
            }

            // Each inner list is one row or column of cells; the order of branches decides grid
            // order.
            var grid = new Grid(geometry)
            {
                MeasuringPlane = measuringPlane,
                GridPlane = gridPlane,
                Padding = padding,
                StandardizeRows = standardizeRows,
                FitColumns = fitColumns,
                StandardizeColumns = standardizeColumns
            };
            // Compute runs after every property is set in the initializer and before
            // GridRectangles is read.
            grid.Compute();

            var rectangles = grid.GridRectangles;

            // Rectangles are wrapped as GH_Rectangle so they can be appended as tree data.
            var rectGeo = new GH_Structure<GH_Rectangle>();
            // Result list i is written back under geometry path i, which relies on GridRectangles
            // keeping the branch order.
            for (int i = 0; i < rectangles.Count; i++)
            {
                // Each rectangle in result list i becomes one item on the branch of input path i;
                // for example, three rectangles for the second path go to that path as three
                // items.
                var outerRects = rectangles[i].Select(r => new GH_Rectangle(r));
                rectGeo.AppendRange(outerRects, geo.Paths[i]);
            }

            DA.SetDataTree(0, rectGeo);
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Identifies the component in saved definitions, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("04A6EA2A-0039-4011-8302-6C32D3819C36");
    }
}
