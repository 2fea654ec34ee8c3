/*
 * Builds a TransformMembers change that applies a Rhino transform to the members chosen by an
 * optional condition. The transform at InOffset is required, while the condition at InOffset + 1
 * may be left empty.
 */
using Grasshopper.Kernel;
using RenraNex.Commands;
using RenraNex.Conditions;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Utilities;
using RenraNex.Members;
using RenraNex.Structures;
using System.Drawing;
using RenraNex.Structures.Changes;
using STUDIO.RhinoCommon.Extensions;
using GH = RenraNex.GH.Core.Params;
using GeometryBase = Rhino.Geometry.GeometryBase;
using Transform = Rhino.Geometry.Transform;

namespace RenraNexGH.Structures.Changes
{
    public class TransformMembers_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override System.Guid ComponentGuid => new System.Guid("728DA687-FD21-4384-981F-1E7135A845EE");

        public TransformMembers_Component() : base("Transform Members",
            "XMem",
            "Transform Members in a structure",
            "RenraNex",
            "05_Structures"
            )
        {
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTransformParameter("Transform", "X", "Transform", GH_ParamAccess.item);
            pManager.AddParameter(new GH.Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
            pManager[InOffset + 1].Optional = true;
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            // This starting value never reaches the change, because a failed read below returns
            // null first.
            Transform transform = new Transform();
            GH.GH_Condition<Member> memberCondition = new GH.GH_Condition<Member>();

            // With no transform, no change is built and null is returned.
            if(!DA.GetData(InOffset, ref transform))return null;
            DA.GetData(InOffset + 1, ref memberCondition);
            // The Rhino transform is converted with ToStudioTransform before it is handed on, and
            // a null wrapper gives a null condition.
            return new TransformMembers(transform.ToStudioTransform(), memberCondition?.Value);

        }
    }
}
