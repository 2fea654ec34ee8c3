/*
 * Grasshopper component that splits a work package back into its child packages and its assets.
 * Each is wrapped again as a RenraNex object so it can feed the other work components.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Sandbox.GH.WorkPackages.Model;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNex.Sandbox.GH.WorkPackages.Components
{
    public class DeconstructWorkPackage_Component : STUDIOLicensedComponent
    {
        public DeconstructWorkPackage_Component() : base("Deconstruct Work Package", "DeWork", "Deconstruct work package", "RenraNex.Sandbox", "Work")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "Work Package", "W", "Work package", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "Children", "C", "Children", GH_ParamAccess.list);
            pManager.AddParameter(new RenraNexObject_Param(), "Assets", "A", "Assets", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RenraNexObject ghWorkPack = new GH_RenraNexObject();

            if(!DA.GetData(0, ref ghWorkPack))
            {
                return;
            }

            // A non-IWork value fails the as cast and is rejected by the check below instead of
            // causing a null reference when the lists are read.
            IWork pack = ghWorkPack.Value as IWork;

            if(pack == null)
            {
                throw new ArgumentException("Invalid work package");
            }

            // Each entry is wrapped in a new GH_RenraNexObject and output in the collection's
            // order; an empty collection gives an empty list on that output.
            DA.SetDataList(0, pack.Children.Select(c => new GH_RenraNexObject(c)));
            DA.SetDataList(1, pack.Assets.Select(a => new GH_RenraNexObject(a)));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("65e4e076-f29f-425a-8df2-960338db3bd1");
    }
}
