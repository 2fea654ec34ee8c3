/*
 * Turns an optional operation filter into an OperationCurves generator for member drawings, which
 * CreateBase hands back to the base class. The base class handles the member side. This component
 * adds a single input at index 0, and BaseInputCount must stay in step with it.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Drawings;
using STUDIO.GH.Params;
using RenraNex.Members;
using System;
using System.Drawing;
using Drawings = RenraNex.Drawings.Members;

namespace RenraNex.GH.Drawing.Members
{
    /// <summary>
    /// Component that draws member operations, optionally filtered by a condition.
    /// </summary>
    public class OperationCurves_Component : MemberDrawingGeneratorComponentBase
    {
        /// <summary>
        /// Must equal the number of inputs registered below.
        /// </summary>
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("b7e9e91b-5de3-48f5-b78b-a4b4da9f3522");

        public OperationCurves_Component() : base(
            name: "[Member] Operation Curves",
            nickname: "Ops",
            description: "Draws the operations of a member",
            category: "RenraNex.Drawings",
            subCategory: "Members")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Operations.IOperation>(), "Operation Condition", "OC", "Condition to filter operations", GH_ParamAccess.item);

            // The condition is optional, so the component still produces a drawing when nothing is
            // connected.
            pManager[0].Optional = true;
        }
        protected override IDrawingGenerator<Member> CreateBase(IGH_DataAccess DA)
        {
            var condition_gh = new GH_Condition<Operations.IOperation>();
            // The result of the read is ignored; the null check below covers both a null wrapper
            // and a wrapper without a value.
            DA.GetData(0, ref condition_gh);
            var drawing = new Drawings.Members.OperationCurves();
            // With no condition supplied, OperationCondition is left unset so the drawing keeps
            // its own default.
            var condition = condition_gh?.Value;
            if (condition is not null)
            {
                drawing.OperationCondition = condition;
            }
            // A new drawing is made on every call, so a condition from one solution never carries
            // over into the next.
            return drawing;
        }
    }
}
