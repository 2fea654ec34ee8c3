using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using System.Linq;
using RenraNex.Characteristics.Orientations;
using RenraNex.Characteristics.Orientations.Members;
using RenraNex.Commands;
using RenraNex.Comparers.Members;
using RenraNex.Connections;
using RenraNex.Delete.Executers;
using RenraNex.Drawing;
using RenraNex.Drawing.Connections;
using RenraNex.Drawing.Connections.Locators;
using RenraNex.Drawing.UserAttributes.Locators;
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
using RenraNex.Structures.Removed;
using RenraNex.Themes;
using RenraNexGH.ConnectionTypes;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Obsolete
{
    /// <summary>
    /// Add valid connections of a certain type to a structure
    /// </summary>
    public class AddConnectionsOfType_Component_OBSOLETE : STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the AddConnectionsOfType_Component_OBSOLETE class.
        /// </summary>
        public AddConnectionsOfType_Component_OBSOLETE() : base("Add Connections Of Type", "AddCT", "Generate and add valid connections of a certain connection type to a structure", "RenraNex", "05_Structures") { }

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
            pManager.AddParameter(new RenraNex.GH.Core.Params.ConnectionType_Param(), "Connection Type", "CT", "Connection type to generate and add to structure", GH_ParamAccess.item);
            // Both tolerances default to 0.01, matching the initial values of the locals. An unset
            // input therefore behaves the same either way.
            pManager.AddNumberParameter("Distance Tolerance", "DT", "Tolerance for distance constraints", GH_ParamAccess.item, 0.01);
            pManager.AddNumberParameter("Angular Tolerance", "AT", "Tolerance for angular constraints", GH_ParamAccess.item, 0.01);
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
            RenraNex.GH.Core.Params.GH_ConnectionType connectionType = new RenraNex.GH.Core.Params.GH_ConnectionType();
            double distanceTolerance = 0.01;
            double angularTolerance = 0.01;

            // The structure and the connection type are required. Missing either stops the solve
            // with no output.
            if (!DA.GetData(0, ref structure)) { return; }
            if (!DA.GetData(1, ref connectionType)) { return; }

            // The tolerances are optional reads. A failed read keeps the 0.01 defaults.
            DA.GetData(2, ref distanceTolerance);
            DA.GetData(3, ref angularTolerance);

            // Connections are added to a duplicate, so the input structure is left without the new
            // connections.
            RenraNex.Structures.Structure newStructure = structure.Value.Duplicate();

            Change<Structure> addConnections = 
                new RenraNex.Structures.Changes.ConnectMembers(connectionType.Value, distanceTolerance, angularTolerance);
            addConnections.Apply(newStructure);
            // Regenerate runs after connecting so that the structure reflects the added
            // connections.
            newStructure.Regenerate();

            DA.SetData(0, new RenraNex.GH.Core.Params.GH_Structure(newStructure));
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("59DD3C2D-7F13-4661-8F4E-BA0A6E75A220");
    }
}
