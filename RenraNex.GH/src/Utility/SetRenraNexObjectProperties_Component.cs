/*
 * Grasshopper component that duplicates a RenraNex object and overrides its name, colour and id
 * with whichever of those optional inputs has a value. Each field has its own unset marker: empty
 * text, Color.Empty and Guid.Empty mean the existing value is kept. Changes are made on the
 * wrapper returned by Duplicate, not on the input wrapper.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Projects;
using RenraNex.Projects.Changes;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Drawing;

namespace RenraNex.GH.Utility
{
    public class SetRenraNexObjectProperties_Component : STUDIOLicensedComponent
    {
        public SetRenraNexObjectProperties_Component()
          : base("Set RenraNex Object Properties", "SetSFProp", "Sets the Name, ID, and Color of a RenraNex Object", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "RenraNex Object", "O", "RenraNex Object", GH_ParamAccess.item);
            // The default empty string makes an unconnected Name read as string.Empty, which
            // SolveInstance treats as no change.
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
            GH_RenraNexObject goo = new GH_RenraNexObject();
            string name = string.Empty;
            Color color = Color.Empty;
            Guid id = Guid.Empty;

            if (!DA.GetData(0, ref goo)) { return; }
            DA.GetData(1, ref name);
            // The colour is set back to Color.Empty when no colour arrives, so the check below
            // skips it.
            if (!DA.GetData(2, ref color)) { color = Color.Empty; }
            DA.GetData(3, ref id);

            // The edits below go to output.Value, not to goo.
            GH_RenraNexObject output = (GH_RenraNexObject)goo.Duplicate();
            // Because empty text means "unchanged", a name can't be cleared through this input.
            if (name != string.Empty)
            {
                output.Value.Name = name;
            }
            // Only Color.Empty itself counts as unset. For example, Color.FromArgb(0, 0, 0, 0)
            // isn't equal to Color.Empty under Equals, so it is still assigned.
            if (!color.Equals(Color.Empty))
            {
                output.Value.Color = color;
            }
            // Guid.Empty means the existing id is kept.
            if (id != Guid.Empty)
            {
                output.Value.Id = id;
            }

            DA.SetData(0, output);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("85186cfa-8b6a-40cc-8520-a0574e9adb3f");
    }
}
