/*
 * Grasshopper component that turns a key and a value into an AddAttribute change for a RenraNex
 * object. It overrides RegisterChangeInputParams to add two text inputs and GetChange to build the
 * change from them.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.Commands;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using RenraNex.Projects;
using RenraNex.Projects.Changes;
using STUDIO.Core.DataStructures.Attributes;
using System;
using System.Drawing;

namespace RenraNexGH.RenraNexObjects.Changes
{
    public class AddAttribute_Component : RenraNexObjectChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        public override Guid ComponentGuid => new Guid("EDC6BBA3-C8AA-490B-8839-83FD46883D6F");

        public AddAttribute_Component() : base("Add Attribute", "AddAttr", "Add an attribute to a RenraNex object", "RenraNex", "00_Params")
        {
        }

        /// <summary>
        /// GetChange reads these inputs at InOffset and InOffset + 1, so their order here must
        /// match.
        /// </summary>
        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Attribute Key", "K", "Key for the attribute", GH_ParamAccess.item);
            pManager.AddTextParameter("Attribute Value", "V", "Value for the attribute", GH_ParamAccess.item);
        }

        protected override IChange<IRenraNexObject> GetChange(IGH_DataAccess DA)
        {
            string key = string.Empty;
            string val = string.Empty;

            // Both values are required. If either one is missing, the method returns null instead
            // of a change.
            if (!DA.GetData(InOffset, ref key)) { return null; }
            if (!DA.GetData(InOffset + 1, ref val)) { return null; }

            return new AddAttribute(key, val);
        }
    }
}
