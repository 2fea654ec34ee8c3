/*
 * Builds a stud member type from explicit web, flange, lip and thickness values rather than from a
 * machine, and outputs it wrapped as GH_MemberType. SolveInstance reads the six inputs in order
 * and stops without output as soon as one cannot be read. It then turns the section-type text into
 * a StudSection value and builds the type with the active project's length units. Section text
 * that does not parse produces an error message and no output.
 */
using System;
using System.Drawing;

using Rhino;
using Rhino.Geometry;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;

using RenraNex;
using RenraNex.Exceptions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Members.ColorRules;
using RenraNex.Projects;
using RenraNex.Stud.MemberTypes;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Machines;

namespace RenraNexGH.Members
{
    public class CreateGenericStudMemberType_Component : STUDIOLicensedComponent
    {
        #region Constructor
        public CreateGenericStudMemberType_Component() : base("Create Generic Stud Member Type", "Stud Type", "Create a Stud Member Type that is not associated with a machine", "RenraNex", "01_Members")
        {
        }
        #endregion

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        #region Properties
        #endregion

        #region Params
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Name has a default value, so it has data even when unwired. SolveInstance treats
            // that empty default as "keep the name the constructor set".
            pManager.AddTextParameter("Name", "N", "Name of this member type", GH_ParamAccess.item, string.Empty);

            // Width, height, lip width and thickness have no defaults and are not optional, so
            // each must arrive before a type can be built. They are raw numbers, passed on
            // together with the project's length units.
            pManager.AddNumberParameter("Width", "W", "Web Width", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "H", "Flange Height", GH_ParamAccess.item);
            pManager.AddNumberParameter("Lip Width", "L", "Lip Width", GH_ParamAccess.item);
            pManager.AddNumberParameter("Thickness", "T", "Material Thickness", GH_ParamAccess.item);
            // The order of these Add calls fixes the indices 0 to 5 that SolveInstance reads.
            pManager.AddTextParameter("SectionType", "S", "Section Type for Stud Member Type. 'C' = Lipped/Stud (Default), 'U' = Unlipped/Track, 'R' = Ribbed", GH_ParamAccess.item, "C");
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberType_Param(), "MemberType", "MT", "Stud Member Type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        { 
            var name = string.Empty;

            double Web = 0;
            double Flange = 0;
            double LipWidth = 0;
            double MaterialThickness = 0;
            var sectionTypeString = "C";

            // Each failed read returns at once and leaves the output empty. The indices must stay
            // in step with RegisterInputParams.
            if (!DA.GetData(0, ref name))
                return;
            if (!DA.GetData(1, ref Web))
                return;
            if (!DA.GetData(2, ref Flange))
                return;
            if (!DA.GetData(3, ref LipWidth))
                return;
            if (!DA.GetData(4, ref MaterialThickness))
                return;
            if (!DA.GetData(5, ref sectionTypeString))
                return;
            StudSection sectionType;
            try
            {
                // Enum.Parse is case-sensitive and accepts a member name or an integer string, so
                // lowercase "c" fails here.
                sectionType = (StudSection)Enum.Parse(typeof(StudSection), sectionTypeString);
            }
            catch
            {
                // Any parse exception lands here, including one for null or empty text, and the
                // error quotes the text that failed.
                string message = String.Format(
                    "Unable to parse section type '{0}'. Valid values are: 'C' = Lipped/Stud (Default), 'U' = Unlipped/Track, 'R' = Ribbed",
                    sectionTypeString);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message);
                return;
            }
            // The units are read from the active project at solve time and passed alongside the
            // four raw dimensions. No unit conversion happens in this method.
            var lengthUnits = RenraNexProject.ActiveProject.LengthUnits;
            var memberType = new StudMemberType(Web, Flange, LipWidth, MaterialThickness, lengthUnits, sectionType);
            // An empty name leaves whatever name the StudMemberType constructor assigned.
            if (name != string.Empty)
                memberType.Name = name;

            DA.SetData(0, new GH_MemberType(memberType));

        }

        #endregion

        protected override Bitmap Icon => RenraNexGHResources.CreateStudMemberType;

        public override Guid ComponentGuid => new Guid("1b645396-8ffe-475b-bed2-54ba5811cbd7");



    }
}
