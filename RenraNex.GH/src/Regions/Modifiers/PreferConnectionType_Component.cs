/*
 * Builds a preferred-connection-type modifier for region members from a required connection type
 * and an optional member-connection condition. SolveInstance reads both inputs, uses a
 * TrueCondition when no condition arrives, and wraps the resulting PreferConnectionType in a
 * GH_RegionMemberModifier for the single output.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex;
using RenraNex.Regions.Modifiers;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Params;
using RenraNex.Conditions.MemberConnection;
using STUDIO.Core.Conditions.Primitives;

namespace RenraNex.GH.Regions.Modifiers
{
    /// <summary>
    /// Produces a modifier that sets a preferred connection type, optionally limited to member
    /// pairs matching a condition.
    /// </summary>
    public class PreferConnectionType_Component : STUDIOLicensedComponent
    {
        public PreferConnectionType_Component() : base("[MOD] Prefer Connection Type", "PrefCT", "Sets the preferred connection type of the members connections", "RenraNex", "04_Regions") { }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Preferred connection type", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Member-Connection Condition", "C", "Member-Connection Condition", GH_ParamAccess.item);

            // Only the condition is optional, so an unconnected connection type stops
            // SolveInstance before any output is set.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_ConnectionType pref = new GH_ConnectionType();
            // Pre-creating the wrapper means cond is never null when its Value is read below, even
            // if input 1 is unconnected and GetData leaves it as created.
            GH_Condition<MemberConnectionPair> cond = new GH_Condition<MemberConnectionPair>();

            // The connection type is required; without it no modifier is emitted.
            if (!DA.GetData(0, ref pref)) return;
            // The return value is ignored because a missing condition is covered by the fallback
            // below.
            DA.GetData(1, ref cond);

            // With no condition connected the preference applies to every member pair.
            var condition = cond.Value ?? new TrueCondition<MemberConnectionPair>();

            PreferConnectionType modifier = new PreferConnectionType(pref.Value, condition);

            // The output can feed the Modifiers list of a member setup, where it is appended to
            // the template's own modifiers.
            DA.SetData(0, new GH_RegionMemberModifier(modifier));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this fixed GUID, so
        /// changing it stops existing files from finding it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("0655346E-7D5B-4DC4-864B-7E652F6BD36F");
    }
}
