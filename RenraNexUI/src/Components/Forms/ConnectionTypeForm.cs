/*
 * Edits a connection type's name, color and length units, binding the name, color and id controls
 * straight to the connection type set as DataContext. GetModifiedObject writes the control values
 * onto that same object and returns it.
 */
using Eto.Forms;
using Eto.Wpf;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.UI;
using RenraNex.Connections;
using RenraNexUI.Components.Lists;
using RenraNexUI.ViewModels;
using System;
using System.Linq;
using System.Text;

namespace RenraNexUI.Components.Forms
{
    public class ConnectionTypeForm : SFObjectForm
    {
        public TableLayout Layout { get; set; }

        private readonly TextBox NameTextBox = new TextBox();
        private readonly Eto.Forms.ColorPicker ColorPicker = new Eto.Forms.ColorPicker(); 
        private readonly DropDown UnitsDropDown = new DropDown();
        private readonly TextBox IdTextBox = new TextBox() { ReadOnly = true };

        public ConnectionTypeForm(BaseViewModel vm, ConnectionType connectionType) : base(connectionType)
        {
            DataContext = connectionType;

            NameTextBox.TextBinding.BindDataContext<ConnectionType>(ct => ct.Name);
            ColorPicker.BindDataContext(c => c.Value, Binding.Property<ConnectionType, System.Drawing.Color>(ct => ct.Color).Convert(
                c => new Eto.Drawing.Color(c.R / 255f, c.G / 255f, c.B / 255f)));

            // The dropdown lists enum names, and the current unit's index in that list becomes the
            // selection; GetModifiedObject turns the index back through Enum.GetValues, which
            // relies on GetNames and GetValues listing members in the same order.
            var units = Enum.GetNames(typeof(LengthUnits)).ToList();
            UnitsDropDown.Bind(dd => dd.DataStore, units, ui => ui.ToList());
            UnitsDropDown.SelectedIndex = units.IndexOf(connectionType.LengthUnits.ToString());

            IdTextBox.TextBinding.BindDataContext<ConnectionType>(ct => ct.Id.ToString());

            Layout = new TableLayout
            {
                Spacing = new Eto.Drawing.Size(5, 5),
                Rows =
                {
                    new TableRow(new Label { Text = "Name:"}, NameTextBox),
                    new TableRow(new Label { Text = "Color:"}, ColorPicker),
                    new TableRow(new Label { Text = "LengthUnits:"}, UnitsDropDown),
                    new TableRow(new Label { Text = "Id:" }, IdTextBox),
                }
            };

            Content = Layout;
        }

        public override RenraNex.Projects.RenraNexObject GetModifiedObject()
        {
            // Unlike AssemblyForm, this writes onto the bound object itself, so the caller's
            // connection type changes even before the return value is used.
            var connectionType = DataContext as ConnectionType;
            connectionType.Name = NameTextBox.Text;
            connectionType.Color = ColorPicker.Value.ToSD();
            var unitsList = Enum.GetValues(typeof(LengthUnits));
            // A SelectedIndex of -1, with nothing selected, would make GetValue throw rather than
            // fall back to a unit.
            connectionType.LengthUnits = (LengthUnits)unitsList.GetValue(UnitsDropDown.SelectedIndex);

            return connectionType;
        }
    }
}
