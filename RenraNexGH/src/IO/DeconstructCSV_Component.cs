/*
 * Splits a CSV object back into its name, its header row and its data rows, reversing Create CSV.
 * The name is always written once a CSV is present. The header is output only when one exists, and
 * each data row is rewrapped so it can feed Deconstruct CSV Row. A missing input, a null wrapper
 * or a null CSV stops the component with no outputs.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Export;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.IO
{
    public class DeconstructCSV_Component : STUDIOLicensedComponent
    {
        public DeconstructCSV_Component() : base("Deconstruct CSV", "DeCSV", "Deconstruct a CSV", "RenraNex", "06_IO") { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new CSV_Param(), "CSV", "C", "CSV", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "CSV Name", GH_ParamAccess.item);
            pManager.AddParameter(new CSVRow_Param(), "Header", "H", "CSV Header", GH_ParamAccess.item);
            pManager.AddParameter(new CSVRow_Param(), "Rows", "R", "CSV Rows", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_CSV csvGoo = null;
            if ( !DA.GetData(0, ref csvGoo) ) { return; }
            // This guards against a wrapper that GetData returned successfully but that is itself
            // null.
            if ( csvGoo == null )             { return; }

            CSV csv = csvGoo.Value;
            if ( csv == null ) { return; }


            // The Name is passed through as is, so a CSV without a name gives an empty or null
            // Name output rather than an error.
            DA.SetData(0, csv.Name);
            // Wrapping a null header would output an empty row item. Skipping it leaves the Header
            // output empty instead.
            if ( csv.Header is not null ) 
            {
                DA.SetData(1, new GH_CSVRow( csv.Header ));
            }
            // Each row is wrapped separately so the Rows output holds one item per row, in the
            // CSV's row order.
            DA.SetDataList(2, csv.Rows.Select(r => new GH_CSVRow(r)));
        }


        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("0266B009-0E93-4952-852D-C4DE251C9B36");
    }
}
