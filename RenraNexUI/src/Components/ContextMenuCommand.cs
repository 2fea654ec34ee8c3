/*
 * Shows a modal dialog to edit, clone or delete the type selected in a list box. The type is one
 * of three categories (machine, member or connection), and the kind of command is fixed when the
 * command is created. The executed handler sets the shared fields (selected id, built-in flag,
 * dialog, form, progress bars) that the save, clone and delete handlers read later, when a dialog
 * button is clicked. Save and clone fetch the user's assets of the category from the server and
 * write back a changed list, while delete posts the selected key. On success each handler reloads
 * the shared type library and closes the dialog. Failures are logged and shown in a message box,
 * and the dialog stays open.
 */
using Eto.Drawing;
using Eto.Forms;
using RenraNex.Connections;
using RenraNex.Logging;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Web;
using STUDIO.Core.DataStructures;
using RenraNexUI.Components.Forms;
using RenraNexUI.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace RenraNexUI.Components
{
  /// <summary>
  /// One instance serves one command kind for one list box. Its per-dialog fields are set again
  /// each time the command executes, so anything left from an earlier dialog is overwritten.
  /// </summary>
  public class ContextMenuCommand : Command
  {
    BaseViewModel viewModel;
    ListBox hostListBox;
    /// <summary>
    /// Expected to be a Table whose element type matches typeCategory; the executed handler casts
    /// it with as according to the category.
    /// </summary>
    object hostData;
    Guid id;
    CategoryType typeCategory;
    /// <summary>
    /// Ids of built-in types. A selected id found here makes save and delete refuse to proceed, but
    /// clone does not check it.
    /// </summary>
    List<Guid> builtinTypes;
    ContextMenuCommandType commandType;
    /// <summary>
    /// Set each time the command executes, and cleared to null after a successful save, clone or
    /// delete.
    /// </summary>
    Dialog currentDialog;
    ProgressBar savingProgressBar;
    ProgressBar cloningProgressBar;
    ProgressBar deletingProgressBar;
    bool isBuiltin;
    /// <summary>
    /// Form built for the selected object. The edit dialog shows it, and save reads the edited
    /// object back from it.
    /// </summary>
    SFObjectForm SFObjectForm;

    public ContextMenuCommand(
      BaseViewModel vm,
      ListBox listBox,
      object typeData,
      CategoryType category,
      List<Guid> builtins,
      ContextMenuCommandType command
    )
    {
      viewModel = vm;
      hostListBox = listBox;
      hostData = typeData;
      typeCategory = category;
      builtinTypes = builtins;
      commandType = command;
      Executed += ContextMenuCommand_Executed;
    }

    private void ContextMenuCommand_Executed(object sender, EventArgs e)
    {
      currentDialog = new Dialog();
      // SelectedKey must hold a GUID string; with a null or non-GUID key the Guid constructor
      // throws before any dialog is built.
      id = new Guid(hostListBox.SelectedKey);
      string typeName = "";
      // Computed once per execution; save and delete read it to reject changes to built-in types.
      isBuiltin = builtinTypes.Contains(id);

      object hostDataObject;
      Type hostDataType = hostData.GetType();
      // Each case looks up the selected object in the matching table, keeps its name for dialog
      // titles and default text, and builds the form for that category.
      switch (typeCategory)
      {
        case CategoryType.MachineTypes:
          Table<IMachine> machineData = hostData as Table<IMachine>;
          hostDataObject = machineData.Get(id);
          typeName = (hostDataObject as StudMachine).Name;
          SFObjectForm = new MachineForm(viewModel, hostDataObject as StudMachine);
          break;
        case CategoryType.MemberTypes:
          Table<IMemberType> memberData = hostData as Table<IMemberType>;
          hostDataObject = memberData.Get(id);
          typeName = (hostDataObject as StudMemberType).Name;
          SFObjectForm = new MemberTypeForm(viewModel, hostDataObject as StudMemberType);
          break;
        case CategoryType.ConnectionTypes:
          Table<ConnectionType> connectionData = hostData as Table<ConnectionType>;
          hostDataObject = connectionData.Get(id);
          typeName = (hostDataObject as ConnectionType).Name;
          SFObjectForm = new ConnectionTypeForm(viewModel, hostDataObject as ConnectionType);
          break;
        default:
          Log.Error(viewModel.ActiveProject, "3D0F7B6F-1D9E-4665-9354-251C34483E9E", $"Unknown host data type: {hostDataType}");
          throw new Exception($"Unknown host data type: {hostDataType}");
      }


      // Only one dialog layout is built per execution. Its button handlers capture the local
      // buttons so that they can be hidden while a server request runs.
      switch (commandType)
      {
        case ContextMenuCommandType.Edit:
          currentDialog.Title = $"Edit {typeCategory}: {typeName}";
          Button saveButton = new Button { Text = "Save" };
          // Only the save button is passed, so it is the only control hidden during the save.
          saveButton.Click += async (saveSender, saveArgs) => await SaveCommand(SFObjectForm, new List<Button> { saveButton });
          savingProgressBar = new ProgressBar { Height = 20, Visible = false, Indeterminate = true };
          TableLayout editDialogContent = new TableLayout
          {
            Spacing = new Size(5, 5),
            Padding = 5,
            Rows =
            {
              SFObjectForm, savingProgressBar, saveButton
            }
          };
          currentDialog.Content = editDialogContent;
          break;
        case ContextMenuCommandType.Clone:
          currentDialog.Title = $"Clone {typeCategory}";
          DynamicLayout cloneDialogContent = new DynamicLayout
          {
            Spacing = new Size(5, 5),
            Padding = 5
          };
          Button cloneButton = new Button { Text = "Clone" };
          Button cancelButton = new Button { Text = "Cancel" };
          // The handler gets the layout itself so that it can read the new name from the layout's
          // first child.
          cloneButton.Click += async (cloneSender, cloneArgs) => await CloneCommand(cloneDialogContent, new List<Button> { cloneButton, cancelButton });
          cancelButton.Click += (cloneSender, cloneArgs) => currentDialog.Close();
          cloningProgressBar = new ProgressBar { Height = 20, Visible = false, Indeterminate = true };
          // Must stay the first row, because CloneCommand reads the name from child index 0.
          // Example: a type named Beam gets Beam-clone as the default name.
          cloneDialogContent.Rows.Add(new TextBox { Text = typeName + "-clone" });
          cloneDialogContent.Rows.Add(cloningProgressBar);
          cloneDialogContent
            .BeginVertical(padding: new Padding(5), spacing: new Size(5, 5))
                .BeginHorizontal()
                    .Add(cloneButton, xscale: true)
                    .Add(cancelButton, xscale: true)
                .EndHorizontal()
            .EndVertical();
          currentDialog.Content = cloneDialogContent;
          break;
        case ContextMenuCommandType.Delete:
          currentDialog.Title = $"Delete {typeCategory}";
          Button yesButton = new Button { Text = "Delete" };
          Button noButton = new Button { Text = "Cancel" };
          yesButton.Click += async (deleteSender, deleteArgs) => await DeleteCommand(new List<Button> { yesButton, noButton });
          noButton.Click += (deleteSender, deleteArgs) => currentDialog.Close();
          deletingProgressBar = new ProgressBar { Height = 20, Visible = false, Indeterminate = true };
          DynamicLayout deleteDialogContent = new DynamicLayout
          {
            Spacing = new Size(5, 5),
            Padding = 5
          };
          deleteDialogContent.Rows.Add(new Label { Text = $"Are you sure you want to delete {typeName}?" });
          deleteDialogContent.Rows.Add(deletingProgressBar);
          deleteDialogContent
            .BeginVertical(padding: new Padding(5), spacing: new Size(5, 5))
                .BeginHorizontal()
                    .Add(yesButton, xscale: true)
                    .Add(noButton, xscale: true)
                .EndHorizontal()
            .EndVertical();
          currentDialog.Content = deleteDialogContent;
          break;
        default:
          Log.Error(viewModel.ActiveProject, "3E0E33CA-94DB-4CAC-80C4-BF06BB185AA9", $"Unknown context menu command type: {commandType}");
          throw new Exception($"Unknown context menu command type: {commandType}");
      }

      // Centring runs when the dialog is shown so that its laid-out size is used. Example: a
      // 1920-wide screen and a 400-wide dialog give x = 960 - 200 = 760.
      currentDialog.Shown += (sender1, e1) =>
      {
        currentDialog.Location = new Point
        (
          (int)Math.Round((Screen.PrimaryScreen.Bounds.Width / 2f) - (currentDialog.Size.Width / 2)),
          (int)Math.Round((Screen.PrimaryScreen.Bounds.Height / 2f) - (currentDialog.Size.Height / 2))
        );
      };

      // Blocks until the dialog closes; the async button handlers run while it is open.
      currentDialog.ShowModal();
    }

    /// <summary>
    /// Replaces the selected object in the user's server asset list with the form's edited copy and
    /// writes the whole list back. Returns true only when the server accepts the write. Otherwise
    /// the error is logged and shown, the button reappears, and the dialog stays open.
    /// </summary>
    private async Task<bool> SaveCommand(SFObjectForm formData, List<Button> controls)
    {
      try
      {
        savingProgressBar.Visible = true;
        controls.ForEach(control => control.Visible = false);

        // Built-in types are turned away before any server request is made.
        if (isBuiltin)
        {
          MessageBox.Show("Changes are not premitted to Built-in types.  Please clone the Built-in type you wish to modify to make changes.", "RenraNex", MessageBoxType.Information);
          savingProgressBar.Visible = false;
          return false;
        }

        // The category name sent as type asks the server for all of the user's assets in that
        // category; save and clone use the same payload shape.
        string getAssetPayload = JsonSerializer.Serialize(new { type = typeCategory.ToString() });
        string putAssetPayload = "";

        bool writeResult = false;
        switch (typeCategory)
        {
          case CategoryType.MachineTypes:
            StudMachine[] machineTypes = await Api.Post<StudMachine[]>(Api.ApiType.Auth, "GetUserAssets", getAssetPayload);
            // The server array is cast to RenraNexObject[] through array covariance. Storing an
            // object of another concrete type into that array throws ArrayTypeMismatchException,
            // which the catch block reports.
            StudMachine[] updatedMachineTypes = UpdateTypeFromUIValues(machineTypes, formData) as StudMachine[];
            putAssetPayload = JsonSerializer.Serialize(new { type = typeCategory.ToString(), value = updatedMachineTypes });

            // A false write result is checked after the switch and keeps the dialog open.
            writeResult = await Api.Post<bool>(Api.ApiType.Auth, "PutUserAssets", putAssetPayload);
            break;

          case CategoryType.MemberTypes:
            MemberType[] memberTypes = await Api.Post<MemberType[]>(Api.ApiType.Auth, "GetUserAssets", getAssetPayload);
            MemberType[] updatedMemberTypes = UpdateTypeFromUIValues(memberTypes, formData) as MemberType[];
            putAssetPayload = JsonSerializer.Serialize(new { type = typeCategory.ToString(), value = updatedMemberTypes });

            writeResult = await Api.Post<bool>(Api.ApiType.Auth, "PutUserAssets", putAssetPayload);
            break;

          case CategoryType.ConnectionTypes:
            ConnectionType[] connectionTypes = await Api.Post<ConnectionType[]>(Api.ApiType.Auth, "GetUserAssets", getAssetPayload);
            ConnectionType[] updatedConnectionTypes = UpdateTypeFromUIValues(connectionTypes, formData) as ConnectionType[];
            putAssetPayload = JsonSerializer.Serialize(new { type = typeCategory.ToString(), value = updatedConnectionTypes });

            writeResult = await Api.Post<bool>(Api.ApiType.Auth, "PutUserAssets", putAssetPayload);
            break;

          default:
            Log.Error(viewModel.ActiveProject, "5ACD556E-894C-42A1-9BFE-F6D8B7D90C00", "Unknown asset type category.");
            throw new Exception("Unknown asset type category.");
        }

        // A rejected write is sent to the catch block, so the user sees the same error message as
        // for any thrown failure.
        if (!writeResult)
        {
          throw new Exception("The server did not accept the asset update.");
        }

        // The shared type library is reloaded only after an accepted write, before the dialog is
        // closed and its fields cleared.
        await TypeLibrary.Instance.RefreshTypes();
        savingProgressBar.Visible = false;
        controls.ForEach(control => control.Visible = true);
        currentDialog.Close();
        savingProgressBar = null;
        currentDialog = null;
        return true;
      }
      catch (Exception saveEx)
      {
        Log.Error(viewModel.ActiveProject, "67C1F157-78A8-4522-9272-21DAE56B10E4", saveEx.Message);
        MessageBox.Show($"Unable to update existing asset data. Please double check your input values and try again. Error: ${saveEx.Message}", "RenraNex Error - 67C1F157-78A8-4522-9272-21DAE56B10E4", MessageBoxType.Error);
        savingProgressBar.Visible = false;
        controls.ForEach(control => control.Visible = true);
        return false;
      }
    }

    /// <summary>
    /// Finds the edited object's Id in the fetched array and overwrites that slot in place. If no
    /// element matches, the array is returned unchanged, so the save writes back the server's data
    /// as it was. Example: ids A, B, C with B edited replaces index 1.
    /// </summary>
    private RenraNexObject[] UpdateTypeFromUIValues(RenraNexObject[] assetArray, SFObjectForm formData)
    {
      RenraNexObject updatedObject = formData.GetModifiedObject();
      int targetIndex = Array.FindIndex(assetArray, a => a.Id == updatedObject.Id);
      if (targetIndex != -1)
      {
        assetArray[targetIndex] = updatedObject;
      }
      return assetArray;
    }

    /// <summary>
    /// Asks the server to delete the asset keyed by the current list selection, then reloads the
    /// type library and closes the dialog. The server's boolean is returned, and the dialog closes
    /// whether it is true or false. Only an exception keeps the dialog open.
    /// </summary>
    private async Task<bool> DeleteCommand(List<Button> controls)
    {
      try
      {
        deletingProgressBar.Visible = true;
        controls.ForEach(control => control.Visible = false);

        if (isBuiltin)
        {
          MessageBox.Show("Built-in types cannot be deleted.", "RenraNex", MessageBoxType.Information);
          deletingProgressBar.Visible = false;
          return false;
        }

        // The key is sent as the list box's string key, not as the parsed id.
        string deleteAssetPayload = JsonSerializer.Serialize(new { type = typeCategory.ToString(), key = hostListBox.SelectedKey });
        bool result = await Api.Post<bool>(Api.ApiType.Auth, "DeleteUserAssets", deleteAssetPayload);
        await TypeLibrary.Instance.RefreshTypes();
        deletingProgressBar.Visible = false;
        controls.ForEach(control => control.Visible = true);
        currentDialog.Close();
        deletingProgressBar = null;
        currentDialog = null;
        return result;
      }
      catch (Exception deleteEx)
      {
        Log.Error(viewModel.ActiveProject, "BA3F3F58-187A-4FD0-B2CA-31C967D48228", deleteEx.Message);
        MessageBox.Show($"Unable to delete asset data. Please contact support for further assistance. Error: ${deleteEx.Message}", "RenraNex Error - BA3F3F58-187A-4FD0-B2CA-31C967D48228", MessageBoxType.Error);
        deletingProgressBar.Visible = false;
        controls.ForEach(control => control.Visible = true);
        return false;
      }
    }

    /// <summary>
    /// Copies the selected type from the shared type library, gives the copy the typed name and a
    /// new Id, and appends it to the user's server asset list. The whole list is then written back.
    /// Returns the server's write result; the dialog closes either way unless an exception occurs.
    /// </summary>
    private async Task<bool> CloneCommand(DynamicLayout cloneDialogContent, List<Button> controls)
    {
      try
      {
        cloningProgressBar.Visible = true;
        controls.ForEach(control => control.Visible = false);

        // The first child is the name text box added when the clone dialog was built.
        string newName = (cloneDialogContent.Children.ToArray()[0] as TextBox).Text;

        string getAssetPayload = JsonSerializer.Serialize(new { type = typeCategory.ToString() });
        string putAssetPayload = "";

        bool writeResult = false;
        switch (typeCategory)
        {
          case CategoryType.MachineTypes:
            IMachine machineToClone = TypeLibrary.Instance.Machines.Get(id);
            // Serializing with IMachine as the declared type writes only that interface's members.
            // Deserializing them builds a separate StudMachine, so renaming the copy leaves the
            // library object untouched.
            StudMachine machineClone = JsonSerializer.Deserialize<StudMachine>(JsonSerializer.Serialize<IMachine>(machineToClone));
            machineClone.Name = newName;
            // A new Id keeps the clone distinct from its source when it is stored and later looked
            // up by id.
            machineClone.Id = Guid.NewGuid();

            StudMachine[] userMachineTypes = await Api.Post<StudMachine[]>(Api.ApiType.Auth, "GetUserAssets", getAssetPayload);
            List<StudMachine> updatedUserMachineTypes = userMachineTypes.ToList();
            updatedUserMachineTypes.Add(machineClone);
            putAssetPayload = JsonSerializer.Serialize(new { type = typeCategory.ToString(), value = updatedUserMachineTypes.ToArray() });

            writeResult = await Api.Post<bool>(Api.ApiType.Auth, "PutUserAssets", putAssetPayload);
            break;

          case CategoryType.MemberTypes:
            IMemberType memberToClone = TypeLibrary.Instance.MemberTypes.Get(id);
            // As with machines, only IMemberType's members are carried into the new MemberType.
            MemberType memberClone = JsonSerializer.Deserialize<MemberType>(JsonSerializer.Serialize<IMemberType>(memberToClone));
            memberClone.Name = newName;
            memberClone.Id = Guid.NewGuid();

            MemberType[] userMemberTypes = await Api.Post<MemberType[]>(Api.ApiType.Auth, "GetUserAssets", getAssetPayload);
            List<MemberType> updatedUserMemberTypes = userMemberTypes.ToList();
            updatedUserMemberTypes.Add(memberClone);
            putAssetPayload = JsonSerializer.Serialize(new { type = typeCategory.ToString(), value = updatedUserMemberTypes.ToArray() });

            writeResult = await Api.Post<bool>(Api.ApiType.Auth, "PutUserAssets", putAssetPayload);
            break;

          case CategoryType.ConnectionTypes:
            ConnectionType connectionToClone = TypeLibrary.Instance.ConnectionTypes.Get(id);
            // This case serializes with the concrete type, so all public properties of
            // ConnectionType are copied.
            ConnectionType connectionClone = JsonSerializer.Deserialize<ConnectionType>(JsonSerializer.Serialize(connectionToClone));
            connectionClone.Name = newName;
            connectionClone.Id = Guid.NewGuid();

            ConnectionType[] userConnectionTypes = await Api.Post<ConnectionType[]>(Api.ApiType.Auth, "GetUserAssets", getAssetPayload);
            List<ConnectionType> updatedUserConnectionTypes = userConnectionTypes.ToList();
            updatedUserConnectionTypes.Add(connectionClone);
            putAssetPayload = JsonSerializer.Serialize(new { type = typeCategory.ToString(), value = updatedUserConnectionTypes.ToArray() });

            writeResult = await Api.Post<bool>(Api.ApiType.Auth, "PutUserAssets", putAssetPayload);
            break;

          default:
            Log.Error(viewModel.ActiveProject, "B0267274-CDB1-43B8-9898-93702FAA69F6", "Unknown asset type category.");
            throw new Exception("Unknown asset type category.");
        }

        // The library is reloaded and the dialog closed even when writeResult is false; only an
        // exception skips this.
        await TypeLibrary.Instance.RefreshTypes();
        cloningProgressBar.Visible = false;
        controls.ForEach(control => control.Visible = true);
        currentDialog.Close();
        cloningProgressBar = null;
        currentDialog = null;
        return writeResult;
      }
      catch (Exception cloneEx)
      {
        Log.Error(viewModel.ActiveProject, "B79323C6-BC89-4084-BBA4-5FFF9F715C02", cloneEx.Message);
        MessageBox.Show($"Unable to clone asset data. Please contact support for further assistance. Error: ${cloneEx.Message}", "RenraNex Error - B79323C6-BC89-4084-BBA4-5FFF9F715C02", MessageBoxType.Error);
        cloningProgressBar.Visible = false;
        controls.ForEach(control => control.Visible = true);
        return false;
      }
    }
  }
}
