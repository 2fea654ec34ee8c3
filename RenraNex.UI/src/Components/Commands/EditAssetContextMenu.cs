/*
 * When an entry is selected in the types list box, the code shows a modal dialog that holds a form
 * for the matching project asset. The Save button then writes the form's edited object back into
 * the active project. Action_Executed resolves the entry's Guid, class and name and picks the form
 * by AssetType. It keeps that form in a field. SaveCommand copies the project collection for the
 * same AssetType into an array, and UpdateTypeFromUIValues swaps in the edited object by Id.
 * SaveCommand then clears the collection and re-adds every element. Saving therefore depends on
 * Action_Executed having run first for the current AssetType.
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
using System.Text.Json;
using RenraNex.Web;
using RenraNex.Stud.Machines;
using RenraNex.Stud.MemberTypes;

namespace RenraNex.UI.Components.Commands
{
  /// <summary>
  /// Edit current context menu action
  /// </summary>
  internal class EditAssetContextMenu : BaseAssetContextMenu
  {
    /// <summary>
    /// The current user's platform view model
    /// </summary>
    private IPlatformViewModel viewModel;

    /// <summary>
    /// Built in Action_Executed for the selected asset and read by SaveCommand through
    /// GetModifiedObject, so it must be assigned before Save is clicked.
    /// </summary>
    private UI.Components.Forms.SFObjectForm sfObjectForm;

    /// <summary>
    /// Creates the edit asset context menu action
    /// </summary>
    /// <param name="vm"></param>
    /// <param name="typeLibrary"></param>
    /// <param name="contentListBox"></param>
    /// <param name="assetType"></param>
    public EditAssetContextMenu(IPlatformViewModel vm, TypeLibrary typeLibrary, ListBox contentListBox, string assetType) : base(vm, typeLibrary, contentListBox, assetType)
    {
      // Kept in this class so the form constructors below receive the same view model that was
      // given to the base.
      viewModel = vm;
    }

    /// <inheritdoc/>
    public override void Action_Executed(object sender, EventArgs e)
    {
      // With no selection nothing happens; the key is parsed as a Guid, so a key that is not a
      // Guid string throws FormatException.
      if (TypesListBox.SelectedKey != null)
      {
        AssetId = new Guid(TypesListBox.SelectedKey);

        // When the id is not in the map, AssetClass keeps whatever value it held before.
        if (TypeLibrary.AssetClassMap.TryGetValue(AssetId, out AssetClass assetClass))
        {
          AssetClass = assetClass;
        }

        AssetName = (TypesListBox.SelectedValue as ListItem).Text;

        Dialog = new Dialog();
        Dialog.Title = $"Edit {AssetType}";
        ProgressBar = new ProgressBar { Height = 20, Visible = false, Indeterminate = true };
        Dialog.Title = $"Project - Edit {AssetType}";

        // AssetType chooses both the project collection and the form; a TryGet miss leaves the out
        // variable at its default, and the `as` casts also give null when the stored object is not
        // the Stud type.
        switch (AssetType)
        {
          case "MachineTypes":
            RenraNexProject.ActiveProject.Machines.TryGet(AssetId, out IMachine parentMachineType);

            sfObjectForm = new MachineForm(viewModel, parentMachineType as StudMachine);
            break;

          case "MemberTypes":
            RenraNexProject.ActiveProject.MemberTypes.TryGet(AssetId, out IMemberType parentMemberType);

            sfObjectForm = new MemberTypeForm(viewModel, parentMemberType as StudMemberType);
            break;

          case "ConnectionTypes":
            RenraNexProject.ActiveProject.ConnectionTypes.TryGet(AssetId, out IConnectionType parentConnectionType);

            sfObjectForm = new ConnectionTypeForm(viewModel, parentConnectionType);
            break;

          case "Recipes":
            TypeLibrary.Recipes.Get(AssetId);

            sfObjectForm = null;
            break;

          default:
            throw new Exception($"Unknown host asset type: {AssetType}");
        }


        ActionButton = new Button { Text = "Save" };

        // The handler awaits SaveCommand and ignores its bool; SaveCommand catches its own
        // exceptions, so none escape into the event.
        ActionButton.Click += async (saveSender, saveArgs) =>
        {
          await SaveCommand();
        };

        ProgressBar = new ProgressBar { Height = 20, Visible = false, Indeterminate = true };

        TableLayout formLayout = new TableLayout
        {
          Spacing = new Size(5, 5),
          Padding = new Padding(5),
          Rows =
          {
            sfObjectForm,
            ProgressBar,
            ActionButton
          }
        };

        Dialog.Content = formLayout;

        // Centering runs on Shown, using the dialog's size at that point; a 1920x1080 screen and a
        // 400x300 dialog give (960 - 200, 540 - 150) = (760, 390).
        Dialog.Shown += (sender1, e1) =>
        {
          Dialog.Location = new Point(
              (int)Math.Round(Screen.PrimaryScreen.Bounds.Width / 2f - (Dialog.Size.Width / 2)),
              (int)Math.Round(Screen.PrimaryScreen.Bounds.Height / 2f - (Dialog.Size.Height / 2))
            );
          Dialog.Topmost = true;
        };

        // Blocks until the dialog closes, which SaveCommand does only after a successful save.
        Dialog.ShowModal();
      }
    }

    private async System.Threading.Tasks.Task<bool> SaveCommand()
    {
      try
      {
        // The button is hidden while saving so the save cannot be started twice; both branches
        // below restore it.
        ProgressBar.Visible = true;
        ActionButton.Visible = false;

        switch (AssetType)
        {
          case "MachineTypes":
          {
            // Cast<StudMachine>().ToArray() produces a StudMachine[] held as object[], so the `as
            // StudMachine[]` below returns that same array; an element that is not a StudMachine
            // makes Cast throw InvalidCastException, which is caught below.
            object[] types = RenraNexProject.ActiveProject.Machines.Cast<StudMachine>().ToArray();

            StudMachine[] updatedMachines = UpdateTypeFromUIValues(types, sfObjectForm) as StudMachine[];

            // The collection is cleared and refilled in array order, so every entry keeps its
            // position and only the matched one changes.
            RenraNexProject.ActiveProject.Machines.Clear();

            foreach (StudMachine machine in updatedMachines)
            {
              RenraNexProject.ActiveProject.Machines.Add(machine);
            }
            break;
          }

          case "MemberTypes":
          {
            List<IRenraNexObject> types = new List<IRenraNexObject>();

            foreach (IMemberType memberType in RenraNexProject.ActiveProject.MemberTypes)
            {
              types.Add(memberType);
            }

            // Here the array's runtime element type is IRenraNexObject, so any IRenraNexObject
            // from the form can be stored into it.
            IRenraNexObject[] all = types.ToArray();

            object[] updateTypes = UpdateTypeFromUIValues(all, sfObjectForm);

            RenraNexProject.ActiveProject.MemberTypes.Clear();

            foreach (object memberType in updateTypes)
            {
              RenraNexProject.ActiveProject.MemberTypes.Add(memberType as MemberType);
            }
            break;
          }

          case "ConnectionTypes":
          {
            object[] types = RenraNexProject.ActiveProject.ConnectionTypes.Cast<ConnectionType>().ToArray();

            ConnectionType[] updatedConnectionTypes = UpdateTypeFromUIValues(types, sfObjectForm) as ConnectionType[];

            RenraNexProject.ActiveProject.ConnectionTypes.Clear();

            foreach (ConnectionType connectionType in updatedConnectionTypes)
            {
              RenraNexProject.ActiveProject.ConnectionTypes.Add(connectionType);
            }
            break;
          }

          case "Recipes":
          {
            object[] types = RenraNexProject.ActiveProject.Recipes.ToArray();

            UpdateTypeFromUIValues(types, sfObjectForm);

            break;
          }

          default:
          {
            throw new Exception("Unknown asset type category.");
          }
        }

        // The refresh runs after the project collection has been rewritten; if it throws, the
        // catch keeps the dialog open with the button restored.
        await TypeLibrary.Instance.RefreshTypes();

        ProgressBar.Visible = false;
        ActionButton.Visible = true;
        // The dialog is closed only on success, so after an error the user can correct the values
        // and save again.
        Dialog.Close();

        return true;
      }
      catch (Exception ex)
      {
        MessageBox.Show($"Unable to update existing asset data. Please double check your input values and try again. Error: ${ex.Message}", "RenraNex Error - 67C1F157-78A8-4522-9272-21DAE56B10E4", MessageBoxType.Error);

        ProgressBar.Visible = false;
        ActionButton.Visible = true;

        return false;
      }
    }

    /// <summary>
    /// Returns the same array with the entry whose Id matches the form's object swapped in; with no
    /// match the array is returned unchanged. Every element must be a RenraNexObject, or the
    /// lookup throws.
    /// </summary>
    private object[] UpdateTypeFromUIValues(object[] assetArray, UI.Components.Forms.SFObjectForm formData)
    {
      IRenraNexObject updatedObject = formData.GetModifiedObject();

      int indexOfUpdatedObject = Array.FindIndex(assetArray, a => (a as RenraNexObject).Id == updatedObject.Id);

      if (indexOfUpdatedObject != -1)
      {
        // Writes into the caller's array in place; FindIndex returns the lowest matching index, so
        // only the first entry with that Id is replaced, and a StudMachine[] or ConnectionType[]
        // checks the stored type at runtime.
        assetArray[indexOfUpdatedObject] = updatedObject;
      }

      return assetArray;
    }
  }
}
