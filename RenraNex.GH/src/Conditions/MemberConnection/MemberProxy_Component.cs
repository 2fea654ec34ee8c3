/*
 * Adapts a member condition into a member-connection condition by wrapping it in MemberProxy.
 * SolveInstance reads a GH_Condition<Member> from input 0 and passes its Value to MemberProxy. It
 * then outputs the proxy as an untyped GH_Condition.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Params;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using STUDIO.GH.Components;

namespace RenraNex.GH.Conditions.MemberConnection
{
    public class MemberProxy_Component : STUDIOLicensedComponent
    {

        public MemberProxy_Component()
          : base("(Member-Connection) Member Proxy", "MemProx", "Condition that uses a member as a proxy",
                "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Condition<Member> memberCond = new GH_Condition<Member>();
            // A missing member condition ends the solve before the proxy is built, which leaves
            // the output empty.
            if (!DA.GetData(0, ref memberCond)) return;

            MemberProxy cond = new MemberProxy(memberCond.Value);

            DA.SetData(0, new GH_Condition(cond));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
       
        /// <summary>
        /// This GUID differs from that of the member-operation MemberProxy_Component, which shares
        /// this class name in another namespace. Grasshopper tells component types apart by this
        /// value, so it must stay fixed for saved definitions to load.
        /// </summary>
        public override Guid ComponentGuid => new Guid("8A88DFC9-EA5C-4E9B-85AF-B9B35D43CA2B");
    }
}
