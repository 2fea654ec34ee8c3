/*
 * Grasshopper component that applies one set of optional edits to the connections of a structure.
 * SolveInstance reads the structure and up to six optional inputs and packs them into a
 * ModifyConnections object. It runs that object on the structure returned by DuplicateStructure,
 * calls Regenerate on it, and outputs it wrapped in a new GH_Structure. Empty inputs keep their
 * null starting values, so ModifyConnections receives null for those properties, and a missing
 * condition is replaced with a TrueCondition.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;

namespace RenraNexGH.Structures.Modify
{
    public class ModifyConnections_Component : STUDIOLicensedComponent
    {
        public ModifyConnections_Component() : base(
            "Modify Connections", 
            "ModCon", 
            "Modify properties of connections in a structure",
            "RenraNex", 
            "05_Structures")
        {
            
        }
        /// <summary>
        /// Puts the component in the secondary group of the 05_Structures subcategory.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// The order of the AddParameter calls sets the input indices 0 to 6 that SolveInstance
        /// reads, so adding or reordering inputs must also change those indices. Each
        /// pManager[n].Optional line applies to the input added just before it.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name for member", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Connection type for this connection.", GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddBooleanParameter("Invert Connection", "I", "Invert priorities of connection", GH_ParamAccess.item);
            pManager[3].Optional = true;
            pManager.AddNumberParameter("Distance Tolerance", "DT", "Tolerance used for distance calculations", GH_ParamAccess.item);
            pManager[4].Optional = true;
            pManager.AddNumberParameter("Angular Tolerance", "AT", "Tolerance used for angular calculations", GH_ParamAccess.item);
            pManager[5].Optional = true;
            pManager.AddParameter(new Condition_Param<Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
            pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Only the structure is required. The nullable locals start as null and keep that
            // value when their inputs carry no data.
            GH_Structure ghStructure = new GH_Structure();
            string? name = null;
            GH_ConnectionType? ghConnectionType = null;
            bool? invertPriority = null;
            double? distanceTolerance = null;
            double? angularTolerance = null;
            GH_Condition<Connection> ghCondition = new GH_Condition<Connection>();

            // With no structure the solve returns early and the output stays empty. The optional
            // reads below ignore their return values.
            if (!DA.GetData(0, ref ghStructure)) return; 
            DA.GetData(1, ref name);
            DA.GetData(2, ref ghConnectionType);
            DA.GetData(3, ref invertPriority);
            DA.GetData(4, ref distanceTolerance);
            DA.GetData(5, ref angularTolerance);
            DA.GetData(6, ref ghCondition);

            // ghConnectionType?.Value gives null when no connection type arrived. The condition
            // falls back to a TrueCondition when the condition wrapper's Value is null.
            var modifyConn = new ModifyConnections()
            {
                Condition = ghCondition.Value ?? new TrueCondition<Connection>(),
                Name = name,
                ConnectionType = ghConnectionType?.Value,
                InvertPriority = invertPriority,
                DistanceTolerance = distanceTolerance,
                AngularTolerance = angularTolerance
            };

            // Execute and Regenerate work on the object DuplicateStructure returns, not on
            // ghStructure.Value itself.
            var structure = ghStructure.Value.DuplicateStructure();
            
            modifyConn.Execute(structure);
            // Regenerate is called only after Execute has applied every edit.
            structure.Regenerate();

            DA.SetData(0, new GH_Structure(structure));
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID, so changing it
        /// stops existing files from finding the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("447B9838-9692-43F5-93ED-B79C7372CB73");
    }
}
