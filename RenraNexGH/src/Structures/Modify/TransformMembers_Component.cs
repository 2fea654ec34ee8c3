/*
 * Applies a transform to the members of a structure that meet a condition. SolveInstance reads the
 * structure, a Rhino transform and an optional condition, then converts the transform with
 * ToStudioTransform. It runs TransformMembers.Execute on a duplicate of the structure and
 * regenerates that duplicate before output.
 */
using System;

using Grasshopper.Kernel;

using STUDIO.Core.Conditions;
using STUDIO.GH.Components;

using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;
using RenraNex.Structures.Patterns;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNexGH.Structures.Modify
{
    public class TransformMembers_Component : STUDIOLicensedComponent
    {
        public TransformMembers_Component() : base("Transform Members", "XMem", "Transform Members in a structure", "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddTransformParameter("Transform", "X", "Transform", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
            // The condition input is optional; the structure and the transform inputs are not.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure Structure = new GH_Structure();
            Rhino.Geometry.Transform transform = new Rhino.Geometry.Transform();
            GH_Condition<Member> gH_Condition = new GH_Condition<Member>();

            if (!DA.GetData(0, ref Structure)) return;
            // A missing transform ends the solve. The local declared above serves only as the ref
            // target for GetData.
            if (!DA.GetData(1, ref transform)) return;
            DA.GetData(2, ref gH_Condition);

            Structure _structure = Structure.Value.DuplicateStructure();

            // TransformMembers.Execute takes this converted form, not the Rhino struct.
            var t = transform.ToStudioTransform();

            // With no condition connected, TrueCondition applies and every member is transformed.
            ICondition<Member> condition = gH_Condition?.Value ?? new TrueCondition<Member>();

            TransformMembers.Execute(_structure, t, condition);

            // Regenerate is called after the transform, on the same duplicate that is then output.
            _structure.Regenerate();

            DA.SetData(0, new GH_Structure(_structure));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("1EDA89C4-8E31-43E7-BC1D-10EFCAA556B3");
    }
}
