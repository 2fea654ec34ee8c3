using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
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

namespace RenraNexGH.Structures.Modify
{
    /// <summary>
    /// Modify a structure by transforming members
    /// </summary>
    public class TransformMembers_Component_OBSOLETE : STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the TransformMembers_Component_OBSOLETE class.
        /// </summary>
        public TransformMembers_Component_OBSOLETE() : base("Transform Members", "XMem", "Transform Members in a structure", "RenraNex", "05_Structures") { }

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
            pManager.AddTransformParameter("Transform", "X", "Transform", GH_ParamAccess.item);
            pManager.AddParameter(new RenraNex.GH.Core.Params.Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
            // The condition is optional. When it is left unset, SolveInstance falls back to a
            // TrueCondition, so every member is transformed.
            pManager[2].Optional = true;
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
            RenraNex.GH.Core.Params.GH_Structure GH_Structure = new RenraNex.GH.Core.Params.GH_Structure();
            // The structure and the transform are both required. If either is missing, the
            // component returns without setting any output.
            if (!DA.GetData(0, ref GH_Structure)) { return; }

            global::Rhino.Geometry.Transform rhTransform = new global::Rhino.Geometry.Transform();
            if (!DA.GetData(1, ref rhTransform)) { return; }

            RenraNex.GH.Core.Params.GH_Condition<Member> condition = new RenraNex.GH.Core.Params.GH_Condition<Member>();
            DA.GetData(2, ref condition);

            // The change is applied to a duplicate, so the incoming structure, which other
            // components may still hold, is not altered.
            RenraNex.Structures.Structure structure = GH_Structure.Value.Duplicate();
            Transform transform = rhTransform.ToStudioTransform();
            // An unset optional input leaves the condition without a value. The null-coalescing
            // fallback then selects all members.
            ICondition<Member> useCondition = condition?.Value ?? new TrueCondition<Member>();

            Change<Structure> transformChange = new RenraNex.Structures.Changes.TransformMembers(transform, useCondition);
            transformChange.Apply(structure);
            // Regenerate runs after the change so that data derived from member geometry reflects
            // the moved members.
            structure.Regenerate();

            DA.SetData(0, new RenraNex.GH.Core.Params.GH_Structure(structure));
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("1EDA89C4-8E31-43E7-BC1D-10EFCAA556B3");
    }
}
