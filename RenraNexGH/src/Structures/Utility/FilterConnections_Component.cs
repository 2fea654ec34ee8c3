/*
 * Grasshopper component that returns the connections of a structure that satisfy a supplied
 * condition. SolveInstance reads the structure and a Connection condition, runs the condition's
 * Check against each connection in the structure's own order, and outputs every one that passes,
 * each wrapped in GH_Connection. It derives from GH_Component directly, not from
 * STUDIOLicensedComponent like the other components here.
 */
using System;
using Grasshopper.Kernel;
using RenraNex.IO;
using RenraNex.Structures;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using GH_IO.Serialization;
using System.Linq;
using System.Drawing.Printing;
using GH_IO.Types;
using STUDIO.GH.Components;
using System.Drawing;
using System.DirectoryServices;
using RenraNex.Members;
using System.Security.Policy;
using System.Security.Cryptography;
using STUDIO.Core.Objects;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Comparers;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.Core;
using RenraNex.Connections;
using static System.Collections.Specialized.BitVector32;
using static Grasshopper.GUI.GH_OptimiseUtil;

namespace RenraNexGH.Structures.Utility
{
    public class FilterConnections_Component : GH_Component
    {
        public FilterConnections_Component()
          : base("Filter Connections", "Filter",
              "Filter connections in a structure",
              "RenraNex", "05_Structures")
        { }

        /// <summary>
        /// Places the component in the third exposure group of the 05_Structures panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure to get object from", GH_ParamAccess.item);
            // The condition is generic over Connection, so only conditions built for connections
            // fit this input.
            pManager.AddParameter(new Condition_Param<Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Connection_Param(), "Connections", "C", "Connections", GH_ParamAccess.list);
        }

        /// <summary>
        /// Both inputs are required; if either is missing the solve returns and the output list
        /// stays empty.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure structure = new GH_Structure();
            GH_Condition<Connection> condition = new GH_Condition<Connection>();
            if (!DA.GetData(0, ref structure)) { return; }
            if (!DA.GetData(1, ref condition)) { return; }

            var cond = condition.Value;
            // Keeps connections whose Check returns true, in their original order; if none pass,
            // the output is an empty list rather than nothing.
            var connections = structure.Value.Connections.Where(c => cond.Check(c)).ToList();
            // Each result is wrapped separately so the output list lines up one to one with the
            // filtered connections.
            DA.SetDataList(0, connections.Select(c => new GH_Connection(c)));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Keep this GUID fixed so saved definitions still find the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("7A4CEC99-E754-4FFB-8128-B1457DD1FCBA");
    }
}
