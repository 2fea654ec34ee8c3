/*
 * Builds a region member modifier that decides which connections a member may form. Four optional
 * inputs each carry a condition on MemberConnectionPair: same face, same-face edges, other edges
 * and other faces. They are packed into a ConnectionSetup and wrapped in the
 * RenraNex.Regions.Modifiers.ApplyConnectionSetup modifier. Any input that yields no condition is
 * filled with a TrueCondition, so the setup never holds a null slot.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.Conditions.MemberConnection;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Modifiers;
using RenraNex.Regions.Utility;
using System;

namespace RenraNex.GH.Regions.Modifiers
{
    public class ApplyConnectionSetup : STUDIOLicensedComponent
    {
        public ApplyConnectionSetup() : base("[MOD] Connection Setup", "ConSetup", "Controls which connections get created for a region member", "RenraNex", "04_Regions") { }
        /// <summary>
        /// The hidden exposure keeps the component off the Grasshopper ribbon, but it can still be
        /// placed by other means and still solves.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The order of these four inputs fixes the indices 0 to 3 that SolveInstance reads, so
            // reordering them here without changing the GetData calls would swap the conditions.
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Same Face", "F", "Condition to determine whether to connect with members in the same face.", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Same Face Edges", "E", "Condition to determine whether to connect with members on edges in the same face.", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Other Edges", "OE", "Condition to determine whether to connect with members on edges in other faces.", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Other Faces", "OF", "Condition to determine whether to connect with members in other faces.", GH_ParamAccess.item);

            // All four are optional, so the component still solves with nothing connected and
            // relies on the TrueCondition fallbacks below.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The wrappers are created up front because a failed GetData leaves the ref variable
            // as it was. Each slot is then either this empty wrapper or the fetched one.
            GH_Condition<MemberConnectionPair> sameFace = new GH_Condition<MemberConnectionPair>();
            GH_Condition<MemberConnectionPair> sameFaceEdges = new GH_Condition<MemberConnectionPair>();
            GH_Condition<MemberConnectionPair> otherEdges = new GH_Condition<MemberConnectionPair>();
            GH_Condition<MemberConnectionPair> otherFaces = new GH_Condition<MemberConnectionPair>();

            // The results of GetData are ignored here. A missing input is handled by the
            // null-conditional fallbacks rather than by returning early.
            DA.GetData(0, ref sameFace);
            DA.GetData(1, ref sameFaceEdges);
            DA.GetData(2, ref otherEdges);
            DA.GetData(3, ref otherFaces);

            // The ?. and ?? chain covers both a null wrapper and a wrapper whose Value is null.
            // For example, with only "Other Faces" connected, the first three slots get a
            // TrueCondition and OtherFaces gets the supplied condition.
            ConnectionSetup setup = new ConnectionSetup()
            {
                SameFace = sameFace?.Value ?? new TrueCondition<MemberConnectionPair>(),
                SameFaceEdges = sameFaceEdges?.Value ?? new TrueCondition<MemberConnectionPair>(),
                OtherEdges = otherEdges?.Value ?? new TrueCondition<MemberConnectionPair>(),
                OtherFaces = otherFaces?.Value ?? new TrueCondition<MemberConnectionPair>()
            };

            // The full namespace is needed because this component class has the same name as the
            // modifier it wraps.
            DA.SetData(0, new GH_RegionMemberModifier(new RenraNex.Regions.Modifiers.ApplyConnectionSetup(setup)));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this Guid, so changing it
        /// would stop existing files from finding the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("E6D6D03E-658F-4CFE-8635-D061594F396B");
    }
}
