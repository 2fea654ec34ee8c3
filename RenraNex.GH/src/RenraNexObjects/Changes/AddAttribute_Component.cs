/*
 * Grasshopper component that turns a key text and a value text into an AddAttribute change for a
 * RenraNex object, which the RenraNexObjectChangeComponent base gets from GetChange. Both inputs
 * are registered without Optional.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using RenraNex.Projects;
using RenraNex.Projects.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;
using System;
using System.Drawing;

namespace RenraNex.GH.RenraNexObjects.Changes
{
    /// <summary>
    /// Builds a change that adds a key/value attribute to a RenraNex object.
    /// </summary>
    public class AddAttribute_Component : RenraNexObjectChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        public override Guid ComponentGuid => new Guid("ee050e9a-67ca-4475-a883-d1b5647c66cf");

        public AddAttribute_Component()
          : base("Add Attribute", "AddAttr", "Add an attribute to a RenraNex object", "RenraNex", "00_Params")
        { }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            // These names must match the lookups in GetChange.
            registry.AddText("Key", "K", "Key for the attribute");
            registry.AddText("Value", "V", "Value for the attribute");
        }

        protected override IChange<IRenraNexObject> GetChange(ParamAccess context)
        {
            // Both inputs are read before HasErrors is checked, so a problem with either one is
            // recorded before the check.
            var key = context.Text("Key").Get(false);
            var value = context.Text("Value").Get(false);

            // Returning null gives the base no change instead of an AddAttribute built from an
            // input that failed.
            if (context.HasErrors) { return null; }

            return new AddAttribute(key, value);
        }
    }
}
