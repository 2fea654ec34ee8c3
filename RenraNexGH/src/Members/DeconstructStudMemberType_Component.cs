/*
 * Reads a member type and, if it is a StudMemberType, outputs its name, machine, web width, flange
 * height, material thickness and profile curve. Any other kind of member type, or a wrapper with
 * no value, produces an error and no outputs.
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

namespace RenraNexGH.Members
{
    public class DeconstructStudMemberType_Component : STUDIOLicensedComponent
    {
        #region Constructor
        public DeconstructStudMemberType_Component()
          : base("Deconstruct Stud Member Type", "DeStudMT",
                "Deconstruct a stud member type", "RenraNex", "01_Members")
        {
        }
        #endregion

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        #region Params
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberType_Param(), "Member Type", "MT", "Member Type to deconstruct", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Member Type", GH_ParamAccess.item);
            // These output indices 0 to 5 must line up with the SetData calls in SolveInstance.
            pManager.AddParameter(new Machine_Param(), "Machine", "M", "Machine that will fabricate this MemberType", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "W", "Width of Member Type web", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "H", "Height of Member Type flange", GH_ParamAccess.item);
            pManager.AddNumberParameter("Thickness", "T", "Material Thickness of Member Type", GH_ParamAccess.item);
            pManager.AddCurveParameter("Profile", "P", "Profile curve of Member Type", GH_ParamAccess.item);
        }
        #endregion

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Get variables
            GH_MemberType memberType = null;
            // A failed read leaves every output empty.
            if (!DA.GetData(0, ref memberType))
                return;

            // Check variables
            if (!(memberType?.Value is StudMemberType studMemberType))
            {
                // The pattern match fails both for other member-type classes and for a null value,
                // so one message covers both cases.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This Member Type is not a Stud Member Type");
                return;
            }

            // Set outputs
            DA.SetData(0, studMemberType.Name);
            // The machine is wrapped as GH_Machine to match the Machine_Param output.
            DA.SetData(1, new GH_Machine(studMemberType.Machine));
            DA.SetData(2, studMemberType.Width);
            DA.SetData(3, studMemberType.Height);
            DA.SetData(4, studMemberType.MaterialThickness);
            // The profile is converted from the library's curve type to a Rhino curve for the
            // curve output.
            DA.SetData(5, studMemberType.Profile.ToRhinoCurve());
        }
    
        protected override Bitmap Icon => RenraNexGHResources.DeconstructStudMemberType;

        public override Guid ComponentGuid => new Guid("F741EFDC-1DF1-47A2-A5A4-B94F05E55EB9");

    }
}
