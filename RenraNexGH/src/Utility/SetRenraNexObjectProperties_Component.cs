/*
 * Grasshopper component that copies a RenraNex object and overrides its name, color and ID with
 * whichever inputs carry a non-default value. Name, Color and ID are optional. Each starts at a
 * sentinel (empty string, Color.Empty, Guid.Empty) and is applied only when the value read differs
 * from it. The edits go onto the wrapper returned by Duplicate.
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
    public class SetRenraNexObjectProperties_Component : STUDIOLicensedComponent
    {
        public SetRenraNexObjectProperties_Component() : base("Set RenraNex Object Properties", "SetSFProp", "Sets the Name, ID, and Color of a RenraNex Object", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "RenraNex Object", "O", "RenraNex Object", GH_ParamAccess.item);
            // Name defaults to an empty string, which SolveInstance treats as no new name. As a
            // result, a name cannot be cleared through this input.
            pManager.AddTextParameter("Name", "N", "Name of the object", GH_ParamAccess.item, string.Empty);
            pManager[1].Optional = true;
            pManager.AddColourParameter("Color", "C", "Display color for object", GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddParameter(new Guid_Param(), "ID", "ID", "ID of the object", GH_ParamAccess.item);
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "RenraNex Object", "O", "RenraNex Object", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RenraNexObject gH_RenraNexObject = new GH_RenraNexObject();
            string Name = string.Empty;
            Color color = Color.Empty;
            Guid ID = Guid.Empty;

            if (!DA.GetData(0, ref gH_RenraNexObject))
            {
                return;
            }

            _ = DA.GetData(1, ref Name);
            // Resetting to Color.Empty on a failed read makes an unconnected color input count as
            // no change.
            if (!DA.GetData(2, ref color))
            {
                color = Color.Empty;
            }
            _ = DA.GetData(3, ref ID);

            GH_RenraNexObject newObj = (GH_RenraNexObject)gH_RenraNexObject.Duplicate();
            // For example, Name "Hall" with no color and no ID gives a copy with only Name
            // changed, while Color and Id keep the source values.
            if (Name != string.Empty)
            {
                newObj.Value.Name = Name;
            }

            if (!color.Equals(Color.Empty))
            {
                newObj.Value.Color = color;
            }

            // A Guid.Empty ID input leaves the existing ID in place.
            if (ID != Guid.Empty)
            {
                newObj.Value.Id = ID;
            }

            DA.SetData(0, newObj);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("85186cfa-8b6a-40cc-8520-a0574e9adb3f");
    }
}
