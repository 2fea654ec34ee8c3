// Stand-in for Grasshopper (Grasshopper is not available here): the value list (a param whose value is a picked item).
using System.Globalization;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Special
{
    public class GH_ValueListItem
    {
        public GH_ValueListItem(string name, string expression)
        {
            Name = name;
            Expression = expression;
        }

        public string Name { get; set; }
        public string Expression { get; set; }
        public bool Selected { get; set; }

        /// <summary>The expression's value: quoted text, a number, a boolean, or else the text itself.</summary>
        public IGH_Goo Value
        {
            get
            {
                // Only literal values are read here, and any other expression stays text.
                // Grasshopper evaluates the expression, so 1+2 gives the text 1+2 in this stub but
                // the number 3 there.
                string e = (Expression ?? string.Empty).Trim();
                if (e.Length >= 2 && e[0] == '"' && e[e.Length - 1] == '"') return new GH_String(e.Substring(1, e.Length - 2));
                if (int.TryParse(e, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return new GH_Integer(i);
                if (double.TryParse(e, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return new GH_Number(d);
                if (bool.TryParse(e, out bool b)) return new GH_Boolean(b);
                return new GH_String(e);
            }
        }
    }

    public class GH_ValueList : GH_Param<IGH_Goo>
    {
        public GH_ValueList()
            : base(new GH_InstanceDescription("Value List", "List", "Provides a list of preset values to choose from", "Params", "Input"), GH_ParamAccess.list) { }

        public override Guid ComponentGuid => new Guid("00027467-0d24-4fa7-b178-8dc0ac5f42ec");

        public List<GH_ValueListItem> ListItems { get; } = new List<GH_ValueListItem>();
        public GH_ValueListMode ListMode { get; set; } = GH_ValueListMode.DropDown;

        /// <summary>The selected items; the first item when none is selected.</summary>
        public List<GH_ValueListItem> SelectedItems
        {
            get
            {
                var selected = ListItems.Where(i => i.Selected).ToList();
                if (selected.Count == 0 && ListItems.Count > 0) selected.Add(ListItems[0]);
                return ListMode == GH_ValueListMode.CheckList ? selected : selected.Take(1).ToList();
            }
        }

        public override void CollectData()
        {
            m_data.Clear();
            foreach (var item in SelectedItems) m_data.Append(item.Value, new GH_Path(0));
        }
    }
}
