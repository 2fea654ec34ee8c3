/*
 * Grasshopper component that supplies an optional change for a RenraNex object to the
 * RenraNexObjectChangeComponent base through its two overrides. It registers one change input and
 * reads it back under the same name.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using RenraNex.Projects;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Extensions;
using System;
using System.Drawing;

namespace RenraNex.GH.RenraNexObjects
{
    /// <summary>
    /// Applies an optional change to a RenraNex object through the shared change-component base.
    /// </summary>
    public class ChangeRenraNexObject : RenraNexObjectChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID, so changing it
        /// stops existing files from finding it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("d721ea21-4937-4fbd-b27c-3dea29d0344e");

        public ChangeRenraNexObject()
          : base("Change RenraNex Object", "Change", "Apply a change to a RenraNex Object", "RenraNex", "00_Params")
        {
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            // The name "Change" must match the lookup in GetChange, and Optional lets the
            // component run with nothing connected.
            registry.AddChange<IRenraNexObject>("Change", "C", "Change to apply to the RenraNex object").Optional();
        }

        protected override IChange<IRenraNexObject> GetChange(ParamAccess access)
        {
            // OrNull is the form used with the optional inputs in this code.
            return access.Change<IRenraNexObject>("Change").OrNull();
        }
    }
}
