/*
 * Keeps a dropdown of the ColorBy.ColorByOptions names in step with the view model's
 * UserSettings.ColorMembersBy. Choosing an entry replaces UserSettings and saves it with
 * SetUserSettings. A PropertyChanged for UserSettings moves the dropdown to the matching index.
 */
using Eto.Forms;
using STUDIO.Core.Utility.Conversions;
using RenraNex.UI.Utilities;
using RenraNex.UI.ViewModels;
using System;
using System.ComponentModel;

namespace RenraNex.UI.Components
{
    public class UserSettingsPanel : Panel
    {
        private IPlatformViewModel viewModel;

        private DropDown colorBySelection;

        public UserSettingsPanel(IPlatformViewModel vm)
        {
            viewModel = vm;
            DataContext = viewModel;
            viewModel.PropertyChanged += ViewModel_PropertyChanged;

            Label lblColorBy = new Label() { Text = "Color Members By: " };
            // Dropdown index and enum value are converted by plain casts, so the mapping holds
            // only while the enum's values run 0, 1, 2 in declaration order.
            string[] colorByNames = Enum.GetNames(typeof(ColorBy.ColorByOptions));

            colorBySelection = new DropDown() { DataStore = colorByNames, SelectedIndex = 0 };
            colorBySelection.SelectedIndexChanged += ColorBySelection_SelectedIndexChanged;

            // Runs after both handlers are attached, so any UserSettings change it makes can reach
            // the dropdown.
            UserSettings.GetUserSettings(viewModel);

            TableLayout tableLayout = new TableLayout() { Padding = 5, Rows = { new TableRow(lblColorBy, colorBySelection) } };
            Content = tableLayout;

            UnLoad += UserSettingsPanel_UnLoad;
        }

        private void UserSettingsPanel_UnLoad(object sender, EventArgs e)
        {
            viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            UnLoad -= UserSettingsPanel_UnLoad;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(viewModel.UserSettings))
            {
                colorBySelection.SelectedIndex = (int)viewModel.UserSettings.ColorMembersBy;
            }
        }

        private void ColorBySelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new UserSettings is created with only ColorMembersBy set, so any other property
            // takes its default.
            viewModel.UserSettings = new UserSettings()
            {
                ColorMembersBy = (ColorBy.ColorByOptions)colorBySelection.SelectedIndex
            };

            UserSettings.SetUserSettings(viewModel);
        }
    }
}
