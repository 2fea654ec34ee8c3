/*
 * Hidden Grasshopper component that sets chosen properties on connections in a structure. Every
 * input except the structure is optional. Name, connection type, invert flag and the two
 * tolerances are read into locals that start as null and are passed to a ModifyConnection, so an
 * input that yields no data leaves its property null. The change is restricted by the connection
 * condition through When and wrapped in a ConnectionsProxy. It is applied to a duplicate of the
 * structure, which is regenerated before output.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Changes;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Obsolete
{
    public class ModifyConnections_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public ModifyConnections_Component_OBSOLETE()
          : base("Modify Connections", "ModCon",
              "Modify properties of connections in a structure",
              "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name for member", GH_ParamAccess.item);
            pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Connection type for this connection.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Invert Connection", "I", "Invert priorities of connection", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance Tolerance", "DT", "Tolerance used for distance calculations", GH_ParamAccess.item);
            pManager.AddNumberParameter("Angular Tolerance", "AT", "Tolerance used for angular calculations", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<RenraNex.Connections.Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
            // Inputs 1 to 6 are optional, so the solve goes on when any of them is missing; only
            // the structure at index 0 can stop it.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure ghStructure = new GH_Structure();
            // These locals start as null, so a failed read below leaves the matching
            // ModifyConnection property null instead of giving it a default value.
            string name = null;
            GH_ConnectionType ghConnectionType = null;
            bool? invertPriority = null;
            double? distanceTolerance = null;
            double? angularTolerance = null;
            // Unlike the other optional inputs, this one starts as an empty wrapper, so if no
            // condition is supplied, When still gets this wrapper's Value.
            GH_Condition<RenraNex.Connections.Connection> ghCondition = new GH_Condition<RenraNex.Connections.Connection>();

            if (!DA.GetData(0, ref ghStructure)) { return; }
            // None of these return values is checked; a failed read only leaves the local as it
            // was initialised above.
            DA.GetData(1, ref name);
            DA.GetData(2, ref ghConnectionType);
            DA.GetData(3, ref invertPriority);
            DA.GetData(4, ref distanceTolerance);
            DA.GetData(5, ref angularTolerance);
            DA.GetData(6, ref ghCondition);

            var connectionsProxy = new ConnectionsProxy(
                new RenraNex.Changes.Connections.ModifyConnection()
                {
                    Name = name,
                    ConnectionType = ghConnectionType?.Value,
                    InvertPriority = invertPriority,
                    DistanceTolerance = distanceTolerance,
                    AngularTolerance = angularTolerance
                }
                .When(ghCondition.Value)
            );

            // The proxy is applied to the duplicate and Regenerate runs afterwards, in the same
            // order as in InvertConnectionPriorities_Component_OBSOLETE.
            var structure = ghStructure.Value.Duplicate();
            connectionsProxy.Apply(structure);
            structure.Regenerate();

            DA.SetData(0, new GH_Structure(structure));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper matches saved components by this id, so it must stay the same for existing
        /// definitions to load.
        /// </summary>
        public override System.Guid ComponentGuid => new System.Guid("447B9838-9692-43F5-93ED-B79C7372CB73");
    }
}
