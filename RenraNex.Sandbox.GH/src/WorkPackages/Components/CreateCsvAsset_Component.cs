/*
 * Grasshopper component that wraps one incoming CSV in a CsvAsset and outputs it as a RenraNex
 * object, so it can be attached to a work package.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Sandbox.GH.WorkPackages.Model;
using RenraNex.Sandbox.GH.WorkPackages.Model.Assets;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using System.Drawing;
using System;

namespace RenraNex.Sandbox.GH.WorkPackages.Components
{
    public class CreateCsvAsset_Component : STUDIOLicensedComponent
    {
        public CreateCsvAsset_Component() : base("Create CSV Asset", "CsvA", "Create a CSV asset for a work package", "RenraNex.Sandbox", "Work")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new CSV_Param(), "CSV", "C", "CSV", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "Work Asset", "W", "Created work asset", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_CSV csv = new GH_CSV();

            // With no CSV on the input the component returns without setting any output.
            if (!DA.GetData(0, ref csv))
            {
                return;
            }

            // The asset takes its name from the CSV's name at this point.
            CsvAsset asset = new CsvAsset(csv.Value);

            DA.SetData(0, new GH_RenraNexObject(asset));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper identifies the component by this GUID in saved definitions, so it must stay
        /// unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("1f818799-cbfc-49be-a312-8fbfd698ed1e");
    }
}
