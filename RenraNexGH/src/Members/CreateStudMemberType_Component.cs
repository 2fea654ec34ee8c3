/*
 * Creates a stud member type from a stud machine and a section type, optionally overriding its
 * name and material thickness. The machine input is required and must hold a StudMachine; any
 * other machine kind gives an error. The section text is parsed into StudSection. The type is then
 * built from the machine, with the thickness assigned after construction.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.GH.Components;

using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Params;
using RenraNex.Stud.MemberTypes;
using RenraNex.Stud.Machines;

namespace RenraNexGH.Members
{
    public class CreateStudMemberType_Component : STUDIOLicensedComponent
    {
        #region Constructor
        public CreateStudMemberType_Component() : base("Create Stud Member Type", "Stud Type", "Create a Stud Member Type", "RenraNex", "01_Members")
        {
        }
        #endregion

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        #region Params
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of this member type", GH_ParamAccess.item, string.Empty);
            // Name is optional and defaults to empty, so reading index 0 succeeds even when
            // nothing is wired.
            pManager[0].Optional = true;
            // The machine is the only required input. It accepts any machine, and the stud check
            // happens in SolveInstance.
            pManager.AddParameter(new Machine_Param(), "StudMachine", "M", "Stud machine to create a stud member type for", GH_ParamAccess.item);
            pManager.AddTextParameter("SectionType", "S", "Section Type for Stud Member Type. 'C' = Lipped/Stud (Default), 'U' = Unlipped/Track, 'R' = Ribbed", GH_ParamAccess.item, "C");
            pManager[2].Optional = true;
            pManager.AddNumberParameter("Material Thickness", "MT", "Material thickness", GH_ParamAccess.item, 0.0625);
            pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberType_Param(), "MemberType", "MT", "Stud Member Type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var name = string.Empty;
            var machine = new GH_Machine();
            var sectionTypeString = "C";
            double materialThickness = 0.0615;

            // Get inputs
            if (!DA.GetData(0, ref name))
                return;
            if (!DA.GetData(1, ref machine))
                return;
            // These reads ignore failure, so the locals keep their initial values if nothing comes
            // through.
            DA.GetData(2, ref sectionTypeString);
            DA.GetData(3, ref materialThickness);

            // Check variables
            var studMachine = machine.Value as StudMachine;
            // The as-cast yields null for a machine that is not a StudMachine and also for an
            // empty wrapper, so this one check covers both.
            if (studMachine == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Machine must be a Stud Machine");
                return;
            }

            StudSection sectionType;
            try
            {
                // The parse is case-sensitive and takes a member name or an integer string.
                // Failure of any kind falls into the catch below.
                sectionType = (StudSection)Enum.Parse(typeof(StudSection), sectionTypeString);
            }
            catch
            {
                string message = String.Format(
                    "Unable to parse section type '{0}'. Valid values are: 'C' = Lipped/Stud (Default), 'U' = Unlipped/Track, 'R' = Ribbed",
                    sectionTypeString);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message);
                return;
            }

            // The object initializer runs after the constructor, so the supplied thickness
            // replaces whatever thickness the machine-based constructor set.
            var memberType = new StudMemberType(studMachine, sectionType)
            {
                MaterialThickness = materialThickness
            };
            // A null or empty name keeps the name the constructor assigned.
            if (!string.IsNullOrEmpty(name))
                memberType.Name = name;

            DA.SetData(0, new GH_MemberType(memberType));
        }
        #endregion

        protected override Bitmap Icon => RenraNexGHResources.CreateStudMemberType;

        public override Guid ComponentGuid => new Guid("2b34b738-ae41-43ad-bdb0-bac51bde74ad");

    }
}
