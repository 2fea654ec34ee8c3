/*
 * Builds a table drawing from an optional header row and a required list of CSV rows. The table is
 * oriented on a plane and has scale, padding and column and row standardization settings. The
 * Table is configured property by property, Generate is then called, and the table is wrapped as
 * the Drawing_GH type that the bake component's drawing parameter also carries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;

using Rhino.Geometry;

using RenraNex.Drawings;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;

using STUDIO.Core.Export;
using STUDIO.GH.Components;
using STUDIO.GH.Drawing;
using STUDIO.RhinoCommon.Drawings;

namespace RenraNexGH.Drawing
{
    public class CreateTable_Component : STUDIOLicensedComponent
    {
        public CreateTable_Component() : base("Create Table", "Table", "Create a bakeable table", "RenraNex", "07_Drawing")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new CSVRow_Param(), "Header", "H", "Header Row", GH_ParamAccess.item);
            pManager.AddParameter(new CSVRow_Param(), "Rows", "R", "DSV Rows", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Plane", "P", "Plane to orient table", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddNumberParameter("Scale", "S", "Scale Drawing", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Padding", "P", "Padding", GH_ParamAccess.item, 0.03);
            pManager.AddBooleanParameter("Standardize Columns", "SC", "Standardize column widths", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Standardize Rows", "SR", "Standardize row heights", GH_ParamAccess.item, true);
            // Every input except the rows list is optional. The plane, scale, padding and
            // standardization inputs fall back to their registered defaults.
            pManager[0].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexDrawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_CSVRow header = null;
            var rows = new List<GH_CSVRow>();
            // These initial values repeat the registered defaults, so an input that yields no data
            // leaves the same setting in place.
            var plane = Plane.WorldXY;
            var scale = 1.0;
            var padding = 0.03;
            var standardizeColumns = true;
            var standardizeRows = true;

            DA.GetData(0, ref header);
            if (!DA.GetDataList(1, rows)) return;
            DA.GetData(2, ref plane);
            DA.GetData(3, ref scale);
            DA.GetData(4, ref padding);
            DA.GetData(5, ref standardizeColumns);
            DA.GetData(6, ref standardizeRows);

            CSVRow head = null;
            // When no header is connected the wrapper stays null, and null is passed to Table as
            // the header.
            if (header != null) head = header.Value;

            // Select unwraps the rows from their Grasshopper wrappers, and they are passed to
            // Table along with the name "Table".
            var t = new Table(head, rows.Select(r => r.Value), "Table");
            t.DrawingPlane = plane;
            t.Scale = scale;
            t.Padding = padding;
            t.StandardizeColumns = standardizeColumns;
            t.StandardizeRows = standardizeRows;
            // Generate is called last, after every setting above has been assigned to the table.
            t.Generate();

            DA.SetData(0, new Drawing_GH(t));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("CBE0B56F-D9FE-47B1-997A-525583EF3E85");
    }
}
