/*
 * Reads a name and a list of regions, unwraps each region and passes the values with the name to
 * MergeRegions_Processor.MergeRegions, then outputs the resulting structure wrapped as
 * GH_Structure. The order in which inputs are registered fixes the indices that SolveInstance
 * reads: index 0 is the name and index 1 is the region list.
 */
using Grasshopper.Kernel;
using Rhino.Collections;
using RenraNex.GH.Core.Params;
using RenraNex.Regions;
using RenraNex.Regions.Processors;
using RenraNex.Structures;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace RenraNexGH.Regions
{
    /// <summary>
    /// Component that takes a structure name and a list of regions.
    /// </summary>
    public class MergeRegions_Component : STUDIOLicensedComponent
    {
        public MergeRegions_Component() : base("Merge Regions",
                                          "MergeReg",
                                          "Merge regions to create a structure",
                                          "RenraNex",
                                          "04_Regions")



        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Reordering these registrations changes the input indices that the GetData and
        /// GetDataList calls in SolveInstance rely on.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The name is "Structure" when the input is left unconnected.
            pManager.AddTextParameter("Name", "N", "Name of structure", GH_ParamAccess.item, "Structure");
            pManager.AddParameter(new Region_Param(), "Regions", "R", "Regions", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Constraint-solved Structure", GH_ParamAccess.item);

        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            List<GH_Region> regions = new List<GH_Region>();

            // The return values are not checked. Missing regions leave the list empty instead of
            // ending the solve.
            DA.GetData(0, ref name);

            DA.GetDataList(1, regions);

            // Select is lazy, so each region's Value is read only as MergeRegions enumerates the
            // sequence. An empty list reaches the processor as an empty sequence.
            Structure structure = MergeRegions_Processor.MergeRegions(regions.Select(r => r.Value), name);
            DA.SetData(0, new GH_Structure(structure));
        }



        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("A79A5E93-62A8-4261-95DB-2342AA3DF7DC");
    }



}
