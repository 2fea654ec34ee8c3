/*
 * Builds a member label drawing generator from five optional inputs: clearance, X and Y
 * justification, whether to avoid connections, and a text style. The base class calls CreateBase,
 * and the values read here are copied straight onto a new MemberLabel.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Drawings;
using RenraNex.Members;
using System;
using System.Drawing;
using Drawings = RenraNex.Drawings.Members;

namespace RenraNex.GH.Drawing.Members
{
    public class MemberLabel_Component : MemberDrawingGeneratorComponentBase
    {
        /// <summary>
        /// Equals the five inputs registered below, so it must change whenever an input is added or
        /// removed.
        /// </summary>
        protected override int BaseInputCount => 5;
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("50438F22-98A8-4A87-8E45-0046E5A1415C");

        public MemberLabel_Component() : base(
            name: "[Member] Label",
            nickname: "Label",
            description: "Draws the name of a member",
            category: "RenraNex.Drawings",
            subCategory: "Members")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Each default here matches the starting value of the local variable in CreateBase, so
            // an empty input and a missing input behave the same.
            pManager.AddNumberParameter("Clearance", "C", "Clearance", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("XJustification", "X", "X Justification (0 to 1)", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("YJustification", "Y", "Y Justification (0 to 1)", GH_ParamAccess.item, 0.5);
            pManager.AddBooleanParameter("Avoid Connections", "A", "Attempt to move label to avoid overlaps with connections", GH_ParamAccess.item, true);
            pManager.AddParameter(new STUDIO.GH.Drawings.TextStyle_Param(), "Text Style", "TS", "Text Style", GH_ParamAccess.item);

            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }
        protected override IDrawingGenerator<Member> CreateBase(IGH_DataAccess DA)
        {
            double clearance = 0;
            double xJustification = 0.5;
            double yJustification = 0.5;
            bool avoidConnections = true;
            // A fresh wrapper is created so there is a holder to fill. The null-conditional on its
            // Value means that if the input yields a null wrapper, the label gets a null TextStyle
            // rather than throwing.
            STUDIO.GH.Drawings.GH_TextStyle textStyle_gh = new STUDIO.GH.Drawings.GH_TextStyle();

            // Input indices 0 to 4 follow the order the inputs are registered above.
            DA.GetData(0, ref clearance);
            DA.GetData(1, ref xJustification);
            DA.GetData(2, ref yJustification);
            DA.GetData(3, ref avoidConnections);
            DA.GetData(4, ref textStyle_gh);

            return new Drawings.Members.MemberLabel()
            {
                Clearance = clearance,
                XJustification = xJustification,
                YJustification = yJustification,
                AvoidConnections = avoidConnections,
                TextStyle = textStyle_gh?.Value
            };
        }
    }
}
