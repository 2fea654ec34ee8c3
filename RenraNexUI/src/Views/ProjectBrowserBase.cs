/*
 * Top-level window that shows the login form while the view model is signed out and the tabbed
 * signed-in view once it is signed in, swapping content on each Authenticated change.
 */
using Eto.Forms;
using Eto.Drawing;
using RenraNexUI.ViewModels;
using RenraNexUI.Components;
using System.ComponentModel;
using STUDIO.Auth.UI;
using RenraNex.Projects;
using STUDIO.Core.DataStructures;
using RenraNex.Structures;
using RenraNex.Commands;
using RenraNexUI.Utilities;
using RenraNex.Members;
using RenraNex.Web;
using STUDIO.Auth.Cognito;
using RenraNex.Logging;
using RenraNex.Constants;
using RenraNex.Utility.QC;
using RenraNex.Regions;
using RenraNex.Assemblies;

namespace RenraNexUI.Views
{
    public class ProjectBrowserBase : Form
    {
        public ProjectBrowserBase(BaseViewModel vm)
        {
            Title = "Project Browser Base";
            ClientSize = new Size(500, 500);

            vm.PropertyChanged += ViewModel_PropertyChanged;
            SetPanel(vm);
        }

        /// <summary>
        /// The sender is the view model, since its Authenticated notifications pass itself;
        /// ActiveProject changes are recognized but need no action here.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(BaseViewModel.Authenticated):
                    SetPanel(sender as BaseViewModel);
                    break;
                case nameof(BaseViewModel.ActiveProject):
                    break;
            }
        }

        private void SetPanel(BaseViewModel vm)
        {
            if (vm.Authenticated)
            {
                // A fresh AuthenticatedView is built on every sign-in, so its tabs start from the
                // view model's current state.
                var panel = new AuthenticatedView(vm);
                Content = panel;
            }
            else
            {
                var panel = new LoginForm();
                Content = panel;
            }
        }
    }
}
