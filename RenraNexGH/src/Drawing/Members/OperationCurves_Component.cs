/*
 * Supplies a generator that draws a member's operations and has no inputs of its own.
 * BaseInputCount is zero and RegisterInputParams adds nothing, so CreateBase ignores the data
 * access and returns a new OperationCurves.
 */
using System;

using Grasshopper.Kernel;

using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;

using RenraNex.Drawings.Members;
using RenraNex.GH.Base;
using RenraNex.GH.Base.Attributes;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Drawing.Members
{
    /// <summary>
    /// Draws the operations of a member
    /// </summary>
    public class OperationCurves_Component : MemberDrawingGeneratorComponentBase
    {
        protected override int BaseInputCount => 0;
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("C91ECBB9-F1E7-4DC8-B4D9-6DC4580D6772");

        public OperationCurves_Component() : base("[Member] Operation Curves", "Ops", "Draws the operations of a member", "RenraNex.Drawings", "Members")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        protected override STUDIO.Core.Drawings.IDrawingGenerator<RenraNex.Members.Member> CreateBase(IGH_DataAccess DA)
        {
            // A fresh generator is made on every call, with no settings to carry across.
            return new OperationCurves();
        }
    }
}
