/*
 * Orders a structure's members into kit data for fabrication. SolveInstance gathers a structure,
 * two member conditions and a health check, and requires the check to be a DisengagedRollers
 * check. It then builds a KitSorter from that check, using the two conditions as its ForceToTop
 * and Exclude rules. The sorter runs on the result of Duplicate, and the KitData it returns is
 * wrapped for output, while a null result is reported as an error.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Params;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using RenraNex.Members;
using RenraNex.Stud.IO.Export.Ordering;
using RenraNex.Stud.IO.Export.Ordering.State;
using RenraNex.Utility.QC.Assembly;
using RenraNex.Stud.QC.WebRemovals;

namespace RenraNexGH.IO
{
    public class KitOrderer_Component : STUDIOLicensedComponent
    {
        public KitOrderer_Component() : base("Kit Orderer", "Kit", "Order structure members for kit fabrication", "RenraNex", "06_IO")
        {
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quarternary; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure to optimize", GH_ParamAccess.item);
            // Input 1 feeds the sorter's ForceToTop rule and input 2 its Exclude rule.
            pManager.AddParameter(new Condition_Param<Member>(), "Force Top Member Condition", "T", "Members that meet this condition will not be included in a bottom run.", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Member>(), "Exclude Member Condition", "X", "Members that meet this condition will be excluded from the sorting process.", GH_ParamAccess.item);
            pManager.AddParameter(new HealthCheck_Param(), "Roller Check", "R", "Optional roller check", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new KitData_Param(), "Kit", "K", "Kit data", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure ghStructure = new GH_Structure();
            GH_Condition<Member> forceTopCondition = new GH_Condition<Member>();
            GH_Condition<Member> excludeCondition = new GH_Condition<Member>();
            GH_HealthCheck rollerCheck = new GH_HealthCheck();

            // Inputs 0 to 2 end the solve with no output if they cannot be read. Input 3 is read
            // without checking the return value, so a missing roller check reaches the type test
            // below.
            if (!DA.GetData(0, ref ghStructure)) return;
            if (!DA.GetData(1, ref forceTopCondition)) return;
            if (!DA.GetData(2, ref excludeCondition)) return;
            DA.GetData(3, ref rollerCheck);

            // HealthChecks
            if (rollerCheck?.Value is not DisengagedRollers dr)
            {
                // A null wrapper, a null value, or a check of any other type ends the solve with
                // this error, and no kit is output.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Roller check is not a DisengagedRollers check.");
                return;
            }

            // When a condition's value is null, FalseCondition is used instead, so no member is
            // forced to the top run and none is excluded.
            var sorter = new KitSorter(dr)
            {
                ForceToTop = forceTopCondition.Value ?? new FalseCondition<Member>(),
                Exclude = excludeCondition.Value ?? new FalseCondition<Member>()
            };

            // The sorter is handed the result of Duplicate, not the input's own structure object.
            // The duplicate's name is also used in the error below.
            var structure = ghStructure.Value.Duplicate();

            KitData kit = sorter.Execute(structure);

            // A null kit means the sorter produced no result for this structure. The error names
            // the structure, and output 0 stays empty.
            if (kit == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Could not create a valid kit for structure {structure.Name}.");
                return;
            }

            DA.SetData(0, new GH_KitData(kit));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("983496BC-8A98-43FE-959C-13C7BFE11366");
    }
}
