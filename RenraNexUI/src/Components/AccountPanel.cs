/*
 * Builds the account tab: a label with the signed-in user name, a logout button and an expanded
 * settings section, stacked in a table with 10-pixel spacer rows. Logout runs through a command
 * whose handler is detached again when the panel unloads.
 */
using Eto.Drawing;
using Eto.Forms;
using STUDIO.Auth.Cognito;
using RenraNexUI.ViewModels;
using System;

namespace RenraNexUI.Components
{
    public class AccountPanel : Panel
    {
        private readonly Button logoutButton;
        private BaseViewModel viewModel;
        private Command logoutCommand = new Command();

        public AccountPanel(BaseViewModel vm)
        {
            viewModel = vm;
            DataContext = viewModel;

            // The user name is read once here, so the label keeps the name from construction time
            // even if the signed-in user changes later.
            var userLabel = new Label() { Text = "User: " + STUDIOAuthenticationManager.Instance.CurrentUsername };

            // Build Logout Button & logic
            logoutCommand.Executed += LogoutButton_Click;
            logoutButton = new Button
            {
                Text = "Logout",
                Command = logoutCommand,
                Cursor = Cursors.Pointer
            };

            // Build Settings Panel
            var settingsPanel = new UserSettingsPanel(viewModel);
            var settingsExpander = new Expander { Header = "Settings", Expanded = true, Content = new GroupBox { Content = settingsPanel } };

            Content = new TableLayout
            {
                Rows =
                {
                    new TableRow(userLabel),
                    new TableRow(new Panel(){Height = 10 }),
                    new TableRow(logoutButton),
                    new TableRow(new Panel(){Height = 10 }),
                    new TableRow(settingsExpander),
                    new TableRow(new Panel(){Height = 10 })
                }
            };

            UnLoad += AccountPanel_UnLoad;
        }

        private void AccountPanel_UnLoad(object sender, EventArgs e)
        {
            // Both handlers are removed on unload, so the panel stops listening to the command and
            // to its own event.
            logoutCommand.Executed -= LogoutButton_Click;
            UnLoad -= AccountPanel_UnLoad;
        }

        private void LogoutButton_Click(object sender, EventArgs e)
        {
            STUDIOAuthenticationManager.Instance.LogOut();
            // Setting ActiveTab to 0 selects the first tab, because AuthenticatedView binds its
            // tab index two-way to this property.
            viewModel.ActiveTab = 0;
        }
    }
}
