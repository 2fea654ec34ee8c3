/*
 * When an entry is selected in the types list box, the code copies that asset from the active
 * project into a remote asset library. Action_Executed resolves the entry's Guid, class and name.
 * It then shows a modal dialog with a library-class drop-down and a "Save to Library" button. The
 * button runs Clone, which checks the chosen class, dispatches on AssetType to Clone<T>, refreshes
 * the type library and closes the dialog. Clone<T> fetches the library's assets for that class and
 * type through "GetAssets". It replaces any entry that has the same Id with the local asset and
 * posts the whole list back through "PutAssets".
 */
using Eto.Drawing;
using Eto.Forms;
using STUDIO.Core.DataStructures;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Machines;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.UI.Components.Forms;
using RenraNex.UI.ViewModels;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using Dialog = Eto.Forms.Dialog;
using STUDIO.Core.Utility.Interfaces;
using static RenraNex.Web.Api;
using RenraNex.Web;
using System.Text.Json;

namespace RenraNex.UI.Components.Commands
{
  /// <summary>
  /// Save current context menu action
  /// </summary>
  internal class SaveAssetContextMenu : BaseAssetContextMenu
  {
    /// <summary>
    /// Gets or sets the asset class value
    /// For saving cloned assets
    /// </summary>
    public DropDown AssetClassDropDown { get; set; }

    /// <summary>
    /// Creates the save asset context menu action
    /// </summary>
    /// <param name="viewModel"></param>
    /// <param name="typeLibrary"></param>
    /// <param name="contentListBox"></param>
    /// <param name="assetType"></param>
    public SaveAssetContextMenu(IPlatformViewModel viewModel, TypeLibrary typeLibrary, ListBox contentListBox, string assetType) : base(viewModel, typeLibrary, contentListBox, assetType)
    {

    }

    /// <inheritdoc/>
    public override void Action_Executed(object sender, EventArgs e)
    {
      // With no selection nothing happens; a key that is not a Guid string throws FormatException.
      if (TypesListBox.SelectedKey != null)
      {
        AssetId = new Guid(TypesListBox.SelectedKey);

        if (TypeLibrary.AssetClassMap.TryGetValue(AssetId, out AssetClass assetClass))
        {
          AssetClass = assetClass;
        }

        AssetName = (TypesListBox.SelectedValue as ListItem).Text;

        Dialog = new Dialog();
        // The last character of AssetType is dropped, so "MachineTypes" (length 12) becomes
        // Substring(0, 11) = "MachineType"; an empty AssetType would throw
        // ArgumentOutOfRangeException.
        Dialog.Title = $"Library - Save {AssetType.Substring(0, AssetType.Length - 1)}";
        ProgressBar = new ProgressBar { Height = 40, Visible = false, Indeterminate = true };

        // "Organization" is offered only when OrganizationInfo exists and admin is true;
        // SelectedIndex 0 makes "User" the default either way.
        if (ViewModel.OrganizationInfo != null && ViewModel.OrganizationInfo.admin)
        {
          AssetClassDropDown = new DropDown
          {
              DataStore = new[] { "User", "Organization" },
              SelectedIndex = 0
          };
        }
        else
        {
          AssetClassDropDown = new DropDown
          {
            DataStore = new[] { "User" },
            SelectedIndex = 0
          };
        }

        ActionButton = new Button { Text = "Save to Library" };

        ActionButton.Click += async (cloneSender, cloneArgs) =>
        {
          await Clone();
        };

        DynamicLayout formLayout = new DynamicLayout
        {
          Spacing = new Size(5, 5),
          Padding = new Padding(5),
        };

        formLayout.Rows.Add(new Label { Text = "Asset Library Class:" });
        formLayout.Rows.Add(AssetClassDropDown);
        formLayout.Rows.Add(ProgressBar);
        // The button sits in its own vertical and horizontal section, and passing true to Add lets
        // it stretch across the dialog's width.
        formLayout.BeginVertical(new Padding(5), new Size(5, 5), null, null);

        formLayout.BeginHorizontal();
        formLayout.Add(ActionButton, true);
        formLayout.EndHorizontal();

        formLayout.EndVertical();

        Dialog.Content = formLayout;

        Dialog.Shown += (sender1, e1) =>
        {
          // The dialog is centered on the primary screen using its size once it is shown.
          Dialog.Location = new Point(
              (int)Math.Round(Screen.PrimaryScreen.Bounds.Width / 2f - (Dialog.Size.Width / 2)),
              (int)Math.Round(Screen.PrimaryScreen.Bounds.Height / 2f - (Dialog.Size.Height / 2))
            );
          Dialog.Topmost = true;
        };

        Dialog.ShowModal();
      }
    }

    /// <summary>
    /// Returns false without any API call when the project has no table for T or the selected Id is
    /// not in it.
    /// </summary>
    private async System.Threading.Tasks.Task<bool> Clone<T>() where T : IRenraNexAsset
    {
      Table<T> table = RenraNexProject.ActiveProject.GetTable<T>();

      if (table == null)
      {
        return false;
      }

      // Get current
      if (!table.TryGet(AssetId, out T asset))
      {
        return false;
      }

      // Get all assets
      string readJsonString = JsonSerializer.Serialize(new {
          AssetClass = AssetClassDropDown.SelectedValue,
          AssetType = AssetType
      });

      // Removing the library entry with the same Id makes the Add below a replacement rather than
      // a duplicate; library [A, B, C] with local B' becomes [A, C, B'].
      List<T> readResult = (await Api.Post<T[]>(ApiType.TypeScriptApi, "GetAssets", readJsonString)).Where(a => a.Id != AssetId).ToList();

      // Append current
      readResult.Add(asset);

      // Write new list
      string putJsonString = JsonSerializer.Serialize(new
      {
          AssetClass = AssetClassDropDown.SelectedValue,
          AssetType = AssetType,
          Resource = readResult.ToArray()
      });

      // The bool returned by PutAssets becomes Clone's result.
      return await Api.Post<bool>(ApiType.TypeScriptApi, "PutAssets", putJsonString);
    }

    private async System.Threading.Tasks.Task<bool> Clone()
    {
      try
      {
        ProgressBar.Visible = true;
        ActionButton.Visible = false;

        if ((string)AssetClassDropDown.SelectedValue == "Global")
        {
          MessageBox.Show($"Global assets cannot be saved.", $"RenraNex Error", MessageBoxType.Error);

          ProgressBar.Visible = false;
          ActionButton.Visible = true;

          return false;
        }

        // Admin rights are checked again at save time, whatever options the drop-down was built
        // with.
        if ((string)AssetClassDropDown.SelectedValue == "Organization") 
        { 
          if (ViewModel.OrganizationInfo == null || !ViewModel.OrganizationInfo.admin)
          {
            MessageBox.Show($"User does not have write permissions for organization assets.", $"RenraNex Error", MessageBoxType.Error);

            ProgressBar.Visible = false;
            ActionButton.Visible = true;

            return false;
          }
        }

        // An AssetType outside the four cases leaves this false, but the refresh and close below
        // still run.
        bool writeResult = false;

        switch (AssetType)
        {
          case "MachineTypes":
            writeResult = await Clone<IMachine>();
            break;
          case "MemberTypes":
            writeResult = await Clone<IMemberType>();
            break;
          case "ConnectionTypes":
            writeResult = await Clone<RenraNex.Connections.ConnectionType>();
            break;
          case "Recipes":
            writeResult = await Clone<Recipe>();
            break;
        }

        // This runs even when Clone<T> returned false, so the dialog also closes then; only an
        // exception keeps it open.
        await TypeLibrary.Instance.RefreshTypes();

        // Complete
        ProgressBar.Visible = false;
        ActionButton.Visible = true;
        Dialog.Close();

        return writeResult;
      }
      catch (Exception ex)
      {
        MessageBox.Show($"Unable to clone asset data. Please contact support for further assistance. Error: ${ex.Message}", "RenraNex Error - B79323C6-BC89-4084-BBA4-5FFF9F715C02", MessageBoxType.Error);

        ProgressBar.Visible = false;
        ActionButton.Visible = true;

        return false;
      }
    }
  }
}
