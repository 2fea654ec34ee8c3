/*
 * Builds a ConnectMembers change that generates connections of one connection type between
 * structure members. An optional member condition limits which members are considered, and
 * distance and angular tolerances are applied. GetChange reads the connection type at InOffset,
 * which is required, followed by three optional inputs. It returns null only when no connection
 * type is supplied.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.GH;
using RenraNex.Commands;
using RenraNex.Connections;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using System;
using System.Drawing;

namespace RenraNexGH.Structures.Changes
{
    public class ConnectMembers_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        public override Guid ComponentGuid => new Guid("de745989-399b-43a1-a09e-ea62fa25a23b");
        public ConnectMembers_Component() : base("Connect Members", "Connect", "Generate and add valid connections of a certain connection type between members in a structure", "RenraNex", "05_Structures")
        {
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Connection type to generate and add to structure", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "MC", "Condition to filter which members to consider for connections", GH_ParamAccess.item);
            // The 0.01 defaults here are repeated in the GetChange locals. Both must be changed
            // together, otherwise an unconnected input and a default input would produce different
            // tolerances.
            pManager.AddNumberParameter("Distance Tolerance", "DT", "Tolerance for distance constraints", GH_ParamAccess.item, 0.01);
            pManager.AddNumberParameter("Angular Tolerance", "AT", "Tolerance for angular constraints", GH_ParamAccess.item, 0.01);

            // The connection type at InOffset is the only input that is not marked optional.
            pManager[InOffset + 1].Optional = true;
            pManager[InOffset + 2].Optional = true; // default 0.01
            pManager[InOffset + 3].Optional = true; // default 0.01
        }

        protected override RenraNex.Commands.IChange<RenraNex.Structures.Structure> GetChange(IGH_DataAccess DA)
        {
            GH_ConnectionType connectionType = new GH_ConnectionType();
            double distanceTolerance = 0.01;
            double angularTolerance = 0.01;
            GH_Condition<Member> memberCondition = new GH_Condition<Member>();

            if (!DA.GetData(InOffset, ref connectionType))
            {
                return null; // connection type is required
            }

            // The three optional reads are not checked. When an input is absent, its local keeps
            // its initial value: the empty condition holder, or 0.01.
            DA.GetData(InOffset + 1, ref memberCondition);
            DA.GetData(InOffset + 2, ref distanceTolerance);
            DA.GetData(InOffset + 3, ref angularTolerance);

            // A supplied connection-type goo whose Value is null throws instead of quietly
            // creating a change with no type. A missing input never reaches this point, because of
            // the earlier null return.
            return new ConnectMembers(
                connectionType.Value ?? throw new InvalidOperationException("Connection type is null"),
                distanceTolerance,
                angularTolerance,
                memberCondition.Value);
        }
    }
}
