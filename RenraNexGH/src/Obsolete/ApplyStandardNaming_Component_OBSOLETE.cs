using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;
using RenraNex.Comparers.Members;
using RenraNex.Connections;
using RenraNex.Delete.Executers;
using RenraNex.Drawing;
using RenraNex.Members;
using RenraNex.Stud;
using RenraNex.Stud.Functions.Ops;
using RenraNex.Stud.Functions.Ops.Custom;
using RenraNex.Stud.Functions.OpSeriesPostProcessors;
using RenraNex.Stud.Functions.OpSeriesPreProcessors;
using RenraNex.Stud.Functions.PartGenerators;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using RenraNex.Structures.From;
using RenraNex.Themes;
using RenraNexGH.ConnectionTypes;
using RenraNex.Assemblies.Helpers;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Obsolete
{
    public class ApplyStandardNaming_Component_OBSOLETE : STUDIOLicensedComponent
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public ApplyStandardNaming_Component_OBSOLETE() : base("Apply Standard Naming", "StandardNames", "Orient and name members according to standard practice", "RenraNex", "05_Structures")
        {
        }

        /// <summary>
        /// Exposure override for this component.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Assembly Prefix", "P", "Add assembly name as prefix", GH_ParamAccess.item, false);
            // The cutoff defaults to 0.5 and is read into verticalCutoff.
            pManager.AddNumberParameter("Vertical Cutoff", "V", "Minimum dot product with vertical axis to be considered a vertical member", GH_ParamAccess.item, 0.5);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            RenraNex.GH.Core.Params.GH_Structure structure = new RenraNex.GH.Core.Params.GH_Structure();
            bool assemblyPrefix = false;
            double verticalCutoff = 0.5;

            if (!DA.GetData(0, ref structure)) { return; }

            DA.GetData(1, ref assemblyPrefix);
            DA.GetData(2, ref verticalCutoff);

            // Naming is applied to a duplicate, so the input structure keeps its names and
            // orientations.
            RenraNex.Structures.Structure newStructure = structure.Value.Duplicate();

            new MemberBestPracticizer(assemblyPrefix) { VerticalCutoff = verticalCutoff }.Apply(newStructure);

            DA.SetData(0, new RenraNex.GH.Core.Params.GH_Structure(newStructure));
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("E0B381B8-3B69-45AA-9222-494AEF9A27A1");
    }
}
