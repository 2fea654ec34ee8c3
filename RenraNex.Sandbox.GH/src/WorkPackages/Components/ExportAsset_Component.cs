/*
 * Grasshopper component that writes one work asset into a folder when its boolean input is true
 * and reports whether it did. All three inputs must be present before anything happens.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Sandbox.GH.WorkPackages.Model;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.Sandbox.GH.WorkPackages.Components
{
    public class ExportAsset_Component : STUDIOLicensedComponent
    {
        public ExportAsset_Component() : base("Export Work Asset", "ExAsset", "Export Work Asset", "RenraNex.Sandbox", "Work")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "Work Asset", "A", "Work Asset", GH_ParamAccess.item);
            pManager.AddTextParameter("Folder", "F", "Location to export to", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Export", "E", "Export", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBooleanParameter("Exported", "E", "Exported", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RenraNexObject ghAsset = new GH_RenraNexObject();
            string folder = string.Empty;
            bool export = false;

            if(!DA.GetData(0, ref ghAsset))
            {
                return;
            }

            if(!DA.GetData(1, ref folder))
            {
                return;
            }

            if(!DA.GetData(2, ref export))
            {
                return;
            }

            // Only IWorkAsset values can be exported; anything else fails the cast and raises an
            // ArgumentException.
            IWorkAsset asset = ghAsset.Value as IWorkAsset;
            
            if(asset == null)
            {
                throw new ArgumentException("Invalid work asset");
            }

            // With the toggle false the asset is not exported and the output reports false. Each
            // solve with the toggle true writes again, so a toggle left on exports on every
            // recompute.
            if(export)
            {
                asset.Export(folder);
            }

            // True here means Export returned, because an exception from Export stops the solve
            // before this line.
            DA.SetData(0, export);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("1d67d994-94d0-4b84-a864-07b99c304877");
    }
}
