/*
 * Copies a structure and builds a ModifyConnections change from optional property inputs. It
 * applies that change to the connections that pass a condition, regenerates the copy and outputs
 * it. Only the structure is required. Each other property reaches the change as null when its
 * input is unconnected, and the condition falls back to one that accepts every connection. Working
 * on a duplicate leaves the incoming structure unchanged.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using RenraNex.Commands;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using System;
using System.Drawing;

namespace RenraNexGH.Obsolete
{
    public class ModifyConnections_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public ModifyConnections_Component_OBSOLETE() : base("Modify Connections", "ModCon", "Modify properties of connections in a structure", "RenraNex", "05_Structures") { }
        public override GH_Exposure Exposure => GH_Exposure.hidden | GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name for member", GH_ParamAccess.item);
            pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Connection type for this connection.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Invert Connection", "I", "Invert priorities of connection", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance Tolerance", "DT", "Tolerance used for distance calculations", GH_ParamAccess.item);
            pManager.AddNumberParameter("Angular Tolerance", "AT", "Tolerance used for angular calculations", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);

            // Inputs 1 to 6 register no default values, so an unconnected input leaves its local
            // at its initial value.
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
            GH_Structure? structGoo = new GH_Structure();
            string? name = null;
            GH_ConnectionType? conTypeGoo = null;
            // Nullable locals keep an unconnected input distinct from a real false or zero,
            // because the change receives null rather than a value.
            bool? invert = null;
            double? distTol = null;
            double? angTol = null;
            // If input 6 is unconnected, this goo keeps its initial state, and the null-coalescing
            // below supplies a condition when its Value is null.
            GH_Condition<Connection> conditionCom = new GH_Condition<Connection>();

            if (!DA.GetData(0, ref structGoo)) return;
            DA.GetData(1, ref name);
            DA.GetData(2, ref conTypeGoo);
            DA.GetData(3, ref invert);
            DA.GetData(4, ref distTol);
            DA.GetData(5, ref angTol);
            DA.GetData(6, ref conditionCom);

            ModifyConnections change = new ModifyConnections()
            {
                Condition = conditionCom?.Value ?? new TrueCondition<Connection>(),
                Name = name,
                ConnectionType = conTypeGoo?.Value,
                InvertPriority = invert,
                DistanceTolerance = distTol,
                AngularTolerance = angTol
            };

            // Duplicating before Apply means the modification lands on a copy, and the structure
            // object passed in from upstream is not altered.
            Structure? structure = structGoo.Value.Duplicate();
            change.Apply(structure);
            // Regenerate runs after Apply, so it works on the copy that already holds the modified
            // connection settings.
            structure.Regenerate();

            DA.SetData(0, new GH_Structure(structure));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("447B9838-9692-43F5-93ED-B79C7372CB73");
    }
}
