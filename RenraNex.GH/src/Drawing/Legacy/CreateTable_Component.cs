/*
 * Builds a table drawing from CSV data and outputs it as a single drawing item. SolveInstance
 * reads the required CSV input and five optional layout inputs (plane, scale, padding and the two
 * standardize flags). It creates a Table from the CSV header, rows and name, copies the layout
 * values onto it, calls Generate and wraps the table in Drawing_GH. The order of registration
 * fixes the input indices 0 to 5 that SolveInstance reads by number.
 */
using System;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Drawings;
using Rhino.Geometry;
using STUDIO.GH.Components;

namespace RenraNex.GH.Drawing.Legacy
{
    /// <summary>
    /// Legacy component that builds a table drawing from CSV data.
    /// </summary>
    public class CreateTable_Component : STUDIOLicensedComponent
    {
        public CreateTable_Component() : base(
            name: "Create Table",
            nickname: "Table",
            description: "Create a bakeable table",
            category: "RenraNex",
            subcategory: "07_Drawing")
        {
        }

        /// <summary>
        /// Obscure exposure keeps this legacy component out of the regular toolbar panels while it
        /// stays usable in existing definitions.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new CSV_Param(), "CSV", "C", "CSV", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "Plane to orient table", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddNumberParameter("Scale", "S", "Scale Drawing", GH_ParamAccess.item, 1.0);
            // The 0.03 default here must match the padding local in SolveInstance.
            pManager.AddNumberParameter("Padding", "P", "Padding", GH_ParamAccess.item, 0.03);
            pManager.AddBooleanParameter("Standardize Columns", "SC", "Standardize column widths", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Standardize Rows", "SR", "Standardize row heights", GH_ParamAccess.item, true);

            // Input 0, the CSV, stays required; inputs 1 to 5 fall back to their registered
            // defaults when left unconnected.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexDrawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Get Inputs
            GH_CSV csv_GH = new GH_CSV();
            // These locals start at the same values as the registered defaults, so a failed read
            // below still leaves the default in place.
            var drawingPlane = Plane.WorldXY;
            double scale = 1;
            double padding = 0.03;
            bool standardizeColumns = true;
            bool standardizeRows = true;

            // Without CSV data nothing is output.
            if (!DA.GetData(0, ref csv_GH)) return;
            // The results of these reads are ignored: a failed read simply keeps the local's
            // initial value, and only a missing CSV stops the solve.
            DA.GetData(1, ref drawingPlane);
            DA.GetData(2, ref scale);
            DA.GetData(3, ref padding);
            DA.GetData(4, ref standardizeColumns);
            DA.GetData(5, ref standardizeRows);

            // Compute Drawing
            var csv = csv_GH.Value;
            // Layout settings must be set before Generate, since the table is built from them
            // then.
            var table = new Table(csv.Header, csv.Rows, csv.Name);
            table.DrawingPlane = drawingPlane;
            table.Scale = scale;
            table.Padding = padding;
            table.StandardizeColumns = standardizeColumns;
            table.StandardizeRows = standardizeRows;
            // Generate builds the table from the header, the rows and the layout values assigned
            // just above.
            table.Generate();

            // Set Outputs
            DA.SetData(0, new Drawing_GH(table));
        }

        protected override System.Drawing.Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions find this component by this Guid, so changing it would leave existing
        /// files unable to locate it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("CBE0B56F-D9FE-47B1-997A-525583EF3E85");
    }
}
