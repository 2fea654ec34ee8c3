/*
 * Adapts a comparer over IMemberType into a comparer over Member through MemberTypeProxy. A
 * comparer written for member types can then be used where a Member comparer is expected.
 */
using System;

using Grasshopper.Kernel;
using RenraNex.Comparers.Members;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using STUDIO.GH.Components;
namespace RenraNexGH.Comparers.Members
{
    public class MemberTypeProxy_Component : STUDIOLicensedComponent
    {
        public MemberTypeProxy_Component()
          : base("(Member) Member Type Proxy", "TypeProxy",
              "Compare members based on their member type",
              "RenraNex", "Comparers")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The param is untyped, but SolveInstance reads it as GH_Comparer<IMemberType>.
            pManager.AddParameter(new Comparer_Param(), "Comparer", "C", "Member Type Comparer", GH_ParamAccess.item);

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Comparer_Param(), "Comparer", "C", "Comparer", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Comparer<IMemberType> ghComparer = new GH_Comparer<IMemberType>();

            // No output is set when the input is missing or cannot be read as a member-type
            // comparer.
            if (!DA.GetData(0, ref ghComparer)) return;
            // Only the unwrapped comparer is passed to the proxy, not the goo.
            var comparer = new MemberTypeProxy(ghComparer.Value);
            DA.SetData(0, new GH_Comparer<Member>(comparer));
        }

        protected override System.Drawing.Bitmap Icon => global::RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("29D47B4E-3620-43FA-966D-01A4741D8431");
    }
}
