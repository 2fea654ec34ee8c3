/*
 * Reads an optional name, a width and a height, rejects any dimension at or below zero, and
 * outputs a rib as a stud member type of section R wrapped for Grasshopper. Length units are taken
 * from the active project at each solve, so the same inputs can yield types in different units.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.Members;
using RenraNex.Stud.MemberTypes;
using System;
using GH_IO.Serialization;

namespace RenraNexGH.Members
{
    /// <summary>
    /// Builds a rib member type from a width and a material thickness, with an optional name.
    /// </summary>
    public class CreateRibMemberType_Component : STUDIOLicensedComponent
    {
        public CreateRibMemberType_Component() : base(
            name: "Create Rib Member Type",
            nickname: "Rib Type",
            description: "Create a rib member type",
            category: "RenraNex",
            subcategory: "01_Members")
        { }

        /// <summary>
        /// Places the component in the quarternary group of its subcategory panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name",
                                      "N",
                                      "Name of this member type",
                                      GH_ParamAccess.item,
                                      "");
            // Name defaults to an empty string, so an unnamed type can still be built.
            pManager[0].Optional = true;

            pManager.AddNumberParameter("Width",
                                        "W",
                                        "Width of rib",
                                        GH_ParamAccess.item);

            pManager.AddNumberParameter("Height",
                                        "H",
                                        "Height (material thickness) of rib",
                                        GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.MemberType_Param(), "MemberType", "MT", "Rib Member Type", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //Grasshopper Variables
            string name = "";
            double width = 0;
            double height = 0;

            //Get Data
            _ = DA.GetData(0, ref name);
            // A missing width or height ends the solve with no output and no message, unlike the
            // error raised below for non-positive values.
            if (!DA.GetData(1, ref width)) return;
            if (!DA.GetData(2, ref height)) return;

            //Validate Data
            if (width <= 0 || height <= 0)
            {
                // For example, a width of 0 or a height of -1 lands here, and no member type is
                // output for this solve.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Dimensions must be larger than 0");
                return;
            }

            //Build
            // The current rib type is the stud member type of section R (as the library's R350).
            var rib = new StudMemberType(width, height, 0, height, RenraNex.Projects.RenraNexProject.ActiveProject.LengthUnits, StudSection.R);
            // With the empty default the name is left as the constructor sets it.
            if (name != "") rib.Name = name;

            //Output
            DA.SetData(0, new RenraNex.GH.Core.Params.GH_MemberType(rib));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions find this component by this id, so it must not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("85DEB1F3-6CDA-4515-BB20-1F547745716B");
    }
}
