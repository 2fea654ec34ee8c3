/*
 * Shows a modal dialog to edit, clone or delete the type definition (machine, member or connection
 * type) selected in a list box, when a context-menu command runs. The Executed handler finds the
 * selected asset in the host table by the list box's key and builds the matching form. It also
 * sets the shared fields (id, isBuiltin, SFObjectForm, currentDialog) that the async button
 * handlers read later. Each handler hides its buttons and shows a progress bar, then fetches the
 * user's whole asset collection from the TypeScript API. It changes that collection and writes it
 * back (or asks the server to delete the entry), refreshes TypeLibrary and closes the dialog. Edit
 * and delete refuse built-in entries, and any exception is logged, shown in a message box and the
 * buttons are shown again.
 */
using Eto.Drawing;
using Eto.Forms;
using STUDIO.Core.DataStructures;
using RenraNex.Connections;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Stud.Machines;
using RenraNex.Stud.MemberTypes;
using RenraNex.Projects;
using RenraNex.UI.Components.Forms;
using RenraNex.UI.ViewModels;
using RenraNex.Web;
using RenraNex.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace RenraNex.UI.Components
{
    /// <summary>
    /// One instance serves one list box, category and action; every execution builds a new dialog
    /// and form, so the fields below only hold the state of the latest execution.
    /// </summary>
    public class ContextMenuCommand : Command
    {
        private BaseViewModel viewModel;
        private ListBox hostListBox;
        private object hostData;
        /// <summary>
        /// Parsed from the list box's selected key on each execution; clone uses it to find the
        /// source entry in TypeLibrary.
        /// </summary>
        private Guid id;
        private CategoryType typeCategory;
        /// <summary>
        /// Ids treated as built-in; compared with id on each execution to set isBuiltin.
        /// </summary>
        private List<Guid> builtinTypes;
        private ContextMenuCommandType commandType;
        /// <summary>
        /// Each progress bar is created only in its own action's branch of the Executed handler, so
        /// it is null until that dialog is built and is set back to null after a successful action.
        /// </summary>
        private ProgressBar savingProgressBar;
        private ProgressBar cloningProgressBar;
        private ProgressBar deletingProgressBar;
        /// <summary>
        /// Replaced on every execution and set to null once an action succeeds.
        /// </summary>
        private Dialog currentDialog;
        private bool isBuiltin;

        /// <summary>
        /// Form built for the selected asset; the save handler reads the edited object back from it
        /// through GetModifiedObject.
        /// </summary>
        private SFObjectForm SFObjectForm;

        /// <summary>
        /// hostData must be the Table whose element interface matches category, because the handler
        /// uses "as" casts that give null on a mismatch and then fail when Get is called.
        /// </summary>
        public ContextMenuCommand(BaseViewModel vm, ListBox listBox, object typeData, CategoryType category, List<Guid> builtins, ContextMenuCommandType command)
        {
            viewModel = vm;
            hostListBox = listBox;
            hostData = typeData;
            typeCategory = category;
            builtinTypes = builtins;
            commandType = command;
            Executed += ContextMenuCommand_Executed;
        }

        /// <summary>
        /// Resolves the selected asset, builds the dialog for commandType and blocks in ShowModal
        /// until the dialog is closed.
        /// </summary>
        private void ContextMenuCommand_Executed(object sender, EventArgs e)
        {
            currentDialog = new Dialog();

            // Only used in the error message of the unknown-category branch.
            Type hostType = hostData.GetType();
            // Throws if nothing is selected (null key) or the key isn't a Guid string.
            id = new Guid(hostListBox.SelectedKey);

            object asset;

            string assetName = "";

            isBuiltin = builtinTypes.Contains(id);

            // The asset is looked up through the category's interface table but cast to the
            // concrete class to read Name and build the form, so an entry of another class gives
            // null here.
            switch (typeCategory)
            {
                case CategoryType.MachineTypes:
                    asset = (hostData as Table<IMachine>).Get(id);
                    assetName = (asset as StudMachine).Name;
                    SFObjectForm = new MachineForm(viewModel, asset as StudMachine);
                    break;
                case CategoryType.MemberTypes:
                    asset = (hostData as Table<IMemberType>).Get(id);
                    assetName = (asset as StudMemberType).Name;
                    SFObjectForm = new MemberTypeForm(viewModel, asset as StudMemberType);
                    break;
                case CategoryType.ConnectionTypes:
                    asset = (hostData as Table<IConnectionType>).Get(id);
                    assetName = (asset as ConnectionType).Name;
                    SFObjectForm = new ConnectionTypeForm(viewModel, asset as ConnectionType);
                    break;
                default:
                    // Reached only if the enum holds a value outside its three declared members.
                    Log.Error(viewModel.ActiveProject, "3D0F7B6F-1D9E-4665-9354-251C34483E9E", ($"Unknown host data type: {hostType}"));
                    throw new Exception($"Unknown host data type: {hostType}");
            }

            switch (commandType)
            {
                //User is trying to edit the type definition
                case ContextMenuCommandType.Edit:
                    currentDialog.Title = $"Edit {typeCategory}: {assetName}";

                    // The button is handed to SaveCommand in a list so it can be hidden while the
                    // save runs.
                    var saveButton = new Button { Text = "Save" };
                    saveButton.Click += async (saveSender, saveArgs) =>
                    {
                        await SaveCommand(SFObjectForm, new List<Button> { saveButton });
                    };

                    // Hidden until a save starts; indeterminate because the API calls report no
                    // progress.
                    savingProgressBar = new ProgressBar
                    {
                        Height = 20,
                        Visible = false,
                        Indeterminate = true
                    };

                    var editTypeLayout = new TableLayout
                    {
                        Spacing = new Size(5, 5),
                        Padding = 5,
                        Rows =
                        {
                            //Persists the save button outside of the scrollable layout 
                            //https://codeberg.org/EtoForms/Eto/issues/2056
                            new TableRow(SFObjectForm),
                            new TableRow(savingProgressBar),
                            new TableRow(saveButton)
                        }
                    };

                    currentDialog.Content = editTypeLayout;
                    break;
                //User is trying to clone the type definition
                case ContextMenuCommandType.Clone:
                    currentDialog.Title = $"Clone {typeCategory}";

                    // The name TextBox must be the first row added, because CloneCommand takes the
                    // first child of this layout as the name box.
                    var cloneDialogContent = new DynamicLayout { Spacing = new Size(5, 5), Padding = 5 };

                    var cloneButton = new Button { Text = "Clone" };
                    var cancelButton = new Button { Text = "Cancel" };

                    // Both buttons are hidden during the clone so it can't be started twice or
                    // cancelled midway.
                    cloneButton.Click += async (cloneSender, cloneArgs) =>
                    {
                        await CloneCommand(cloneDialogContent, new List<Button> { cloneButton, cancelButton });
                    };
                    cancelButton.Click += (cloneSender, cloneArgs) =>
                    {
                        currentDialog.Close();
                    };

                    cloningProgressBar = new ProgressBar
                    {
                        Height = 20,
                        Visible = false,
                        Indeterminate = true
                    };

                    // Proposes a default name, e.g. an asset named "Stud A" gives "Stud A-clone".
                    cloneDialogContent.Rows.Add(new TextBox { Text = assetName + "-clone" });
                    cloneDialogContent.Rows.Add(cloningProgressBar);
                    // A vertical section holding one horizontal row, in which both buttons scale
                    // to share the width.
                    cloneDialogContent.BeginVertical(5, new Size(5, 5));
                    cloneDialogContent.BeginHorizontal();
                    cloneDialogContent.Add(cloneButton, true);
                    cloneDialogContent.Add(cancelButton, true);
                    cloneDialogContent.EndHorizontal();
                    cloneDialogContent.EndVertical();

                    currentDialog.Content = cloneDialogContent;
                    break;
                //User is trying to delete the type definition
                case ContextMenuCommandType.Delete:
                    currentDialog.Title = $"Delete {typeCategory}";
                    Button yesButton = new Button { Text = "Delete" };
                    Button noButton = new Button { Text = "Cancel" };

                    yesButton.Click += async (deleteSender, deleteArgs) =>
                    {
                        await DeleteCommand(new List<Button> { yesButton, noButton });
                    };
                    noButton.Click += (deleteSender, deleteArgs) =>
                    {
                        currentDialog.Close();
                    };
                    // Same role as the saving bar, for the delete request.
                    deletingProgressBar = new ProgressBar
                    {
                        Height = 20,
                        Visible = false,
                        Indeterminate = true
                    };

                    var deleteDialogContent = new DynamicLayout { Spacing = new Size(5, 5), Padding = 5 };

                    // The asset name is shown so the user confirms the right entry.
                    deleteDialogContent.Rows.Add(new Label { Text = "Are you sure you want to delete " + assetName + "?" });
                    deleteDialogContent.Rows.Add(deletingProgressBar);
                    deleteDialogContent.BeginVertical(5, new Size(5, 5));
                    deleteDialogContent.BeginHorizontal();
                    deleteDialogContent.Add(yesButton, true);
                    deleteDialogContent.Add(noButton, true);

                    deleteDialogContent.EndHorizontal();
                    deleteDialogContent.EndVertical();

                    currentDialog.Content = deleteDialogContent;
                    break;
                default:
                    Log.Error(viewModel.ActiveProject, "3E0E33CA-94DB-4CAC-80C4-BF06BB185AA9", ($"Unknown context menu command type: {commandType}"));
                    throw new Exception($"Unknown context menu command type: {commandType}");

            }

            //initialize the currentDialog in-screen-center View after the window location and size are determined (controlled by the Shown event)
            currentDialog.Shown += (sender1, e1) =>
            {
                // The size is only known once shown; e.g. screen width 1920 and dialog width 600
                // give x = 960 - 300 = 660. The dialog size is halved with integer division, so an
                // odd width of 601 also subtracts 300.
                currentDialog.Location = new Point(
                    (int)Math.Round((Screen.PrimaryScreen.Bounds.Width /2f ) - (currentDialog.Size.Width/ 2)),
                    (int)Math.Round((Screen.PrimaryScreen.Bounds.Height / 2f) - (currentDialog.Size.Height / 2))
                    );
            };

            // Button handlers run while this call is blocked; each successful action closes the
            // dialog and lets it return.
            currentDialog.ShowModal();
        }

        /// <summary>
        /// Returns true only after the server accepts the write and the type library has refreshed.
        /// </summary>
        private async Task<bool> SaveCommand(SFObjectForm formData, List<Button> controls)
        {
            try
            {
                //switch the visuals to provide feedback to user
                savingProgressBar.Visible = true;
                controls.ForEach(
                    control =>
                    {
                        control.Visible = false;
                    }
                );

                // Checked after the controls are hidden, so the progress bar is turned off again
                // here.
                if (isBuiltin)
                {
                    MessageBox.Show("Changes are not premitted to Built-in types.  Please clone the Built-in type you wish to modify to make changes.", "RenraNex", MessageBoxType.Information);
                    savingProgressBar.Visible = false;
                    return false;
                }

                // Produces e.g. {"type":"MachineTypes"}; the enum name is the category key the API
                // receives.
                string categoryArg = System.Text.Json.JsonSerializer.Serialize(new { type = typeCategory.ToString() });
                string dataArg = "";

                RenraNexObject[] assetArray;
                bool writeResult = false;

                // Each branch fetches the user's full collection for the category, replaces the
                // edited entry in it and writes the whole array back.
                switch (typeCategory)
                {
                    case CategoryType.MachineTypes:
                        StudMachine[] updatedMachines = await Api.Post<StudMachine[]>(Api.ApiType.TypeScriptApi, "GetUserAssets", categoryArg);
                        assetArray = updatedMachines;
                        // UpdateTypeFromUIValues returns the same array instance it was given,
                        // whose runtime type is StudMachine[], so the "as" cast back succeeds.
                        StudMachine[] editedMachines = UpdateTypeFromUIValues(assetArray, formData) as StudMachine[];
                        // Payload shape is {"type": category name, "objects": [...]}, the same as
                        // the clone handler sends.
                        dataArg = System.Text.Json.JsonSerializer.Serialize<dynamic>(new { type = typeCategory.ToString(), objects = editedMachines });
                        writeResult = await Api.Post<bool>(Api.ApiType.TypeScriptApi, "PutUserAssets", dataArg);

                        break;
                    case CategoryType.MemberTypes:
                        MemberType[] updatedMemberTypes = await Api.Post<MemberType[]>(Api.ApiType.TypeScriptApi, "GetUserAssets", categoryArg);
                        assetArray = updatedMemberTypes;
                        MemberType[] editedMemberTypes = UpdateTypeFromUIValues(assetArray, formData) as MemberType[];
                        dataArg = System.Text.Json.JsonSerializer.Serialize<dynamic>(new { type = typeCategory.ToString(), objects = editedMemberTypes });
                        writeResult = await Api.Post<bool>(Api.ApiType.TypeScriptApi, "PutUserAssets", dataArg);
                        break;
                    case CategoryType.ConnectionTypes:
                        ConnectionType[] updatedConnectionTypes = await Api.Post<ConnectionType[]>(Api.ApiType.TypeScriptApi, "GetUserAssets", categoryArg);
                        assetArray = updatedConnectionTypes;
                        ConnectionType[] editedConnectionTypes = UpdateTypeFromUIValues(assetArray, formData) as ConnectionType[];
                        dataArg = System.Text.Json.JsonSerializer.Serialize<dynamic>(new { type = typeCategory.ToString(), objects = editedConnectionTypes });
                        writeResult = await Api.Post<bool>(Api.ApiType.TypeScriptApi, "PutUserAssets", dataArg);
                        break;
                    default:
                        Log.Error(viewModel.ActiveProject, "5ACD556E-894C-42A1-9BFE-F6D8B7D90C00", ("Unknown asset type category."));
                        throw new Exception("Unknown asset type category.");
                }

                // A refused write becomes an exception, so it takes the same logging, message and
                // button-restore path as a failed request.
                if (!writeResult)
                {
                    throw new Exception("The server did not accept the asset update.");
                }

                // Reloads the shared type library so lists and later clones see the saved data.
                await TypeLibrary.Instance.RefreshTypes();

                savingProgressBar.Visible = false;
                controls.ForEach(
                    control =>
                    {
                        control.Visible = true;
                    }
                );
                // The dialog is closed before the fields are cleared, since Close needs the
                // reference.
                this.currentDialog.Close();
                savingProgressBar = null;
                currentDialog = null;

                return true;
            }
            catch (Exception exc)
            {
                Log.Error(viewModel.ActiveProject, "67C1F157-78A8-4522-9272-21DAE56B10E4", exc.Message);
                MessageBox.Show("Unable to update existing asset data. Please double check your input values and try again. Error: $" + exc.Message, "RenraNex Error - 67C1F157-78A8-4522-9272-21DAE56B10E4", MessageBoxType.Error);
                savingProgressBar.Visible = false;
                controls.ForEach(
                    control =>
                    {
                        control.Visible = true;
                    }
                );
                return false;
            }

        }
        /// <summary>
        /// Swaps in the form's edited object by matching Id, changing assetArray in place. For
        /// example, ids [A, B, C] with edited B replace index 1. If no Id matches, the array comes
        /// back unchanged and the edit is not part of the write.
        /// </summary>
        private RenraNexObject[] UpdateTypeFromUIValues(RenraNexObject[] assetArray, SFObjectForm formData)
        {
            // The form must return a RenraNexObject here, or the cast throws and the save fails
            // through its catch block.
            RenraNexObject updatedObject = (RenraNexObject)formData.GetModifiedObject();

            int idx = Array.FindIndex(assetArray, a => a.Id == updatedObject.Id);

            if (idx != -1)
            {
                assetArray[idx] = updatedObject;
            }

            return assetArray;
        }
        /// <summary>
        /// Asks the server to delete the selected entry and returns the server's answer. The
        /// library is refreshed and the dialog closed whatever that answer is.
        /// </summary>
        private async Task<bool> DeleteCommand(List<Button> controls)
        {
            try
            {
                //switch the visuals to provide feedback to user
                deletingProgressBar.Visible = true;
                controls.ForEach(
                    control =>
                    {
                        control.Visible = false;
                    }
                );

                if (isBuiltin)
                {
                    MessageBox.Show("Built-in types cannot be deleted.", "RenraNex", MessageBoxType.Information);
                    deletingProgressBar.Visible = false;
                    return false;
                }
               
                // Sends the list box's raw key string as the id, together with the category name.
                string assetArg = System.Text.Json.JsonSerializer.Serialize(new { type = typeCategory.ToString(), id = hostListBox.SelectedKey });
                bool result = await Api.Post<bool>(Api.ApiType.TypeScriptApi, "DeleteUserAssets", assetArg);

                await TypeLibrary.Instance.RefreshTypes();

                deletingProgressBar.Visible = false;
                controls.ForEach(
                    control =>
                    {
                        control.Visible = true;
                    }
                );
                currentDialog.Close();
                deletingProgressBar = null;
                currentDialog = null;

                return result;
            }
            catch (Exception exc)
            {
                Log.Error(viewModel.ActiveProject, "BA3F3F58-187A-4FD0-B2CA-31C967D48228", exc.Message);
                MessageBox.Show("Unable to delete asset data. Please contact support for further assistance. Error: $" + exc.Message, "RenraNex Error - BA3F3F58-187A-4FD0-B2CA-31C967D48228", MessageBoxType.Error);
                deletingProgressBar.Visible = false;
                controls.ForEach(
                    control =>
                    {
                        control.Visible = true;
                    }
                );
                return false;
            }
        }
        /// <summary>
        /// Copies the selected entry under the typed name and a new Guid, appends the copy to the
        /// user's collection and writes that collection back. The source comes from TypeLibrary, so
        /// a built-in entry can be cloned into an editable user copy.
        /// </summary>
        private async Task<bool> CloneCommand(DynamicLayout cloneDialogContent, List<Button> controls)
        {
            try
            {
                cloningProgressBar.Visible = true;

                //switch the visuals to provide feedback to user
                controls.ForEach(
                    control =>
                    {
                        control.Visible = false;
                    }
                );

                // Relies on the name TextBox being the layout's first child, as built in the clone
                // branch.
                TextBox cloneTextBox = cloneDialogContent.Children.ToArray()[0] as TextBox;

                string newAssetName = cloneTextBox.Text;

                //get the collection from the server (dataStructure)
                string categoryArg = JsonSerializer.Serialize(new { type = typeCategory.ToString() });
                string dataArg = "";
                bool writeResult = false;

                switch (typeCategory)
                {
                    case CategoryType.MachineTypes:
                        IMachine sourceMachine = TypeLibrary.Instance.Machines.Get(id);
                        // The JSON round trip yields a separate object, so changing its Name and
                        // Id leaves the library's entry untouched.
                        StudMachine machineClone = JsonSerializer.Deserialize<StudMachine>(JsonSerializer.Serialize(sourceMachine));
                        machineClone.Name = newAssetName;
                        // A fresh Guid keeps the copy from sharing the source's id in the
                        // collection.
                        machineClone.Id = Guid.NewGuid();
                        // The copy is appended to the user's own collection fetched from the
                        // server, not to the library's merged set.
                        List<StudMachine> updatedMachines = (await Api.Post<StudMachine[]>(Api.ApiType.TypeScriptApi, "GetUserAssets", categoryArg)).ToList();
                        updatedMachines.Add(machineClone);
                        dataArg = JsonSerializer.Serialize<dynamic>(new { type = typeCategory.ToString(), objects = updatedMachines.ToArray() });
                        writeResult = await Api.Post<bool>(Api.ApiType.TypeScriptApi, "PutUserAssets", dataArg);
                        break;
                    case CategoryType.MemberTypes:
                        IMemberType sourceMember = TypeLibrary.Instance.MemberTypes.Get(id);
                        MemberType memberClone = JsonSerializer.Deserialize<MemberType>(JsonSerializer.Serialize(sourceMember));
                        memberClone.Name = newAssetName;
                        memberClone.Id = Guid.NewGuid();
                        List<MemberType> updatedMemberTypes = (await Api.Post<MemberType[]>(Api.ApiType.TypeScriptApi, "GetUserAssets", categoryArg)).ToList();
                        updatedMemberTypes.Add(memberClone);
                        dataArg = JsonSerializer.Serialize<dynamic>(new { type = typeCategory.ToString(), objects = updatedMemberTypes.ToArray() });
                        writeResult = await Api.Post<bool>(Api.ApiType.TypeScriptApi, "PutUserAssets", dataArg);
                        break;
                    case CategoryType.ConnectionTypes:
                        // The connection table holds IConnectionType, so the entry is cast to the
                        // concrete class before copying; an entry of another class throws here.
                        ConnectionType sourceConnection = (ConnectionType)TypeLibrary.Instance.ConnectionTypes.Get(id);
                        ConnectionType connectionClone = JsonSerializer.Deserialize<ConnectionType>(JsonSerializer.Serialize(sourceConnection));
                        connectionClone.Name = newAssetName;
                        connectionClone.Id = Guid.NewGuid();
                        List<ConnectionType> updatedConnectionTypes = (await Api.Post<ConnectionType[]>(Api.ApiType.TypeScriptApi, "GetUserAssets", categoryArg)).ToList();
                        updatedConnectionTypes.Add(connectionClone);
                        dataArg = JsonSerializer.Serialize<dynamic>(new { type = typeCategory.ToString(), objects = updatedConnectionTypes.ToArray() });
                        writeResult = await Api.Post<bool>(Api.ApiType.TypeScriptApi, "PutUserAssets", dataArg);
                        break;
                    default:
                        Log.Error(viewModel.ActiveProject, "B0267274-CDB1-43B8-9898-93702FAA69F6", ("Unknown asset type category."));
                        throw new Exception("Unknown asset type category.");
                }

                // Refreshes the shared library so the new copy appears in the type lists.
                await TypeLibrary.Instance.RefreshTypes();

                cloningProgressBar.Visible = false;

                controls.ForEach(
                    control =>
                    {
                        control.Visible = true;
                    }
                );

                currentDialog.Close();
                cloningProgressBar = null;
                currentDialog = null;

                // Unlike SaveCommand, a false write result is returned rather than raised, and the
                // dialog still closes.
                return writeResult;
            }
            catch (Exception exc)
            {
                // On failure the dialog stays open with its buttons shown, so the user can change
                // the name and try again.
                Log.Error(viewModel.ActiveProject, "B79323C6-BC89-4084-BBA4-5FFF9F715C02", exc.Message);
                MessageBox.Show("Unable to clone asset data. Please contact support for further assistance. Error: $" + exc.Message, "RenraNex Error - B79323C6-BC89-4084-BBA4-5FFF9F715C02", MessageBoxType.Error);
                cloningProgressBar.Visible = false;

                controls.ForEach(
                        control =>
                        {
                            control.Visible = true;
                        }
                    );

                return false;
            }
        }

    }

    /// <summary>
    /// Member names are sent to the server through ToString() as the "type" value and shown in
    /// dialog titles, so renaming a member changes both.
    /// </summary>
    public enum CategoryType
    {
        MachineTypes,
        MemberTypes,
        ConnectionTypes
    }

    /// <summary>
    /// Chooses which dialog the Executed handler builds.
    /// </summary>
    public enum ContextMenuCommandType
    {
        Edit,
        Clone,
        Delete
    }

}
