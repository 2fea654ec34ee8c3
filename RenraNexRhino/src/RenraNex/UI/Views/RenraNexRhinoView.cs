/*
 * Shows a Rhino dockable panel whose content switches between a login form and an authenticated
 * view, depending on the plug-in's shared view model. The constructor initializes that static view
 * model, binds it as DataContext, subscribes to its PropertyChanged and builds the first content.
 * Load re-subscribes and UnLoad unsubscribes, so a closed panel stops reacting to view-model
 * changes. Each Authenticated change rebuilds the content from scratch.
 */
using Eto.Forms;
using RenraNex.UI.ViewModels;
using RenraNex.UI.Components;
using STUDIO.Auth.UI;
using Rhino.UI;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace RenraNex.UI.Views
{
    [System.Runtime.InteropServices.Guid("5373880F-6279-4F2D-B566-728E82DCFF9B")]
    public class RenraNexRhinoView : Eto.Forms.Panel, IPanel
    {
        /// <summary>
        /// Returns the GUID of the plug-in type, not the Guid attribute placed on this panel class.
        /// </summary>
        public static System.Guid PanelId
        {
            get { return typeof(global::RenraNexRhino.RenraNexRhinoPlugIn).GUID; }
        }


        public RenraNexRhinoView()
        {
            // Relies on the plug-in's OnLoad having already assigned RhinoViewModel, which happens
            // before the panel type is registered.
            global::RenraNexRhino.RenraNexRhinoPlugIn.RhinoViewModel.InitializeBase();
            var viewModel = global::RenraNexRhino.RenraNexRhinoPlugIn.RhinoViewModel;

            this.DataContext = viewModel;
            viewModel.PropertyChanged += ViewModel_PropertyChanged;
            this.SetPanel(viewModel);
            this.UnLoad += RenraNexRhinoView_UnLoad;
            this.Load += RenraNexRhinoView_Load;
        }

        private void RenraNexRhinoView_Load(object? sender, EventArgs e)
        {
            var viewModel = global::RenraNexRhino.RenraNexRhinoPlugIn.RhinoViewModel;
            // Removing before adding keeps exactly one subscription, even when Load follows the
            // constructor's own subscription or fires more than once.
            viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            viewModel.PropertyChanged += ViewModel_PropertyChanged;
            // UnLoad removes itself, so it is re-attached here to handle the next unload after the
            // panel is shown again.
            this.UnLoad -= RenraNexRhinoView_UnLoad;
            this.UnLoad += RenraNexRhinoView_UnLoad;
        }

        private void RenraNexRhinoView_UnLoad(object? sender, EventArgs e)
        {
            global::RenraNexRhino.RenraNexRhinoPlugIn.RhinoViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            this.UnLoad -= RenraNexRhinoView_UnLoad;
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only Authenticated changes rebuild the panel; ActiveProject is matched but
                // deliberately does nothing.
                case nameof(IPlatformViewModel.Authenticated):
                    SetPanel(sender as IPlatformViewModel);
                    break;
                case nameof(IPlatformViewModel.ActiveProject):
                    break;
            }
        }

        private void SetPanel(IPlatformViewModel vm)
        {
            // Each call creates a new view instance and replaces Content, discarding the previous
            // view.
            if (vm.Authenticated)
            {
                AuthenticatedView authenticatedView = new AuthenticatedView(vm);
                this.Content = authenticatedView;
            }
            else
            {
                LoginForm loginForm = new LoginForm();
                this.Content = loginForm;
            }
        }

        /// <summary>
        /// The IPanel show, hide and close notifications are intentionally empty.
        /// </summary>
        public void PanelShown(uint documentSerialNumber, ShowPanelReason reason) { }
        public void PanelHidden(uint documentSerialNumber, ShowPanelReason reason) { }
        public void PanelClosing(uint documentSerialNumber, bool onCloseDocument) { }
    }
}
