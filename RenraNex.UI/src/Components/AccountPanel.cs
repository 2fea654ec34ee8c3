/*
 * Builds the account tab: a label with the signed-in user name, a Logout button, and an expanded
 * Settings group that hosts a UserSettingsPanel for the same view model. Logout goes through a
 * Command whose handler signs out through the authentication manager singleton and then sets the
 * view model's ActiveTab to 0. Handlers attached in the constructor are detached when the panel
 * unloads.
 */
using Eto.Forms;
using RenraNex.Assemblies;
using RenraNex.Model;
using RenraNex.Projects;
using RenraNex.UI.Components;
using RenraNex.UI.ViewModels;
using System;
using System.Reflection;

namespace RenraNex.UI.Components
{
    public class AccountPanel : Panel
    {
        private IPlatformViewModel viewModel;
        private readonly Button logoutButton;
        Command logoutCommand = new Command();


        public AccountPanel(IPlatformViewModel vm)
        {
            viewModel = vm;
            DataContext = viewModel;

            logoutCommand.Executed += LogoutButton_Click;
            // The user name is read once here, so the label keeps that text for the life of this
            // panel.
            var userLabel =  new Label()
            {
                Text =$"User: {STUDIO.Auth.Cognito.STUDIOAuthenticationManager.Instance.CurrentUsername}"
            };
            logoutButton = new Button()
            {
                Text = "Logout",
                Command = logoutCommand,
                Cursor = Cursors.Pointer
            };

            var usp = new UserSettingsPanel(viewModel);

            var expandedGroup = new Expander
            {
                Header = "Settings",
                Expanded = true,
                Content = new GroupBox
                {
                    Content = usp
                }
            };



            // The 10-pixel empty panels are spacers between the rows.
            TableLayout accountTable = new()
            {
                Rows = {
                    new TableRow(userLabel),
                    new TableRow(new Panel{Height =10}),
                    new TableRow(logoutButton),
                    new TableRow(new Panel{Height =10}),
                    new TableRow(expandedGroup),
                    new TableRow(new Panel{Height =10})
                }
            };



            Content = accountTable;

            UnLoad += AccountPanel_UnLoad;
        }

        private void AccountPanel_UnLoad(object sender, EventArgs e)
        {
            // After this the command no longer calls into this panel. The panel also removes its
            // own UnLoad handler so it does not run twice.
            logoutCommand.Executed -= LogoutButton_Click;
            UnLoad -= AccountPanel_UnLoad;
        }

        private void LogoutButton_Click(object sender, EventArgs e)
        {
            STUDIO.Auth.Cognito.STUDIOAuthenticationManager.Instance.LogOut();
            this.viewModel.ActiveTab = 0;
        }
    }
}
