/*
 * Edits a connection type's name, colour and length units, and shows its id read-only. The data
 * context is the connection type itself, bound as the concrete ConnectionType rather than through
 * the view model. GetModifiedObject writes the control values straight back into that same
 * instance and returns it, instead of working on a copy.
 */
using Eto.Drawing;
using Eto.Forms;
using RenraNex.Connections;
using RenraNex.UI.Components.Forms;
using RenraNex.UI.ViewModels;
using RenraNex.Projects;
using STUDIO.Core.Geometry.Units;
using System;
using System.Linq;

namespace RenraNex.UI.Components.Forms
{
    public class ConnectionTypeForm : SFObjectForm
    {
        public TableLayout Layout { get; set; }

        private readonly TextBox NameTextBox = new TextBox();
        private readonly ColorPicker ColorPicker = new ColorPicker();
        private readonly DropDown UnitsDropDown = new DropDown();
        private readonly TextBox IdTextBox = new TextBox { ReadOnly = true };

        public ConnectionTypeForm(IPlatformViewModel vm, IConnectionType connectionType) : base(connectionType)
        {
            DataContext = connectionType;
            NameTextBox.TextBinding.BindDataContext<ConnectionType>(ct => ct.Name);
            ColorPicker.BindDataContext(
                c => c.Value,
                Binding.Property((ConnectionType ct) => ct.Color)
                    .Convert(c => new Color((float)c.R / 255, (float)c.G / 255, (float)c.B / 255, 1f), null));
            // The dropdown lists enum names; the index of the current unit's name picks the
            // initial entry.
            var units = Enum.GetNames(typeof(LengthUnits)).ToList();
            UnitsDropDown.Bind(dd => dd.DataStore, units, ui => ui.ToList());
            UnitsDropDown.SelectedIndex = units.IndexOf(connectionType.LengthUnits.ToString());
            IdTextBox.TextBinding.BindDataContext<ConnectionType>(ct => ct.Id.ToString());

            var tableLayout = new TableLayout
            {
                Spacing = new Size(5, 5),
                Rows =
                {
                    new TableRow(new Label { Text = "Name:" }, NameTextBox),
                    new TableRow(new Label { Text = "Color:" }, ColorPicker),
                    new TableRow(new Label { Text = "LengthUnits:" }, UnitsDropDown),
                    new TableRow(new Label { Text = "Id:" }, IdTextBox)
                }
            };

            Layout = tableLayout;
            Content = Layout;
        }

        public override IRenraNexObject GetModifiedObject()
        {
            var connectionType = DataContext as ConnectionType;
            connectionType.Name = NameTextBox.Text;
            connectionType.Color = ColorPicker.Value.ToSD();
            var units = Enum.GetValues(typeof(LengthUnits));
            // Maps the selected index back through Enum.GetValues. This works because GetNames and
            // GetValues list members in the same order, so index 2 names and yields the same unit.
            connectionType.LengthUnits = (LengthUnits)units.GetValue(UnitsDropDown.SelectedIndex);
            return connectionType;
        }
    }
}
