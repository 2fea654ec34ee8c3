/*
 * Builds a CSV table from members. Members are filtered by an optional condition, then passed to a
 * MemberSchedule that has the chosen columns, optional grouping and ordering comparers and a
 * length unit system. Only the Members input is required. Columns default to a five-field set,
 * units default to the active project's, and an unparsable unit name gives a warning instead of an
 * error. The schedule's CSV is wrapped for output.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Serialization;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Params;
using RenraNex.Members;
using RenraNex.IO.Export;
using RenraNex.Projects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Resources;
using Grasshopper.Kernel.Types;

namespace RenraNexGH.IO
{
    public class MemberSchedule_Component : STUDIOLicensedComponent
    {
        public MemberSchedule_Component() : base("Member Schedule", "Schedule",
            "Create a table of member data", "RenraNex", "06_IO")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Members", "M", "Members", GH_ParamAccess.list);
            pManager.AddTextParameter("Name", "N", "CSV Name", GH_ParamAccess.item, "Schedule");
            pManager[1].Optional = true;
            pManager.AddTextParameter("Columns", "C",
                "Table columns. Options: Part, Structure, Assembly, MemberType, Length, Quanitity, TotalLength",
                GH_ParamAccess.list);
            pManager[2].Optional = true;
            pManager.AddParameter(new Comparer_Param(), "Group Comparer", "G", "Comparer to use for grouping",
                GH_ParamAccess.item);
            pManager[3].Optional = true;
            pManager.AddParameter(new Comparer_Param(), "Order Comparer", "O", "Comparer to use for ordering",
                GH_ParamAccess.item);
            pManager[4].Optional = true;
            pManager.AddParameter(new Condition_Param(), "Filter", "F", "Condition used to filter members",
                GH_ParamAccess.item);
            pManager[5].Optional = true;
            pManager.AddTextParameter("LengthUnits", "L", "Length Units", GH_ParamAccess.item, string.Empty);
            pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSV_Param(), "CSV", "C", "CSV", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var members = new List<GH_Member>();
            // Matches the Name input's registered default, so the value is the same whether or not
            // the read succeeds.
            string name = "Schedule";
            List<string> columns = new List<string>();
            // These empty wrappers stay in place when the optional inputs are unconnected. Their
            // Value is then passed on as it is.
            GH_Comparer<Member> groupComparer = new GH_Comparer<Member>();
            GH_Comparer<Member> orderComparer = new GH_Comparer<Member>();
            GH_Condition<Member> gH_Condition = new GH_Condition<Member>();
            string units = string.Empty;
            // Only Members is required. The other reads ignore failure and keep the defaults set
            // above.
            if (!DA.GetDataList(0, members)) return;
            DA.GetData(1, ref name);
            DA.GetDataList(2, columns);
            DA.GetData(3, ref groupComparer);
            DA.GetData(4, ref orderComparer);
            DA.GetData(5, ref gH_Condition);
            DA.GetData(6, ref units);

            // With no columns given, five columns are used. Quantity and TotalLength, though
            // offered in the description, are left out.
            if (columns.Count == 0)
            {
                columns.AddRange(new List<string> {"Part", "Structure", "Assembly", "MemberType", "Length"});
            }

            var unitSystem = RenraNexProject.ActiveProject.LengthUnits;
            // An empty string keeps the project units. Otherwise the name is matched
            // case-insensitively against LengthUnits. On failure a warning names the input, and
            // the project units are used.
            if (!string.IsNullOrEmpty(units))
            {
                if (Enum.TryParse(units, true, out LengthUnits parsedUnits))
                    unitSystem = parsedUnits;
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                        $"Could not find a valid length unit with the name '{units}'. {unitSystem} will be used.");
            }
            // A missing filter wrapper or value falls back to a condition that accepts every
            // member.
            ICondition<Member> condition = gH_Condition?.Value ?? new TrueCondition<Member>();
            // Null members are dropped before Check runs, so the condition never gets null.
            var filteredMembers = members.Select(m => m.Value).Where(m => m != null && condition.Check(m)).ToList();
            var schedule =
                new MemberSchedule(name, unitSystem)
                {
                    GroupComparer = groupComparer?.Value,
                    OrderComparer = orderComparer?.Value
                };
            // Column names are passed as given, one call each, in input order.
            foreach (var column in columns)
                schedule.AddFieldByName(column);
            
            schedule.AddRange(filteredMembers);

            // The CSV is built only after the fields, comparers and members are all in place.
            DA.SetData(0, new GH_CSV(schedule.CreateCSV()));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("{5158CE48-9BE5-44E5-ADF7-0A28C8BC6103}");
    }
}
