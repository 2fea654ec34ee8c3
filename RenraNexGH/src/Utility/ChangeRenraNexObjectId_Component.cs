/*
 * Grasshopper component that copies a RenraNex object wrapper and gives the copy a new random ID.
 * The ID comes from Guid.NewGuid on every solve, so each recompute outputs a different ID even for
 * the same input.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using System;
using System.Drawing;

namespace RenraNexGH.Utility
{
    public class ChangeRenraNexObjectId_Component : STUDIOLicensedComponent
    {
        public ChangeRenraNexObjectId_Component() : base("Change RenraNex Object ID", "ID", "Copy a RenraNex Object but change its ID", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "RenraNex Object", "O", "RenraNex Object", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "RenraNex Object", "O", "RenraNex Object", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RenraNexObject gH_RenraNexObject = new GH_RenraNexObject();
            // Nothing is output when the input is missing or cannot be converted.
            if (!DA.GetData(0, ref gH_RenraNexObject))
            {
                return;
            }

            // The ID is set on the wrapper returned by Duplicate, not on the incoming wrapper.
            GH_RenraNexObject newObject = (GH_RenraNexObject)gH_RenraNexObject.Duplicate();
            newObject.Value.Id = Guid.NewGuid();
            DA.SetData(0, newObject);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// ComponentGuid identifies the component in saved Grasshopper files, so it has to stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("F1CFE5B9-6C3C-43FF-81F2-B444DD361BDA");
    }
}
