/*
 * Gathers the parts of an extendable stud detail into one ExtendableDetailSetup value for other
 * components to use. It reads a connection type, a member type and a geometry, plus an optional
 * member condition, axis adjuster and reverse flag. The geometry is converted to an intersector,
 * and both types are checked to be their stud-specific subclasses before building the setup. Any
 * failed step ends the solve without setting output. Unlike the change components, it derives
 * directly from the licensed base and uses fixed input indices 0 to 5.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace RenraNexGH.Structures.Extenda
{
    public class CreateExtendableDetailSetup_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public CreateExtendableDetailSetup_Component() : base("Create Extendable Detail Setup", "ExSetup", "Create a setup for an extendable stud detail", "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.ConnectionType_Param(), "Connection Type", "CT", "Extenadable connection type", GH_ParamAccess.item);
            pManager.AddParameter(new RenraNex.GH.Core.Params.MemberType_Param(), "Member Type", "MT", "MemberType for extension members", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Geometry", "G", "Point, curve, or plane used to split", GH_ParamAccess.item);
            pManager.AddParameter(new RenraNex.GH.Core.Params.Condition_Param<RenraNex.Members.Member>(), "Member Condition", "C", "Optional member condition", GH_ParamAccess.item);
            pManager.AddParameter(new RenraNex.GH.Core.Params.StudExtendableAxisAdjuster_Param(), "Axis Adjuster", "AA", "Optional axis adjuster for the extension", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Reverse", "R", "Reverse the direction of the extension", GH_ParamAccess.item, false);

            // Condition, axis adjuster and reverse are optional. Connection type, member type and
            // geometry are required.
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.ExtendableDetailSetup_Param(), "Extendable Detail Setup", "S", "Extendable Detail Setup", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            RenraNex.GH.Core.Params.GH_ConnectionType extendableType = new RenraNex.GH.Core.Params.GH_ConnectionType();
            RenraNex.GH.Core.Params.GH_MemberType memberType = new RenraNex.GH.Core.Params.GH_MemberType();
            object? geometry = null;
            RenraNex.GH.Core.Params.GH_Condition<RenraNex.Members.Member> memberCondition = new RenraNex.GH.Core.Params.GH_Condition<RenraNex.Members.Member>();
            RenraNex.GH.Core.Params.GH_StudExtendableAxisAdjuster axisAdjuster = new RenraNex.GH.Core.Params.GH_StudExtendableAxisAdjuster();
            bool reverse = false;

            // If any of the three required inputs is missing, the solve ends silently with no
            // output and no message.
            if (!DA.GetData(0, ref extendableType)) return;
            if (!DA.GetData(1, ref memberType)) return;
            if (!DA.GetData(2, ref geometry)) return;
            DA.GetData(3, ref memberCondition);
            DA.GetData(4, ref axisAdjuster);
            DA.GetData(5, ref reverse);

            // The geometry comes in as an untyped object and must convert to a point, curve, plane
            // or box intersector. Failure is reported as an error, not a warning.
            if (!RenraNex.GH.Core.Utilities.IntersectorConverter.TryConvert(geometry, out var intersector))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The provided geometry was not a valid intersector.");
                return;
            }

            // The as-cast followed by is not covers both a null value and a member type that is
            // not a stud member type. Either case gives a warning and no output.
            if ((memberType?.Value as RenraNex.Stud.MemberTypes.StudMemberType) is not RenraNex.Stud.MemberTypes.StudMemberType stdMemberType)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Member Type must be a Stud Member Type");
                return;
            }

            // The same check applies to the connection type, which must be a stud extendable
            // connection type.
            if ((extendableType?.Value as RenraNex.Stud.ConnectionTypes.Extendable.StudExtendableConnectionType) is not RenraNex.Stud.ConnectionTypes.Extendable.StudExtendableConnectionType stdExtendableType)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Connection Type must be a Stud Extendable Connection Type");
                return;
            }

            // An unconnected condition becomes TrueCondition, so every member qualifies.
            var condition = memberCondition?.Value ?? new STUDIO.Core.Conditions.Primitives.TrueCondition<RenraNex.Members.Member>();
            // No fallback is applied to the adjuster. The setup gets whatever value was read,
            // which may be null.
            var adjuster = axisAdjuster?.Value;

            var setup = new RenraNex.Stud.Functions.AddExtendableDetails.ExtendableDetailSetup(
                stdExtendableType,
                stdMemberType,
                intersector,
                condition,
                adjuster,
                reverse
            );

            // The setup is wrapped in its Grasshopper goo type so it can flow through
            // ExtendableDetailSetup_Param.
            DA.SetData(0, new RenraNex.GH.Core.Params.GH_ExtendableDetailSetup(setup));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("C33D5C8C-4BB6-413E-9CFD-D1055DC4BBB6");
    }
}
