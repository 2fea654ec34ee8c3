using System;
using System.Drawing;

using Rhino;
using Rhino.Geometry;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;

using STUDIO.Core.Utility;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;

using RenraNex.GH.Core;

using STUDIO.Core.Utility.ErrorHandling;
using STUDIO.Core.Messaging;

using System.Linq;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Topology;

using RenraNex.Members.ColorRules;

namespace RenraNexGH.Members
{
    /// <summary>
    /// Gets the <see cref="Color"/> of a <see cref="IMember"/> provided a property.
    /// </summary>
    public class GetMemberColor: STUDIOLicensedComponent
    {
        #region Constructor

        /// <summary>
        /// Gets the <see cref="Color"/> of a <see cref="IMember"/>.
        /// </summary>
        public GetMemberColor() : base("Get Member Color", "MColor", "Get a member color by x", "RenraNex", "01_Members")
        {
        }

        #endregion

        public override GH_Exposure Exposure => GH_Exposure.primary;

        #region Overrides

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Member", "M", "Member", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Color By", "B", "0 = assembly, 1 = member, 2 = structure, 3 = member type, 4 = gauge", GH_ParamAccess.item);
        }


        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddColourParameter("Color", "C", "Color", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {

            // This default wrapper is overwritten by GetData. The solve returns before use if no
            // member arrives.
            GH_Member ghMember = new GH_Member();

            int colorRuleNumber = 0;

            // Get inputs
            if (!DA.GetData(0, ref ghMember)) return;
            if (!DA.GetData(1, ref colorRuleNumber)) return;

            IColorByRule<Member> colorRule;
            // The codes 0 to 4 match the Color By description. Any other integer, such as -1 or 7,
            // falls back to a Uniform rule and still outputs a colour.
            switch (colorRuleNumber)
            {
                case 0:
                    colorRule = new ByAssembly();
                    break;
                case 1:
                    colorRule = new BySelf();
                    break;
                case 2:
                    colorRule = new ByStructure();
                    break;
                case 3:
                    colorRule = new ByType();
                    break;
                case 4:
                    colorRule = new ByGauge();
                    break;
                default:
                    colorRule = new Uniform();
                    break;
            }

            // The colour comes entirely from the chosen rule. This component adds no colour logic
            // of its own.
            Color color = colorRule.GetColor(ghMember.Value);

            DA.SetData(0, color);

        }
        #endregion

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("A82873DD-6919-41AE-9FE8-FCE55250468D");
    }
}
