/*
 * Copies the asset selected in a list box into the active project under a new name. Running the
 * command parses the selected key as a Guid, looks up its asset class and opens a modal dialog
 * whose name box starts as the old name plus "-copy". The dialog's button calls CopyToProject,
 * which picks the generic CopyToProj from the asset type string and then closes the dialog. The
 * dialog, progress bar and button that CopyToProject uses are created in Action_Executed, so it
 * works only after that method has run.
 */
using Eto.Drawing;
using Eto.Forms;
using RenraNex.Connections;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Recipes;
using RenraNex.UI.ViewModels;
using System;

namespace RenraNex.UI.Components.Commands
{
    internal partial class CopyAssetContextMenu : BaseAssetContextMenu
    {
        public TextBox CopyNameTextBox { get; set; }

        public CopyAssetContextMenu(IPlatformViewModel viewModel, TypeLibrary typeLibrary, ListBox contentListBox, string assetType) : base(viewModel, typeLibrary, contentListBox, assetType)
        {
        }

        public override void Action_Executed(object sender, EventArgs e)
        {
            // With no selection the command does nothing and no dialog opens.
            if (TypesListBox.SelectedKey != null)
            {
                // The selected key must be Guid text; any other text makes the Guid constructor
                // throw here, outside any catch.
                AssetId = new Guid(TypesListBox.SelectedKey);
                // If the Guid is not in AssetClassMap, AssetClass keeps whatever value it held
                // before.
                if (TypeLibrary.AssetClassMap.TryGetValue(AssetId, out AssetClass assetClass))
                {
                    AssetClass = assetClass;
                }
                AssetName = (TypesListBox.SelectedValue as ListItem).Text;

                // The title drops the last letter of the type name, so "Recipes" shows as "Copy
                // Recipe".
                Dialog = new Dialog
                {
                    Title = $"Project - Copy {AssetType.Substring(0, AssetType.Length - 1)}",
                };

                ProgressBar = new ProgressBar() { Height = 20, Visible = false, Indeterminate = true };

                CopyNameTextBox = new TextBox()
                {
                    Text = $"{AssetName}-copy",
                };

                ActionButton = new Button
                {
                    Text = $"Copy to Project"
                };

                ActionButton.Click += (copySender, copyArgs) => CopyToProject();

                DynamicLayout layout = new DynamicLayout()
                {
                    Spacing = new Size(5, 5),
                    Padding = 5,
                    Rows =
                   {
                      new Label{ Text = "Asset Name:" },
                      CopyNameTextBox,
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
                    // Centers the dialog once it has a size: on a 1920-wide screen with a 400-wide
                    // dialog, X is 960 - 200 = 760.
                    Dialog.Location = new Eto.Drawing.Point(
                        (int)Math.Round((Screen.PrimaryScreen.Bounds.Width / 2f) - (Dialog.Size.Width / 2)),
                        (int)Math.Round((Screen.PrimaryScreen.Bounds.Height / 2f) - (Dialog.Size.Height / 2)));
                    Dialog.Topmost = true;
                };

                Dialog.ShowModal();
            }
        }

        private async void CopyToProject()
        {
            try
            {
                ProgressBar.Visible = true;
                ActionButton.Visible = false;

                string assetName = CopyNameTextBox.Text;

                // Only the four listed type strings copy anything; any other value skips the
                // switch and the dialog still closes.
                switch (AssetType)
                {
                    case "MachineTypes":
                        CopyToProj<IMachine>(assetName);
                        break;
                    case "MemberTypes":
                        CopyToProj<IMemberType>(assetName);
                        break;
                    case "ConnectionTypes":
                        CopyToProj<IConnectionType>(assetName);
                        break;
                    case "Recipes":
                        CopyToProj<Regions.Recipe>(assetName);
                        break;
                }

                ProgressBar.Visible = false;
                ActionButton.Visible = true;

                Dialog.Close();
            }
            catch (Exception err)
            {
                // On failure the dialog stays open and the button is shown again, so the user can
                // try again.
                MessageBox.Show($"Unable to copy asset data. Please contact support for further assistance. Error: {err.Message}", "RenraNex Error - B79323C6-BC89-4084-BBA4-5FFF9F715C02", MessageBoxType.Error);
                ProgressBar.Visible = false;
                ActionButton.Visible = true;
            }
        }
    }
}
