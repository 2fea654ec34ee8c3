/*
 * Wraps an OperationCurves drawing generator for members. It has no inputs and no settings, and
 * its hidden exposure keeps it out of the toolbar while existing documents can still load it by
 * its Guid.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Drawings;
using RenraNex.Members;
using System;
using System.Drawing;
using Drawings = RenraNex.Drawings.Members;

namespace RenraNex.GH.Drawing.Members
{
    public class OperationCurves_Component_OBSOLETE : MemberDrawingGeneratorComponentBase
    {
        /// <summary>
        /// Zero because RegisterInputParams adds no parameters.
        /// </summary>
        protected override int BaseInputCount => 0;

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("C91ECBB9-F1E7-4DC8-B4D9-6DC4580D6772");

        public OperationCurves_Component_OBSOLETE() : base(
            name: "[Member] Operation Curves",
            nickname: "Ops",
            description: "Draws the operations of a member",
            category: "RenraNex.Drawings",
            subCategory: "Members")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }
        protected override IDrawingGenerator<Member> CreateBase(IGH_DataAccess DA)
        {
            // A new generator is returned on each call, with no state carried between solutions.
            return new Drawings.Members.OperationCurves();
        }
    }
}
