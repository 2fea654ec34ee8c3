using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Params.Geometry;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Utilities;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Stud.ConnectionTypes.Extendable;
using RenraNex.Stud.Functions;
using RenraNex.Stud.MemberTypes;
using RenraNexGH.Structures.Modify;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using STUDIO.Core.Conditions;
using Member = RenraNex.Members.Member;

namespace RenraNexGH.Structures.Modify
{
    /// <summary>
    /// Takes a structure and returns a copy with extension details added along the given splitting
    /// geometry.
    /// </summary>
    public class AddExtensionDetail_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the AddExtensionDetail_Component class.
        /// </summary>
        public AddExtensionDetail_Component()
          : base("Add Extension Detail", "Extension", "Add Extension Detail", "RenraNex", "05_Structures")
        { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Extenadable connection type", GH_ParamAccess.list);
            pManager.AddParameter(new MemberType_Param(), "Member Type", "MT", "MemberType for extension members", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Geometry", "G", "Point, curve, or plane used to split", GH_ParamAccess.list);
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Optional member condition", GH_ParamAccess.list);
            // Index 4 is the member condition input; keep it in step if inputs are reordered.
            pManager[4].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure gH_Structure = new GH_Structure();
            List<GH_ConnectionType> connectionTypes = new List<GH_ConnectionType>();
            List<GH_MemberType> memberTypes = new List<GH_MemberType>();
            List<object> geometry = new List<object>();
            List<GH_Condition<Member>> gH_Conditions = new List<GH_Condition<Member>>();

            // The first four inputs are required: if any returns no data, the component stops
            // without output. The conditions input is optional, so its result is ignored.
            if (!DA.GetData(0, ref gH_Structure)) { return; }
            if (!DA.GetDataList(1, connectionTypes)) { return; }
            if (!DA.GetDataList(2, memberTypes)) { return; }
            if (!DA.GetDataList(3, geometry)) { return; }
            DA.GetDataList(4, gH_Conditions);

            // The input is duplicated so the extension details are added to a copy; the structure
            // held by the upstream parameter is never modified.
            var structure = gH_Structure?.Value?.DuplicateStructure();

            if (structure == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Structure was null");
                return;
            }

            List<IMemberIntersector> intersectors = new List<IMemberIntersector>();
            foreach (var g in geometry)
            {
                // Geometry that cannot be converted is skipped with a warning rather than
                // aborting, so the detail still runs with the remaining intersectors, possibly
                // none.
                if (IntersectorConverter.TryConvert(g, out var intersector))
                {
                    intersectors.Add(intersector);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some of the provided geometry were not valid intersectors.");
                }
            }

            List<StudMemberType> studMemberTypes = new List<StudMemberType>();
            foreach (var mt in memberTypes)
            {
                // Unlike geometry, one member type of the wrong kind (or null) stops the whole
                // solve with an error, because extension members must be stud member types.
                if (mt?.Value is not StudMemberType studMemberType)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Member Type must be a Stud Member Type");
                    return;
                }
                studMemberTypes.Add(studMemberType);
            }

            List<StudExtendableConnectionType> extendableConnectionTypes = new List<StudExtendableConnectionType>();
            foreach (var ct in connectionTypes)
            {
                // A single connection type that is not extendable, or is null, aborts the solve;
                // no partial list is passed on.
                if (ct?.Value is not StudExtendableConnectionType studExtendableConnectionType)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Connection Type must be a Stud Extendable Connection Type");
                    return;
                }
                extendableConnectionTypes.Add(studExtendableConnectionType);
            }

            // Null or non-condition values are dropped silently. With no conditions given, the
            // list is empty and is still passed to the setup.
            var conditions = gH_Conditions.Select(c => c.Value).OfType<ICondition<Member>>().ToList();

            var setup = AddExtendableDetailSetup.CreateFrom(extendableConnectionTypes, studMemberTypes, intersectors, conditions);
            var func = new AddExtendableDetail(setup);
            // Execute changes the duplicated structure in place, and that same instance is wrapped
            // for output.
            func.Execute(structure);
            DA.SetData(0, new GH_Structure(structure));
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Each component must have a unique Guid to identify it.
        /// It is vital this Guid doesn't change otherwise old ghx files
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid("2A71875B-5F8E-4097-ABC4-313F098508C1");
    }
}
