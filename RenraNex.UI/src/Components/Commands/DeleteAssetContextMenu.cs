/*
 * Deletes the asset selected in a list box through the web API after a confirmation dialog.
 * Running the command reads the selected key and asset class, then opens a modal dialog that names
 * the asset. Its Delete button runs DeleteCommand, which checks the asset class against the user's
 * rights, posts the class, type and id as JSON, reloads the shared type library and then calls the
 * Refresh delegate supplied by the owner so its list can be rebuilt.
 */
using Eto.Drawing;
using Eto.Forms;
using RenraNex.Projects;
using RenraNex.UI.ViewModels;
using RenraNex.Web;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using static RenraNex.UI.Components.Commands.BaseAssetContextMenu;

namespace RenraNex.UI.Components.Commands
{
    internal class DeleteAssetContextMenu : BaseAssetContextMenu
    {
        /// <summary>
        /// Supplied by whoever creates the menu; the sequence it returns is ignored here, only the
        /// call matters.
        /// </summary>
        public DelegateRefreshDataStore Refresh { get; set; }

        public DeleteAssetContextMenu(IPlatformViewModel viewModel, DelegateRefreshDataStore refresh, TypeLibrary typeLibrary, ListBox contentListBox, string assetType) : base(viewModel, typeLibrary, contentListBox, assetType)
        {
            Refresh = refresh;
        }

        public override void Action_Executed(object sender, EventArgs e)
        {
            if (TypesListBox.SelectedKey != null)
            {
                AssetId = new Guid(TypesListBox.SelectedKey);
                // An id missing from AssetClassMap leaves AssetClass at its previous value, which
                // then drives the permission checks in DeleteCommand.
                if (TypeLibrary.AssetClassMap.TryGetValue(AssetId, out AssetClass assetClass))
                {
                    AssetClass = assetClass;
                }
                AssetName = (TypesListBox.SelectedValue as ListItem).Text;

                Dialog = new Dialog
                {
                    Title = $"Library - Delete {AssetType}",
                };

                ProgressBar = new ProgressBar() { Height = 20, Visible = false, Indeterminate = true };

                Dialog.Title = $"Library - Delete {AssetType}";

                ActionButton = new Button
                {
                    Text = $"Delete"
                };

                // The bool returned by DeleteCommand is awaited but not used by the click handler.
                ActionButton.Click += async (deleteSender, deleteArgs) => await DeleteCommand();

                DynamicLayout layout = new DynamicLayout()
                {
                    Spacing = new Size(5, 5),
                    Padding = 5,
                    Rows =
                   {
                         new Label() { Text = $"Are you sure you want to delete:\n{AssetName}?", HorizontalAlign = HorizontalAlign.Center },
                         
                        ProgressBar,
                   }
                };

                layout.BeginVertical(padding: 5, spacing: new Size(5, 5));
                layout.BeginHorizontal();
                layout.Add(ActionButton, true);
                layout.EndHorizontal();
                layout.EndVertical();

                Dialog.Content = layout;
                Dialog.Shown += (sender1, e1) =>
                {
                    // Centers the dialog on the primary screen after it is shown, when its size is
                    // known.
                    Dialog.Location = new Eto.Drawing.Point(
                        (int)Math.Round((Screen.PrimaryScreen.Bounds.Width / 2f) - (Dialog.Size.Width / 2)),
                        (int)Math.Round((Screen.PrimaryScreen.Bounds.Height / 2f) - (Dialog.Size.Height / 2)));
                    Dialog.Topmost = true;
                };

                Dialog.ShowModal();
            }
        }

        private async Task<bool> DeleteCommand()
        {
            try
            {
                ProgressBar.Visible = true;
                ActionButton.Visible = false;

                // Check Permissions
                if(AssetClass == AssetClass.Global)
                {
                    // Global assets are turned down for every user before any request is sent.
                    MessageBox.Show($"Global assets cannot be deleted.", "RenraNex Error", MessageBoxType.Error);
                    ProgressBar.Visible = false;
                    ActionButton.Visible = true;
                    return false;
                }

                if (AssetClass == AssetClass.Organization)
                {
                    // Organization assets need organization info with the admin flag, and a null
                    // OrganizationInfo counts as no rights; every other class passes both checks.
                    if (ViewModel.OrganizationInfo == null || !ViewModel.OrganizationInfo.admin)
                    {
                        MessageBox.Show($"User does not have delete permissions for organization assets.", "RenraNex Error", MessageBoxType.Error);
                        ProgressBar.Visible = false;
                        ActionButton.Visible = true;
                        return false;
                    }
                }


                // The id sent is the list box's current SelectedKey text, not the parsed AssetId.
                Dictionary<string, string> data = new Dictionary<string, string>
                {
                    { "AssetClass", AssetClass.ToString() },
                    { "AssetType", AssetType },
                    { "AssetId", TypesListBox.SelectedKey },
                };

                string serializeData = JsonSerializer.Serialize(data);

                // The server's bool result does not stop what follows; the library is reloaded and
                // the dialog closed whether it reports true or false.
                bool deleteResult = await Api.Post<bool>(Api.ApiType.TypeScriptApi, "DeleteAssets", serializeData);

                // The shared library is reloaded before Refresh runs, so the owner's list is
                // rebuilt from the updated types.
                await TypeLibrary.Instance.RefreshTypes();

                Refresh.Invoke();

                ProgressBar.Visible = false;
                ActionButton.Visible = true;

                Dialog.Close();

                return deleteResult;
            }
            catch(Exception err)
            {
                // Any exception from the post, the reload or a null Refresh delegate lands here;
                // the dialog stays open and false is returned.
                MessageBox.Show($"Unable to delete asset data. Please contact support for further assistance. Error: {err.Message}", "RenraNex Error - BA3F3F58-187A-4FD0-B2CA-31C967D48228", MessageBoxType.Error);
                ProgressBar.Visible = false;
                ActionButton.Visible = true;
                return false;
            }
        }
    }
}
