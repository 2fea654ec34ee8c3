/*
 * Produces comparers over members. Length builds a Length comparer from a numeric tolerance.
 * MemberTypeProxy wraps a member-type comparer in a MemberTypeProxy so that members are compared
 * by their member type. Both components hand their comparer out as GH_Comparer<Member>.
 */
using RenraNex.GH.Core.Params;
using STUDIO.GH.Types;
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.GH.Core.Components;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using STUDIO.Core.Comparers;
using RenraNex.Comparers.Members;

namespace RenraNex.GH.Comparers.Members
{
    public class Length_Component : STUDIOLicensedComponent
    {
        public Length_Component() : base("(Member) Length", "Length", "Compare members based on length", "RenraNex", "Comparers")
        {
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("06BEBE42-6DAE-4531-8CBA-FCDBF2D3B764");

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The default tolerance is double.Epsilon, the smallest positive double.
            pManager.AddNumberParameter("Tolerance", "T", "Tolerance", GH_ParamAccess.item, double.Epsilon);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Comparer_Param<Member>(), "Comparer", "C", "Comparer", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var t = double.Epsilon;
            // The return value is ignored. If the input yields nothing, t keeps the same Epsilon
            // default.
            DA.GetData(0, ref t);

            var comparer = new Length(t);
            DA.SetData(0, new GH_Comparer<Member>(comparer));
        }
    }

    public class MemberTypeProxy_Component : STUDIOLicensedComponent
    {
        public MemberTypeProxy_Component() : base("(Member) Member Type Proxy", "TypeProxy", "Compare members based on their member type", "RenraNex", "Comparers")
        {
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("29D47B4E-3620-43FA-966D-01A4741D8431");

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The parameter is declared as the untyped Comparer_Param, but SolveInstance reads it
            // as a comparer of IMemberType.
            pManager.AddParameter(new Comparer_Param(), "Comparer", "C", "Member Type Comparer", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Comparer_Param(), "Comparer", "C", "Comparer", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var inner = new GH_Comparer<IMemberType>();
            // Without an inner comparer no proxy is built, and the output stays empty.
            if (!DA.GetData(0, ref inner)) { return; }

            var comparer = new MemberTypeProxy(inner.Value);
            DA.SetData(0, new GH_Comparer<Member>(comparer));
        }
    }
}
