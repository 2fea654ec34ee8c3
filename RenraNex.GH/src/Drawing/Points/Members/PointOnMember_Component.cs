/*
 * Provides a component that builds a PointOnMember generator from an axis parameter and X and Y
 * justifications, all optional, with the inherited member condition input following them at index
 * 3.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Drawings.Generators.Points;
using RenraNex.Drawings.Points.Members;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;

namespace RenraNex.GH.Drawing.Points.Members
{
    public class PointOnMember_Component : MemberPointGeneratorComponentBase
    {
        /// <summary>
        /// Three own inputs, so the condition decorator is created at index 3.
        /// </summary>
        protected override int BaseInputCount => 3;
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("5E2F911D-12C7-4C4A-BC23-DA39D933F15C");
        public PointOnMember_Component() : base("[Member] Point On Member", "MemPt", "Gets a point on a member",
            "RenraNex.Drawings", "Point")
        {
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Axis Parameter", "A", "Axis parameter of the point on the member", GH_ParamAccess.item, 0.5);
            pManager.AddIntegerParameter("X Justification", "X", "X Justification on members. 0 = Left, 1 = Center, 2 = Right.", GH_ParamAccess.item, (int)XJustification.Center);
            pManager.AddIntegerParameter("Y Justification", "Y", "Y Justification on members. 0 = Bottom, 1 = Middle, 2 = Top.", GH_ParamAccess.item, (int)YJustification.Bottom);
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override IPointGenerator<Member> CreateBase(IGH_DataAccess DA)
        {
            // The locals repeat the registered defaults, and the GetData results are ignored, so
            // an unread input keeps 0.5, Center or Bottom.
            double axisParam = 0.5;
            int xJustification = (int)XJustification.Center;
            int yJustification = (int)YJustification.Bottom;
            DA.GetData(0, ref axisParam);
            DA.GetData(1, ref xJustification);
            DA.GetData(2, ref yJustification);
            // The integers are cast directly to the enums, so an X input of 2 becomes
            // (XJustification)2, whichever member the enum numbers 2.
            XJustification x = (XJustification)xJustification;
            YJustification y = (YJustification)yJustification;
            return new PointOnMember(axisParam, x, y);
        }
    }
}
