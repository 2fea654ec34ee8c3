/*
 * Exposes the stud-specific properties of a member type: name, machine, web width, flange height,
 * material thickness and profile curve. Unlike the generic member-type deconstruction, it accepts
 * only StudMemberType instances and reports an error for any other kind. Outputs are filled in
 * registration order from the cast object.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Stud.MemberTypes;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Members
{
    public class DeconstructStudMemberType_Component : STUDIOLicensedComponent
    {
        public DeconstructStudMemberType_Component()
          : base("Deconstruct Stud Member Type", "DeStudMT", "Deconstruct a stud member type", "RenraNex", "01_Members") { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberType_Param(), "Member Type", "MT", "Member Type to deconstruct", GH_ParamAccess.item);
        }
        /// <summary>
        /// Output order here fixes the indices 0–5 written in SolveInstance.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Member Type", GH_ParamAccess.item);
            pManager.AddParameter(new Machine_Param(), "Machine", "M", "Machine that will fabricate this MemberType", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "W", "Width of Member Type web", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "H", "Height of Member Type flange", GH_ParamAccess.item);
            pManager.AddNumberParameter("Thickness", "T", "Material Thickness of Member Type", GH_ParamAccess.item);
            pManager.AddCurveParameter("Profile", "P", "Profile curve of Member Type", GH_ParamAccess.item);
        }

        /// <summary>
        /// Stops silently when no input is present, and with an error when the input is not a stud
        /// type.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_MemberType grasshopperMemberType = null;

            if (!DA.GetData(0, ref grasshopperMemberType))
                return;

            // Casting with 'as' turns both a null value and a non-stud member type into null, so
            // the single check below covers both.
            StudMemberType studMemberType = grasshopperMemberType?.Value as StudMemberType;
            if (studMemberType == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This Member Type is not a Stud Member Type");
                return;
            }

            DA.SetData(0, studMemberType.Name);
            // The machine is rewrapped in a GH_Machine so it can feed machine inputs such as the
            // one on Create Stud Member Type.
            DA.SetData(1, new GH_Machine(studMemberType.Machine));
            DA.SetData(2, studMemberType.Width);
            DA.SetData(3, studMemberType.Height);
            DA.SetData(4, studMemberType.MaterialThickness);
            // The profile is converted to a Rhino curve, just as in the generic member-type
            // deconstruction.
            DA.SetData(5, studMemberType.Profile.ToRhinoCurve());
        }
        protected override Bitmap Icon => RenraNexGHResources.DeconstructStudMemberType;
        public override Guid ComponentGuid => new Guid("F741EFDC-1DF1-47A2-A5A4-B94F05E55EB9");
    }
}
