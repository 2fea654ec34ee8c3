/*
 * Shows a drop-down for choosing how members are coloured and keeps it in step with the view
 * model's user settings in both directions. A new selection stores a fresh settings object on the
 * view model and saves it. A change to the view model's settings moves the drop-down to the stored
 * option. The view model subscription is removed when the panel unloads.
 */
using Eto.Forms;
using RenraNexUI.Utilities;
using RenraNexUI.ViewModels;
using System;
using System.ComponentModel;
using static RenraNexUI.Utilities.ColorBy;

namespace RenraNexUI.Components
{
  public class UserSettingsPanel : Panel
  {
    BaseViewModel viewModel;
    DropDown colorBySelection;

    public UserSettingsPanel(BaseViewModel vm)
    {
      viewModel = vm;
      DataContext = viewModel;
      viewModel.PropertyChanged += ViewModel_PropertyChanged;

      Label colorByLabel = new Label { Text = "Color Members By: " };
      // The handlers cast between drop-down index and enum value, which matches only while the
      // values run 0, 1, 2 and so on without gaps.
      string[] colorByOptions = Enum.GetNames(typeof(ColorByOptions));

      colorBySelection = new DropDown { DataStore = colorByOptions, SelectedIndex = 0 };
      colorBySelection.SelectedIndexChanged += ColorBySelection_SelectedIndexChanged;

      // Called after both handlers are attached, so any settings change it raises reaches the
      // drop-down.
      UserSettings.GetUserSettings(viewModel);

      TableLayout layout = new TableLayout
      {
        Padding = 5,
        Rows =
        {
          new TableRow(colorByLabel, colorBySelection)
        }
      };

      Content = layout;
      UnLoad += UserSettingsPanel_UnLoad;
    }

    private void UserSettingsPanel_UnLoad(object sender, EventArgs e)
    {
      viewModel.PropertyChanged -= ViewModel_PropertyChanged;
      UnLoad -= UserSettingsPanel_UnLoad;
    }

    private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case nameof(viewModel.UserSettings):
          // Example: a ColorMembersBy value of 2 selects the third option name.
          colorBySelection.SelectedIndex = (int)viewModel.UserSettings.ColorMembersBy;
          break;
      }
    }

    private void ColorBySelection_SelectedIndexChanged(object sender, EventArgs e)
    {
      // A fresh settings object is built with only ColorMembersBy set, and then saved.
      viewModel.UserSettings = new UserSettings { ColorMembersBy = (ColorByOptions)colorBySelection.SelectedIndex };
      UserSettings.SetUserSettings(viewModel);
    }
  }
}
