/*
 * Exposes a member change that assigns a member to an assembly given by Guid. The base class
 * registers and applies the change; this class supplies the assembly input and builds the
 * SetAssembly change from it.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using System;
using System.Drawing;
using RenraNex.Changes.Members;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Accessors;

namespace RenraNex.GH.Members.Changes
{
    public class SetAssembly_Component : MemberChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        public override Guid ComponentGuid => new Guid("D9E0E236-60EE-430E-A051-09E912322AAA");

        public SetAssembly_Component() : base("Set Assembly", "MemA", "Set a member's assembly", "RenraNex", "01_Members")
        {
        }
        /// <summary>
        /// Adds the single Assembly ID input the change needs, alongside those the base class
        /// registers.
        /// </summary>
        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            registry.Add<Guid_Param>("Assembly ID", "A", "ID of assembly to set for this member.");
        }

        protected override IChange<Member> GetChange(ParamAccess access)
        {
            // A missing Assembly ID falls back to Guid.Empty, so a SetAssembly change is built
            // even when the input is unset.
            return new SetAssembly(access.Guid("Assembly ID").Or(Guid.Empty));
        }
    }
}
