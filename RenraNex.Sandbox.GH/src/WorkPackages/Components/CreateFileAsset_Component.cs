/*
 * Grasshopper component that reads a file from disk into a FileAsset with the given name and
 * outputs it as a RenraNex object; the name later becomes the exported file name.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Sandbox.GH.WorkPackages.Model.Assets;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Resources;
using System.Drawing;
using System;

namespace RenraNex.Sandbox.GH.WorkPackages.Components
{
    public class CreateFileAsset_Component : STUDIOLicensedComponent
    {
        public CreateFileAsset_Component() : base("Create File Asset", "FileA", "Create a file asset for a work package", "RenraNex.Sandbox", "Work")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of work package", GH_ParamAccess.item);
            pManager.AddTextParameter("File Path", "P", "Path to the file to attach", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "Work Asset", "W", "Created work asset", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = string.Empty;
            string path = string.Empty;

            // Both the name and the path are required; if either is missing the component returns
            // with no output.
            if (!DA.GetData(0, ref name))
            {
                return;
            }

            if(!DA.GetData(1, ref path))
            {
                return;
            }

            // The file's bytes are read here, at solve time, so later edits to the file are not
            // seen until the component solves again; a missing or unreadable path throws from
            // File.ReadAllBytes.
            FileAsset asset = new FileAsset(name, path);

            DA.SetData(0, new GH_RenraNexObject(asset));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("21bc94a2-9b9d-4dd0-bb62-ea19d9b37772");
    }
}
