/*
 * Builds a stud member type from a stud machine, a section-type letter and a material thickness,
 * and outputs it as a GH_MemberType. SolveInstance reads the name and machine first and stops
 * silently if either cannot be read. It rejects machines that are not StudMachine instances and
 * section strings that do not parse to a StudSection, reporting each as a runtime error. The name
 * is applied only when non-empty.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Stud.Machines;
using RenraNex.Stud.MemberTypes;
using STUDIO.GH.Components;

namespace RenraNex.GH.Members
{
    public class CreateStudMemberType_Component : STUDIOLicensedComponent
    {
        public CreateStudMemberType_Component()
          : base("Create Stud Member Type", "Stud Type", "Create a Stud Member Type", "RenraNex", "01_Members") { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        /// <summary>
        /// Input order here fixes the indices 0–3 used by SolveInstance; only the machine input at
        /// index 1 is required.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of this member type", GH_ParamAccess.item, string.Empty);
            pManager[0].Optional = true;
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

        /// <summary>
        /// The locals hold fallbacks for slots that are read without checking the result; the
        /// registered defaults normally supply those values.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = string.Empty;
            GH_Machine grasshopperStudMachine = new GH_Machine();
            string sectionTypeString = "C";
            double materialThickness = 0.0615;

            if (!DA.GetData(0, ref name))
                return;

            // A missing machine stops the solve without a message; a machine of the wrong kind is
            // reported below.
            if (!DA.GetData(1, ref grasshopperStudMachine))
                return;

            DA.GetData(2, ref sectionTypeString);
            DA.GetData(3, ref materialThickness);

            // Other machine kinds and a null Value both end up as null here and produce the same
            // error.
            StudMachine studMachine = grasshopperStudMachine?.Value as StudMachine;
            if (studMachine == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Machine must be a Stud Machine");
                return;
            }

            StudSection parsedSectionType = default(StudSection);
            try
            {
                // Enum.Parse matches member names case-sensitively with this overload, so 'c'
                // throws and lands in the catch, while 'C' parses.
                parsedSectionType = (StudSection) Enum.Parse(typeof(StudSection), sectionTypeString);
            }
            catch
            {
                // The catch swallows every parse exception and turns it into one runtime error
                // listing the accepted letters.
                string errorMessage = $"Unable to parse section type '{sectionTypeString}'. Valid values are: 'C' = Lipped/Stud (Default), 'U' = Unlipped/Track, 'R' = Ribbed";
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, errorMessage);
                return;
            }

            StudMemberType studMemberType = new StudMemberType(studMachine, parsedSectionType)
            {
                MaterialThickness = materialThickness
            };

            // An empty or null name leaves whatever name the StudMemberType constructor assigned.
            if (!string.IsNullOrEmpty(name))
                studMemberType.Name = name;

            DA.SetData(0, new GH_MemberType(studMemberType));
        }
        protected override Bitmap Icon => RenraNexGHResources.CreateStudMemberType;
        public override Guid ComponentGuid => new Guid("2b34b738-ae41-43ad-bdb0-bac51bde74ad");
    }
}
