/*
 * Builds one CSV row from a list of text values and outputs it wrapped as a GH_CSVRow for other
 * CSV components to consume.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Export;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenraNex.GH.IO
{
    public class CreateCSVRow_Component : STUDIOLicensedComponent
    {
        public CreateCSVRow_Component()
          : base("Create CSV Row", "Row", "Create a CSV Row", "RenraNex", "06_IO")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Values", "V", "Row Values", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSVRow_Param(), "Row", "R", "CSV Row", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<string> values = new List<string>();
            // When the list read fails, the component returns without setting the Row output.
            if (!DA.GetDataList(0, values))
                return;
            // The cast picks the CSVRow constructor that takes an object sequence; each string
            // becomes one cell, kept in input order.
            CSVRow csvRow = new CSVRow((IEnumerable<object>)values);
            DA.SetData(0, new GH_CSVRow(csvRow));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("9F82DAAC-0FE8-4218-9EBD-56AD944D4354");
    }
}
