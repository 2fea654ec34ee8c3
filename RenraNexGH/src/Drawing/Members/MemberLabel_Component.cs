/*
 * Supplies a member label generator that writes a member's name. It is configured from five
 * inputs: clearance, X and Y justification, a flag to avoid connections, and a text style.
 * CreateBase reads the inputs by index and returns a MemberLabel carrying those settings, and
 * BaseInputCount reports the five inputs registered here.
 */
using System;

using Grasshopper.Kernel;

using Rhino.Geometry;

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
    /// Draws the name of a member
    /// </summary>
    public class MemberLabel_Component : MemberDrawingGeneratorComponentBase
    {
        /// <summary>
        /// This count matches the five inputs added below, which CreateBase reads at indexes 0 to
        /// 4.
        /// </summary>
        protected override int BaseInputCount => 5;

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("50438F22-98A8-4A87-8E45-0046E5A1415C");

        public MemberLabel_Component() : base("[Member] Label", "Label", "Draws the name of a member", "RenraNex.Drawings", "Members")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Clearance", "C", "Clearance", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("XJustification", "X", "X Justification (0 to 1)", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("YJustification", "Y", "Y Justification (0 to 1)", GH_ParamAccess.item, 0.5);
            pManager.AddBooleanParameter("Avoid Connections", "A", "Attempt to move label to avoid overlaps with connections", GH_ParamAccess.item, true);
            pManager.AddParameter(new TextStyle_Param(), "Text Style", "TS", "Text Style", GH_ParamAccess.item);

            // Every input is optional, so unconnected inputs fall back to their registered
            // defaults.
            for (int i = 0; i < pManager.ParamCount; i++)
            {
                pManager[i].Optional = true;
            }
        }

        protected override STUDIO.Core.Drawings.IDrawingGenerator<RenraNex.Members.Member> CreateBase(IGH_DataAccess DA)
        {
            double clearance = 0.0;
            double xJustification = 0.5;
            double yJustification = 0.5;
            bool avoidConnections = true;
            // If no style arrives, TextStyle gets the Value of this freshly constructed wrapper.
            GH_TextStyle textStyle = new GH_TextStyle();

            DA.GetData(0, ref clearance);
            // Justification values are passed on as given. The input descriptions give a range of
            // 0 to 1, and both axes default to 0.5.
            DA.GetData(1, ref xJustification);
            DA.GetData(2, ref yJustification);
            DA.GetData(3, ref avoidConnections);
            DA.GetData(4, ref textStyle);

            return new MemberLabel()
            {
                Clearance = clearance,
                XJustification = xJustification,
                YJustification = yJustification,
                AvoidConnections = avoidConnections,
                TextStyle = textStyle?.Value
            };
        }
    }
}
