using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using RenraNex.Commands;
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
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Utility.NameGenerators;

namespace RenraNexGH.Structures.Modify
{
    /// <summary>
    /// Modify a structure by typifying member names
    /// </summary>
    public class TypifyNamesOfLikeMembers_Component_OBSOLETE : STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the TypifyNamesOfLikeMembers_Component_OBSOLETE class.
        /// </summary>
        public TypifyNamesOfLikeMembers_Component_OBSOLETE() : base("Typify Names Of Like Members", "TypNames", "Use the same name for members that are otherwise identical", "RenraNex", "05_Structures") { }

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
            // The default is 0. Any value of zero or less makes the comparer constructor receive
            // true, and the same value is stored in NumOfNameCharsToConsider.
            pManager.AddIntegerParameter("Number of Name Characters to Consider", "N", "Number of characters of member names to consider", GH_ParamAccess.item, 0);
            pManager[1].Optional = true;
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
            int numOfNameCharsToConsider = 0;

            // Only the structure is required. The character count keeps its default of 0 when
            // unset.
            if (!DA.GetData(0, ref structure)) { return; }

            DA.GetData(1, ref numOfNameCharsToConsider);

            // Names are rewritten on a duplicate, so the input structure keeps its original names.
            RenraNex.Structures.Structure newStructure = structure.Value.Duplicate();

            // The constructor flag depends only on the sign of the count. For example, N = 0 or N
            // = -2 both pass true, while N = 3 passes false. Assembly orientation always takes
            // part in the comparison here.
            IEqualityComparer<Member> equalityComparer = new MemberFabricationEqualityComparer(numOfNameCharsToConsider <= 0)
            {
                NumOfNameCharsToConsider = numOfNameCharsToConsider,
                ConsiderAssemblyOrientation = true
            };

            // The shared names assigned to each group of equal members come from a numerical
            // generator.
            INameGenerator nameGenerator = new NumericalNameGenerator();

            Change<Structure> typifyMemberNames = 
                new RenraNex.Structures.Changes.TypifyMemberNames(equalityComparer, nameGenerator);
            // Unlike the transform and connect components, no Regenerate call follows this change.
            typifyMemberNames.Apply(newStructure);

            DA.SetData(0, new RenraNex.GH.Core.Params.GH_Structure(newStructure));
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("aff13b11-f772-4304-bd5e-390b576a627a");
    }
}
