/*
 * Grasshopper component that builds one Work from a required name plus optional lists of child
 * work packages and assets. It checks that every wrapped value has the expected type before
 * attaching it.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Sandbox.GH.WorkPackages.Model;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.Sandbox.GH.WorkPackages.Components
{
    public class CreateWorkPackage_Component : STUDIOLicensedComponent
    {
        public CreateWorkPackage_Component() : base("Create Work Package", "Work", "Create a work package", "RenraNex.Sandbox", "Work")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of work package", GH_ParamAccess.item);
            pManager.AddParameter(new RenraNexObject_Param(), "Children", "C", "Optional children work packages", GH_ParamAccess.list);
            pManager.AddParameter(new RenraNexObject_Param(), "Assets", "A", "Assets to attach to this work package", GH_ParamAccess.list);

            // Inputs 1 and 2 are optional, so an unconnected list does not block the solve.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "Work Package", "W", "Created work package", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //INPUT
            string name = string.Empty;
            List<GH_RenraNexObject> children = new List<GH_RenraNexObject>();
            List<GH_RenraNexObject> assets = new List<GH_RenraNexObject>();

            if(!DA.GetData<string>(0, ref name))
            {
                return;
            }

            // The return values are ignored: a missing optional list just stays empty, giving a
            // package with no children or assets.
            DA.GetDataList(1, children);

            DA.GetDataList(2, assets);

            //ACTION
            List<IWorkAsset> workAssets = assets.Select(a => a.Value).OfType<IWorkAsset>().ToList();

            // OfType drops any value that is not an IWorkAsset, including nulls, so a shorter list
            // means at least one input was of the wrong kind; e.g. three inputs with one non-asset
            // give 2 < 3 and the whole solve is aborted.
            if(workAssets.Count < assets.Count)
            {
                throw new ArgumentException("Attempted to include object that was not a work asset");
            }

            // Assets are checked first, so when both lists hold wrong values only the asset error
            // is raised.
            List<IWork> workChildren = children.Select(a => a.Value).OfType<IWork>().ToList();

            if(workChildren.Count < children.Count)
            {
                throw new ArgumentException("Attempted to include object that was not a work package");
            }

            Work pack = new Work(name);
            pack.Assets.AddRange(workAssets);
            pack.Children.AddRange(workChildren);

            //OUTPUT
            DA.SetData(0, new GH_RenraNexObject(pack));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("8055cb59-5b89-48ab-970c-9adc5840af09");
    }
}
