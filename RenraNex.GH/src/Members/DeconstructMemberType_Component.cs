/*
 * Breaks any member type into its name, width, height and profile curve. It works through the
 * IMemberType interface, so stud and other member types share the same outputs, and converts the
 * profile back to a Rhino curve for Grasshopper.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Members
{
    public class DeconstructMemberType_Component : STUDIOLicensedComponent
    {
        public DeconstructMemberType_Component()
          : base("Deconstruct Member Type", "DeMT", "Deconstruct a member type", "RenraNex", "01_Members") { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberType_Param(), "Member Type", "MT", "Member Type to deconstruct", GH_ParamAccess.item);
        }
        /// <summary>
        /// Output indices 0–3 match the SetData calls in SolveInstance.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Member Type", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "W", "Width of Member Type", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "H", "Height of Member Type", GH_ParamAccess.item);
            pManager.AddCurveParameter("Profile", "P", "Profile curve of Member Type", GH_ParamAccess.item);
        }

        /// <summary>
        /// Stops without output when no member type can be read; otherwise each property goes to
        /// the output with the same index.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_MemberType grasshopperMemberType = null;

            if (!DA.GetData(0, ref grasshopperMemberType))
                return;

            IMemberType memberType = grasshopperMemberType.Value;
            DA.SetData(0, memberType.Name);
            DA.SetData(1, memberType.Width);
            DA.SetData(2, memberType.Height);
            // The profile is held in the library's own geometry form and must be converted to a
            // Rhino curve before Grasshopper can show it.
            DA.SetData(3, memberType.Profile.ToRhinoCurve());
        }
        protected override Bitmap Icon => RenraNexGHResources.DeconstructStudMemberType;
        public override Guid ComponentGuid => new Guid("c1204014-2599-46dd-8602-f1fd7e9ca612");
    }
}
