/*
 * Component that builds a PointOnMember generator from an axis parameter and X and Y
 * justifications. The base class adds a member condition input after these three inputs.
 */
using Grasshopper;
using Grasshopper.Kernel;
using RenraNex.Drawings.Points.Members;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using STUDIO.Core.Drawings.Generators.Points;
using System;

namespace RenraNexGH.Drawing.Points.Members
{
    public class PointOnMember_Component : MemberPointGeneratorComponentBase
    {
        /// <summary>
        /// There are three own inputs, so the base class condition input sits at index 3.
        /// </summary>
        protected override int BaseInputCount => 3;

        #region Basic Boilerplate

        public PointOnMember_Component()
          : base("[Member] Point On Member", "MemPt", "Gets a point on a member",
              "RenraNex.Drawings", "Point")
        { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override System.Guid ComponentGuid
            => new System.Guid("5E2F911D-12C7-4C4A-BC23-DA39D933F15C");

        #endregion

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Axis Parameter", "A", "Axis parameter of the point on the member",
                GH_ParamAccess.item, 0.5);
            pManager.AddIntegerParameter("X Justification", "X", "X Justification on members. 0 = Left, 1 = Center, 2 = Right.",
                GH_ParamAccess.item, (int)XJustification.Center);
            pManager.AddIntegerParameter("Y Justification", "Y", "Y Justification on members. 0 = Bottom, 1 = Middle, 2 = Top.",
                GH_ParamAccess.item, (int)YJustification.Bottom);

            // All three inputs are optional, so the component solves even with nothing connected.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        /// <summary>
        /// GetData results are ignored, and each local starts at the same value as its registered
        /// default. Missing data therefore gives axis parameter 0.5 with center and bottom
        /// justification. The integers are cast directly to the enums, following the 0/1/2 mapping
        /// stated in the input descriptions.
        /// </summary>
        protected override IPointGenerator<Member> CreateBase(IGH_DataAccess DA)
        {
            double axisPoint = 0.5;
            int xJustificationInt = (int)XJustification.Center;
            int yJustificationInt = (int)YJustification.Bottom;
            DA.GetData(0, ref axisPoint);
            DA.GetData(1, ref xJustificationInt);
            DA.GetData(2, ref yJustificationInt);
            XJustification xJustification = (XJustification)xJustificationInt;
            YJustification yJustification = (YJustification)yJustificationInt;

            return new PointOnMember(axisPoint, xJustification, yJustification);
        }
    }
}
