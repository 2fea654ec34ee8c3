/*
 * Applies a transform to the members of a structure that pass an optional member condition, and
 * outputs the result. The Rhino transform input is converted to the STUDIO transform type. A
 * TransformMembers change is then applied to a duplicate of the incoming structure, and the
 * duplicate is regenerated before output.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Assemblies;
using RenraNex.Changes.Structures;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Operations;
using RenraNex.Structures;
using System;

namespace RenraNex.GH.Obsolete
{
    public class TransformMembers_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public TransformMembers_Component_OBSOLETE() : base("Transform Members", "XMem", "Transform Members in a structure", "RenraNex", "05_Structures")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddTransformParameter("Transform", "X", "Transform", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
            
            // Only the condition may be left unwired; structure and transform are required by the
            // early returns.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure ghstructure = new GH_Structure();
            // The default Transform is only a placeholder until GetData fills it, because a
            // missing transform ends the solve.
            Transform transform = default(Transform);
            STUDIO.GH.Params.GH_Condition<Member> condition = new GH_Condition<Member>();

            if (!DA.GetData(0, ref ghstructure)) { return; }
            if (!DA.GetData(1, ref transform)) { return; }
            DA.GetData(2, ref condition);

            // The transform is applied to the result of Duplicate, not to the incoming value.
            Structure structure = ghstructure.Value.Duplicate();

            // TransformMembers takes the STUDIO geometry Transform, so the RhinoCommon value is
            // converted first.
            STUDIO.Core.Geometry.Transform trns = transform.ToStudioTransform();

            // With no condition supplied, a TrueCondition is used in its place.
            var theCondition = condition?.Value ?? new STUDIO.Core.Conditions.Primitives.TrueCondition<Member>();
            new TransformMembers(trns, theCondition).Apply(structure);
            // Regenerate follows Apply, so it runs on the transformed members.
            structure.Regenerate();

            DA.SetData(0, new GH_Structure(structure));
        }

        protected override System.Drawing.Bitmap Icon { get { return RenraNexGHResources.RenraNex_Red; } }
        public override Guid ComponentGuid { get { return new Guid("1EDA89C4-8E31-43E7-BC1D-10EFCAA556B3"); } }
    }
}
