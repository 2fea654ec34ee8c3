/*
 * Builds one ExtendableDetailSetup from a connection type, a stud member type, split geometry, and
 * an optional member condition, axis adjuster and reverse flag. It outputs the setup wrapped for
 * the Add Extension Detail component. SolveInstance reads inputs by position, so their indices
 * follow the registration order. The geometry is converted into a member intersector. Both types
 * must be the stud-specific subtypes. Missing optional values are then filled with defaults before
 * the setup is constructed.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;

using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using STUDIO.GH.Params;

using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters;
using RenraNex.Stud.Functions.AddExtendableDetails;
using RenraNex.Stud.MemberTypes;
using RenraNex.Structures.Utilities;

using RenraNex.GH.Core.Utilities;


namespace RenraNex.GH.Structures.Extenda
{
    public class CreateExtendableDetailSetup_Component : STUDIOLicensedComponent
    {
        public CreateExtendableDetailSetup_Component()
          : base("Create Extendable Detail Setup", "ExSetup",
              "Create a setup for an extendable stud detail",
              "RenraNex", "05_Structures")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Extenadable connection type", GH_ParamAccess.item);
            pManager.AddParameter(new MemberType_Param(), "Member Type", "MT", "MemberType for extension members", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Geometry", "G", "Point, curve, or plane used to split", GH_ParamAccess.item);

            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Optional member condition", GH_ParamAccess.item);
            pManager.AddParameter(new StudExtendableAxisAdjuster_Param(), "Axis Adjuster", "AA", "Optional axis adjuster for the extension", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Reverse", "R", "Reverse the direction of the extension", GH_ParamAccess.item, false);


            // Indices 3 to 5 are condition, adjuster and reverse. Reordering the AddParameter
            // calls above would shift them, along with the indices used in SolveInstance.
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new ExtendableDetailSetup_Param(), "Extendable Detail Setup", "S", "Extendable Detail Setup", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var gh_Connection = new GH_ConnectionType();
            var gh_MemberType = new GH_MemberType();

            object gh_geometry = null;

            var gh_Condition = new GH_Condition<Member>();

            var gh_Adjuster = new GH_StudExtendableAxisAdjuster();
            bool reverse = false;

            // The first three inputs are required. If any is missing, the solve ends with no
            // output and no message.
            if (!DA.GetData(0, ref gh_Connection)) return;
            if (!DA.GetData(1, ref gh_MemberType)) return;
            if (!DA.GetData(2, ref gh_geometry)) return;

            // These results are ignored. An unset input leaves the local as initialised, so
            // reverse stays false.
            DA.GetData(3, ref gh_Condition);
            DA.GetData(4, ref gh_Adjuster);
            DA.GetData(5, ref reverse);


            IMemberIntersector memberIntersector;
            // A failed geometry conversion is reported as an error, while the two type mismatches
            // below are only warnings. Each of them stops the solve without output.
            if (!IntersectorConverter.TryConvert(gh_geometry, out memberIntersector))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The provided geometry was not a valid intersector.");
                return;
            }

            // `as` yields null for any member type that is not a StudMemberType, so a null value
            // and a wrong type both end in the same warning.
            var memberType = gh_MemberType?.Value as StudMemberType;
            if (memberType == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Member Type must be a Stud Member Type");
                return;
            }

            var connectionType = gh_Connection?.Value as Stud.ConnectionTypes.Extendable.StudExtendableConnectionType;
            if (connectionType == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Connection Type must be a Stud Extendable Connection Type");
                return;
            }

            // With no usable condition, a TrueCondition<Member> is used. The axis adjuster has no
            // fallback and may be passed on as null.
            var condition = gh_Condition?.Value ?? new TrueCondition<Member>();
            var axisAdjuster = gh_Adjuster?.Value;

            // Argument order follows the ExtendableDetailSetup constructor: connection type,
            // member type, intersector, condition, adjuster, reverse.
            var setup = new ExtendableDetailSetup(connectionType, memberType, memberIntersector, condition, axisAdjuster, reverse);
            DA.SetData(0, new GH_ExtendableDetailSetup(setup));
        }


        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Core.Resources.RenraNexGHResources.RenraNex_Red;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("C33D5C8C-4BB6-413E-9CFD-D1055DC4BBB6"); }
        }
    }
}
