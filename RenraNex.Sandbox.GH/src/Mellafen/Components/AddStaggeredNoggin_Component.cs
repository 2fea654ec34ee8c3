/*
 * Grasshopper component that turns lines, optional opening curves, an offset, a minimum bay width,
 * a member type and an optional member condition into an AddStaggeredNoggin structure change. Each
 * input line is paired with the full set of openings to form one StaggeredNogginSetup. The setups
 * are passed to the change along with the remaining settings.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Extensions;
using System;
using System.Drawing;
using Rhino.Geometry;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Components.Extensions;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.GH.Params;
using System.Collections.Generic;
using RenraNex.Sandbox.GH.Mellafen.Functions;
using System.Linq;
using STUDIO.Core.Conditions;
using RenraNex.Sandbox.GH.Mellafen.Model;

namespace RenraNex.Sandbox.GH.Mellafen.Components
{
    public class AddStaggeredNoggin_Component :StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.primary;
        public override Guid ComponentGuid => new Guid("04E182F7-9CA9-44FA-B8DB-C6C7CCC2A14B");
        public AddStaggeredNoggin_Component() : base("Add Staggered Noggin", "Noggin", "Add staggered noggin", "RenraNex.Sandbox", "Mellafen")
        {
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            registry.AddLine("Lines", "L", "Lines to add noggin at").AsList();
            registry.AddCurve("Openings", "O", "Openings").Optional().AsList();
            registry.AddNumber("Offset", "O", "Offset").WithDefault(0);
            registry.AddNumber("Min Bay Width", "W", "Minimum bay width").WithDefault(0);
            registry.AddMemberType("Member Type", "MT", "Member type to use for noggin");
            registry.AddCondition<Member>("Member Condition", "C", "Determines which members to consider as bay ends").Optional();
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            List<Line> lines = access.LineList("Lines").Get();
            // An unconnected Openings input yields an empty list, so a setup is still created for
            // every line, just with no openings.
            List<Curve> openings = access.CurveList("Openings").OrEmpty();
            double offset = access.Number("Offset").Or(0);
            double minBayWidth = access.Number("Min Bay Width").Or(0);
            IMemberType memberType = access.MemberType("Member Type").Get();
            // OrTrue means that, without a condition, every member is considered as a possible bay
            // end.
            ICondition<Member> memberCondition = access.Condition<Member>("Member Condition").OrTrue();
            // Select is deferred: CreateFromOpenings runs only when AddStaggeredNoggin enumerates
            // the sequence, and runs again on every enumeration against the same lines and
            // openings lists.
            var nogginSetups = lines.Select(l => StaggeredNogginSetup.CreateFromOpenings(l, openings));
            return new AddStaggeredNoggin(offset, minBayWidth, memberType, memberCondition, nogginSetups);
        }
    }
}
