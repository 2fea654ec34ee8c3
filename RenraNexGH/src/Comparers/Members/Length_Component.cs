/*
 * A Grasshopper component that turns an optional tolerance into a Length comparer for Member
 * objects. It outputs that comparer as a typed comparer goo.
 */
using System;

using Grasshopper.Kernel;
using RenraNex.Comparers.Members;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using STUDIO.GH.Components;

namespace RenraNexGH.Comparers.Members
{
    public class Length_Component : STUDIOLicensedComponent
    {
        public Length_Component()
          : base("(Member) Length", "Length",
              "Compare members based on length",
              "RenraNex", "Comparers")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The default is Double.Epsilon, the smallest positive double, which is what Length
            // receives when nothing is connected.
            pManager.AddNumberParameter("Tolerance", "T", "Tolerance", GH_ParamAccess.item, Double.Epsilon);

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Comparer_Param<Member>(), "Comparer", "C", "Comparer", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Uses the same default as the input and keeps it if GetData returns false, so a
            // comparer is output on every solve.
            double tol = Double.Epsilon;
            DA.GetData(0, ref tol);
            var comparer = new Length(tol);
            DA.SetData(0, new GH_Comparer<Member>(comparer));
        }

        protected override System.Drawing.Bitmap Icon => global::RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("06BEBE42-6DAE-4531-8CBA-FCDBF2D3B764");
    }
}
