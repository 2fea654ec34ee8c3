/*
 * Grasshopper component that adds connections of one connection type to a structure. It copies the
 * input structure, generates the valid connections of the chosen type using a distance tolerance
 * and an angular tolerance, and outputs the modified copy. The upstream structure is not changed,
 * because all work happens on the duplicate.
 */
using System;
using System.Drawing;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;

namespace RenraNexGH.Structures.Modify
{
    public class AddConnectionsOfType_Component : STUDIOLicensedComponent
    {
        public AddConnectionsOfType_Component() : base(
            "Add Connections Of Type",
            "AddCT",
            "Generate and add valid connections of a certain connection type to a structure",
            "RenraNex",
            "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Connection type to generate and add to structure", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance Tolerance", "DT", "Tolerance for distance constraints", GH_ParamAccess.item, 0.01);
            pManager.AddNumberParameter("Angular Tolerance", "AT", "Tolerance for angular constraints", GH_ParamAccess.item, 0.01);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Input variables
            var inputStructure = new GH_Structure();
            var inputType = new GH_ConnectionType();
            // These initial tolerances equal the defaults registered for inputs 2 and 3, so 0.01
            // is used whenever those inputs supply nothing else.
            double distanceTolerance = 0.01;
            double angularTolerance = 0.01;

            // Retrieve input data
            if (!DA.GetData(0, ref inputStructure)) return;
            // The structure and the connection type are both required; if either is missing the
            // solve ends with no output set.
            if (!DA.GetData(1, ref inputType)) return;
            // The results of the tolerance reads are ignored, because the initial values already
            // cover the case of no data.
            DA.GetData(2, ref distanceTolerance);
            DA.GetData(3, ref angularTolerance);

            // Process data
            Structure newStructure = inputStructure.Value.DuplicateStructure();
            // This mutates the duplicate made just above. Calling it on inputStructure.Value would
            // change the structure held by the upstream component as well.
            StructureHelpers.CreateAndAddValidConnectionsOfType(newStructure, inputType.Value, distanceTolerance, angularTolerance);
            
            // Return output
            DA.SetData(0, new GH_Structure(newStructure));
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper uses this GUID to find the component in saved definitions, so it must stay
        /// fixed once released.
        /// </summary>
        public override Guid ComponentGuid => new Guid("59DD3C2D-7F13-4661-8F4E-BA0A6E75A220");
    }
}
