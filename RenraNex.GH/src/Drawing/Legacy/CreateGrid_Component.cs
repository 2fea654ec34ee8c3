/*
 * Turns a tree of geometry into a matching tree of grid cell rectangles. Each input branch becomes
 * one list of geometry, which is handed with the plane, padding and sizing options to a Grid
 * object. After it computes, each list of rectangles is written back under the path of the branch
 * it came from. The component is marked obscure, so it only appears in the toolbar's overflow.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Eto.Forms;
using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using STUDIO.RhinoCommon;
using STUDIO.RhinoCommon.Drawings;
using Grid = STUDIO.RhinoCommon.Drawings.Grid;

namespace RenraNex.GH.Drawing.Legacy
{
    public class CreateGrid_Component : STUDIOLicensedComponent
    {
        public CreateGrid_Component() : base(
            name: "Create Grid",
            nickname: "Grid",
            description: "Create a grid of geometry",
            category: "RenraNex",
            subcategory: "07_Drawing")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Geometry", GH_ParamAccess.tree);
            pManager.AddPlaneParameter("Measuring Plane", "P0", "Plane to measure from", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Grid Plane", "P1", "Coordinate system for grid", GH_ParamAccess.item);
            pManager.AddNumberParameter("Padding", "P", "Padding", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Standardize Rows", "RS", "Standardize heights of rows", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Fit Columns", "CF", "Fit widths of columns", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Standardize Columns", "CS", "Standardize widths of columns", GH_ParamAccess.item);

            // Inputs 1 to 6 (both planes, padding and the three switches) are optional, while the
            // geometry at index 0 stays required.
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
            GH_Structure<IGH_GeometricGoo> geometry_gh;
            // These values are the fallbacks used when an optional input is left unconnected: both
            // planes are WorldXY, padding is 1 and the three sizing switches are off.
            var plane0 = Plane.WorldXY;
            var plane1 = Plane.WorldXY;
            double padding = 1;
            bool standardizeRows = false;
            bool fitColumns = false;
            bool standardizeColumns = false;

            DA.GetDataTree(0, out geometry_gh);
            DA.GetData(1, ref plane0);
            DA.GetData(2, ref plane1);
            DA.GetData(3, ref padding);
            DA.GetData(4, ref standardizeRows);
            DA.GetData(5, ref fitColumns);
            DA.GetData(6, ref standardizeColumns);

            // Collapsing overlapping paths before reading them means the Paths list below indexes
            // branches in the same order the geometry lists are built.
            geometry_gh.Simplify(GH_SimplificationMode.CollapseAllOverlaps);

            var geometry = new List<List<GeometryBase>>();
            // One inner list is added per path and in path order, so list index i in the grid
            // refers to the branch at geometry_gh.Paths[i].
            foreach (var path in geometry_gh.Paths)
            {
                // Rectangles are converted to curves; any other geometry is converted directly.
                var list = geometry_gh.get_DataList(path).Select(i => i is GH_Rectangle rect ? rect.Value.ToNurbsCurve() : GH_Convert.ToGeometryBase(i)).ToList();
                geometry.Add(list);
            }

            // All sizing settings are assigned in the initializer so they are in place before
            // Compute runs.
            var grid = new Grid(geometry)
            {
                MeasuringPlane = plane0,
                GridPlane = plane1,
                Padding = padding,
                StandardizeRows = standardizeRows,
                FitColumns = fitColumns,
                StandardizeColumns = standardizeColumns
            };
            grid.Compute();
            // GridRectangles is read only after Compute has run; it holds one list of rectangles
            // per input list.
            var rectangleGrid = grid.GridRectangles;
            var outputGrid = new GH_Structure<GH_Rectangle>();

            // Each rectangle list i is appended under geometry_gh.Paths[i], so the output tree
            // keeps the input's branch structure. For example, geometry in branches {0;0} and
            // {0;1} gives two rectangle lists placed back under {0;0} and {0;1}.
            for(int i = 0; i < rectangleGrid.Count; i++)
            {
                var cells = rectangleGrid[i].Select(r => new GH_Rectangle(r));
                outputGrid.AppendRange(cells, geometry_gh.Paths[i]);
            }

            DA.SetDataTree(0, outputGrid);
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid("04A6EA2A-0039-4011-8302-6C32D3819C36");
    }
}
