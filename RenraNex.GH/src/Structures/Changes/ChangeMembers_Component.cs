/*
 * Adapts a single member change from the input into a structure change by wrapping it in
 * MembersProxy. This is the same proxy the punch and chunking components use for their
 * member-level changes. The input is required; when reading it leaves errors on the access, null
 * is returned instead of a proxy.
 */
using System;
using System.Drawing;

using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed.Extensions;
using STUDIO.GH.Components.Keyed;

using RenraNex.Changes.Structures.Proxies;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using RenraNex.Members;

using Grasshopper.Kernel;
using STUDIO.GH.Core.Converters;
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Structures.Changes
{
    public class ChangeMembers_Component : StructureChangeComponent
    {
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new Guid("10c984a4-3abf-4fd2-bfaa-861dfccb8f50");

        public ChangeMembers_Component() : base("Change Members", "MChange", "Apply a change to a structure's members", "RenraNex", "05_Structures")
        {
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            registry.AddChange<Member>("Change", "C", "Member Change");
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            var memberChange = access.Change<Member>("Change").Get();

            if (access.HasErrors)
                return null;

            // Any condition or filtering must already be part of the incoming member change,
            // because none is added here.
            return new MembersProxy(memberChange);
        }
    }
}
