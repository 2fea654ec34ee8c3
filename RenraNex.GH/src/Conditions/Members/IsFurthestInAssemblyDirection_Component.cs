/*
 * Builds a member condition that checks whether a member is furthest in a direction relative to
 * its assembly plane. The comparison uses a point along each member axis at a chosen parameter and
 * accepts members within a tolerance. The direction is required. The axis parameter and tolerance
 * are optional, defaulting to 0.5 and 0.001. Only the X and Y of the vector are kept and are
 * passed with the two numbers to IsFurthestInAssemblyDirection, which is output typed to Member.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;

namespace RenraNex.GH.Conditions.Members
{
    public class IsFurthestInAssemblyDirection_Component : STUDIOLicensedComponent
    {
        public IsFurthestInAssemblyDirection_Component() : base("(Member) Is Furthest In Assembly Direction", "IsFar", "Condition that checks whether a member is the furthest in a direction relative to its assembly plane", "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Direction", "D", "Direction Vector relative to assembly plane (only X and Y considered)", GH_ParamAccess.item);
            // The 0.5 default here matches the local fallback in SolveInstance, so both paths give
            // the same value.
            pManager.AddNumberParameter("AxisEvaluationParameter", "P", "The parameter for a point along each member axis to use for the directional comparison", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Tolerance", "T", "Tolerance to accept members", GH_ParamAccess.item, 0.001);
            // Both numbers are optional and carry defaults, so only the direction must be
            // connected.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Member>(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Vector3d vec = Vector3d.Unset;
            double axisEvalParam = 0.5;
            double tolerance = 0.001;

            if (!DA.GetData(0, ref vec))
                return;
            // Ignoring these results lets the local 0.5 and 0.001 stand when an input yields
            // nothing.
            DA.GetData(1, ref axisEvalParam);
            DA.GetData(2, ref tolerance);

            // Z is dropped here, so an input of (1, 2, 5) becomes (1, 2). The alignment components
            // instead pass the full vector.
            STUDIO.Core.Geometry.Vector2d direction = new STUDIO.Core.Geometry.Vector2d(vec.X, vec.Y);

            RenraNex.Conditions.Members.IsFurthestInAssemblyDirection isFurthestInAssemblyDirection = new RenraNex.Conditions.Members.IsFurthestInAssemblyDirection(direction, axisEvalParam, tolerance);
            DA.SetData(0, new GH_Condition<Member>(isFurthestInAssemblyDirection));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions refer to the component by this GUID, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("FC64E08E-6FBA-452C-85C2-0D70BB846D27");
    }
}
