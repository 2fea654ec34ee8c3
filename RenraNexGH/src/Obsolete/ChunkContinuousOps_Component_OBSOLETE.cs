using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;
using System.Linq;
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
using RenraNex.Stud.Functions.OpSeriesPreProcessors.Abstract;
using RenraNex.Stud.Functions.OpSeriesPostProcessors.Abstract;

namespace RenraNexGH.Obsolete
{
    public class ChunkContinuousOps_Component_OBSOLETE : STUDIOLicensedComponent
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public ChunkContinuousOps_Component_OBSOLETE() : base("Chunk Continuous Ops", "ChunkOps", "Split continuous ops into chunks of a max size", "RenraNex", "05_Structures")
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
            pManager.AddParameter(new RenraNex.GH.Core.Params.Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
            pManager.AddTextParameter("Op Name", "N", "Op Name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Max Chunk Length", "L", "Max chunk length", GH_ParamAccess.item);
            pManager.AddNumberParameter("Chunk Gap", "G", "Gap between chunks", GH_ParamAccess.item);
            pManager.AddNumberParameter("Op Overlap", "O", "Op overlap", GH_ParamAccess.item);
            // Only the member condition is optional. The op name, length, gap and overlap have no
            // defaults, so a missing value ends the solve.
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
            RenraNex.GH.Core.Params.GH_Condition<Member> condition = new RenraNex.GH.Core.Params.GH_Condition<Member>();
            string opName = string.Empty;
            double maxLength = 0.0, gap = 0.0, overlap = 0.0;

            if (!DA.GetData(0, ref structure)) { return; }
            DA.GetData(1, ref condition);
            if (!DA.GetData(2, ref opName)) { return; }
            if (!DA.GetData(3, ref maxLength)) { return; }
            if (!DA.GetData(4, ref gap)) { return; }
            if (!DA.GetData(5, ref overlap)) { return; }

            var chunkPreProcessor = new RenraNex.Stud.Functions.OpSeriesPostProcessors.ChunkContinuousOpSeries(opName, maxLength, gap, overlap);
            // An unset condition falls back to a TrueCondition, so the ops of every member are
            // chunked.
            ICondition<Member> useCondition = condition?.Value ?? new TrueCondition<Member>();
            // Chunking mutates members of the duplicate, not of the incoming structure.
            RenraNex.Structures.Structure newStructure = structure.Value.Duplicate();

            // One processor instance is built once and applied to each member that passes the
            // condition's Check.
            foreach (Member member in newStructure.Members.Where(useCondition.Check))
            {
                chunkPreProcessor.Apply(member);
            }

            // No Regenerate call is made after chunking.
            DA.SetData(0, new RenraNex.GH.Core.Params.GH_Structure(newStructure));
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("FAB04F00-D508-41CE-900B-A1A4F17A69A9");
    }
}
