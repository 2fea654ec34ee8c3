/*
 * Turns CSV data into a table drawing and outputs it wrapped as a drawing for other components,
 * such as the bake component, to use. The CSV's header, rows and name construct a Table. The
 * plane, scale, padding and two standardize flags are then set on it, and Generate builds it
 * before it is wrapped and sent out. Nothing is output when no CSV arrives.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using STUDIO.Core.Export;
using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using STUDIO.RhinoCommon.Drawings;

using RenraNex.GH.Base.Attributes;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Drawing.Legacy
{
    /// <summary>
    /// Create a bakeable table from CSV data.
    /// </summary>
    public class CreateTable_Component : STUDIOLicensedComponent
    {
        public CreateTable_Component() : base("Create Table", "Table", "Create a bakeable table", "RenraNex", "07_Drawing") { }
        public override GH_Exposure Exposure => GH_Exposure.octonary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new CSV_Param(), "CSV", "C", "CSV", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "Plane to orient table", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddNumberParameter("Scale", "S", "Scale Drawing", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Padding", "P", "Padding", GH_ParamAccess.item, 0.03);
            pManager.AddBooleanParameter("Standardize Columns", "SC", "Standardize column widths", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Standardize Rows", "SR", "Standardize row heights", GH_ParamAccess.item, true);

            // Only the CSV is required. The other five inputs have registered defaults (WorldXY,
            // scale 1, padding 0.03, both flags true), and the local variables below repeat those
            // values.
            for (int i = 1; i <= 5; i++)
            {
                pManager[i].Optional = true;
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexDrawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_CSV csv = new GH_CSV();
            Plane plane = Plane.WorldXY;
            double scale = 1.0;
            double padding = 0.03;
            bool standardizeColumns = true;
            bool standardizeRows = true;

            // A missing CSV ends the solve with no output instead of building an empty table.
            if (!DA.GetData(0, ref csv)) { return; }
            DA.GetData(1, ref plane);
            DA.GetData(2, ref scale);
            DA.GetData(3, ref padding);
            DA.GetData(4, ref standardizeColumns);
            DA.GetData(5, ref standardizeRows);

            CSV sourceCSV = csv.Value;

            Table table = new Table(sourceCSV.Header, sourceCSV.Rows, sourceCSV.Name)
            {
                DrawingPlane = plane,
                Scale = scale,
                Padding = padding,
                StandardizeColumns = standardizeColumns,
                StandardizeRows = standardizeRows
            };

            // Generate runs only after every property has been assigned in the initializer, so the
            // table is built with the chosen plane, scale, padding and flags before it is wrapped.
            table.Generate();

            DA.SetData(0, new Drawing_GH(table));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("CBE0B56F-D9FE-47B1-997A-525583EF3E85");
    }
}
