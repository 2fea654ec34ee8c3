/*
 * Reads one member type from the Grasshopper input and, only when it is an HSS member type, writes
 * its name, width, height and material thickness to four outputs in that order. Any other member
 * type leaves every output empty.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.GH.Components;


using STUDIO.RhinoCommon.Extensions;

using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Params;
using RenraNex.Stud.MemberTypes;
using RenraNex.Members;
using RenraNex.Systems.HSS.MemberTypes;

namespace RenraNexGH.Members
{
    /// <summary>
    /// Takes an HSS member type as input. The registered outputs are name, width, height and
    /// thickness.
    /// </summary>
    public class DeconstructHSSMemberType_Component : STUDIOLicensedComponent
    {
        #region Constructor
        public DeconstructHSSMemberType_Component()
          : base("Deconstruct HSS Member Type", "DeHSSMemberType",
                "Deconstruct an HSS Member Type", "RenraNex", "01_Members")
        {
        }
        #endregion

        /// <summary>
        /// Quarternary exposure puts the component in the fourth group of its panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        #region Params
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Item access means a list of member types runs the solve once per item.
            pManager.AddParameter(new MemberType_Param(), "Member Type", "MT", "Member Type to deconstruct", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Output indexes 0 to 3 come from this registration order and must match the SetData
            // indexes in SolveInstance.
            pManager.AddTextParameter("Name", "N", "Name of Member Type", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "W", "Width of HSS", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "H", "Height of HSS", GH_ParamAccess.item);
            pManager.AddNumberParameter("Thickness", "T", "Material Thickness HSS", GH_ParamAccess.item);
        }
        #endregion

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_MemberType memberType = null;
            // The solve stops here when no member type is supplied.
            if (!DA.GetData(0, ref memberType))
                return;

            // A member type that is not HSS sets no outputs.
            if (!(memberType?.Value is HssMemberType hssMemberType))
                return;

            DA.SetData(0, hssMemberType.Name);
            DA.SetData(1, hssMemberType.Width);
            DA.SetData(2, hssMemberType.Height);
            // The Thickness output reads MaterialThickness.
            DA.SetData(3, hssMemberType.MaterialThickness);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions find this component by this GUID, so changing it breaks files that
        /// already use the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("0363113E-2522-455D-899D-6028FDD36353");

    }
}
