/*
 * Grasshopper component that takes a single work package, runs DBCExport.Execute on it with a
 * maximum length of 10000 and outputs the resulting work package. It produces nothing until a
 * value arrives and rejects anything that is not an IWork.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Sandbox.GH.WorkPackages.Model;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;
using RenraNex.Sandbox.GH.WorkPackages.Model.Functions;

namespace RenraNex.Sandbox.GH.WorkPackages.Components
{
    public class DBCExport_Component : STUDIOLicensedComponent
    {
        public DBCExport_Component() : base("DBC Export", "DBC", "Prepare work package for DBC export", "RenraNex.Sandbox", "Work")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "Building Work Package", "W", "Complete building work package", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "Bucketed Work Package", "W", "Work package bucketed by membertype and by day", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //INPUT
            GH_RenraNexObject ghWorkPack = new GH_RenraNexObject();

            // No input means no output for this solve.
            if (!DA.GetData(0, ref ghWorkPack))
            {
                return;
            }

            // The as cast yields null for any wrapped value that is not an IWork, which the check
            // below turns into an ArgumentException instead of passing null to the export.
            IWork pack = ghWorkPack.Value as IWork;

            if(pack == null)
            {
                throw new ArgumentException("Invalid work package");
            }

            //ACTION
            IWork output = DBCExport.Execute(pack, 10000); //Max DBC length 10000 by default

            //OUTPUT
            DA.SetData(0, new GH_RenraNexObject(output));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("cf0d0769-67cf-4e27-88da-c0ebce3ae1eb");
    }
}
