/*
 * Grasshopper component that builds a SetProperties change holding a name and a colour for a
 * RenraNex object. Both inputs are optional and removable, and each property is filled through
 * OrNull or OrNullable.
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
    /// Builds a change that sets the name and colour of a RenraNex object.
    /// </summary>
    public class SetObjectProperties_Component : RenraNexObjectChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        public override Guid ComponentGuid => new Guid("59a38802-e900-4c1d-b7d0-023bd7f69d00");

        public SetObjectProperties_Component()
          : base("Set Properties", "SetProps", "Set properties of a RenraNex object", "RenraNex", "00_Params")
        { }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            // "Name" and "Color" must match the lookups in GetChange, or the values would never be
            // found.
            registry.AddText("Name", "N", "Name for the object").Optional().Removable();
            registry.AddColour("Color", "C", "Display color for the object").Optional().Removable();
        }

        protected override IChange<IRenraNexObject> GetChange(ParamAccess context)
        {
            // There is no HasErrors check here, unlike AddAttribute_Component, so a SetProperties
            // object is returned even when neither input is connected.
            return new SetProperties()
            {
                Name = context.Text("Name").OrNull(),
                Color = context.Colour("Color").OrNullable()
            };
        }
    }
}
