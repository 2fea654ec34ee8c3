/*
 * Shows a Rhino panel whose content is either a login form or an authenticated view, chosen by the
 * plug-in's shared view model's Authenticated flag. The constructor initializes that view model,
 * subscribes to its PropertyChanged and sets the first content. Load re-subscribes and rebuilds
 * only on mismatch; UnLoad unsubscribes so the shared view model stops updating an unloaded panel.
 */
using STUDIO.Auth.UI;
using STUDIO.Core;
using RenraNexRhino;
using RenraNexUI.Components;
using RenraNexUI.ViewModels;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace RenraNexUI.Views
{
    [System.Runtime.InteropServices.Guid("5373880F-6279-4F2D-B566-728E82DCFF9B")]
    public class RenraNexRhinoView : Eto.Forms.Panel, Rhino.UI.IPanel
    {
        public static Guid PanelId
        {
            // Returns the plug-in type's GUID, not the Guid attribute on this panel class.
            get { return typeof(RenraNexRhinoPlugIn).GUID; }
        }

        public RenraNexRhinoView()
        {
            RenraNexRhinoPlugIn.RhinoViewModel.InitializeBase();

            var vm = RenraNexRhinoPlugIn.RhinoViewModel;
            DataContext = vm;
            vm.PropertyChanged += ViewModel_PropertyChanged;
            this.SetPanel(vm);

            this.Load += RenraNexRhinoView_Load;
            this.UnLoad += RenraNexRhinoView_UnLoad;
        }

        private void RenraNexRhinoView_Load(object sender, EventArgs e)
        {
            var vm = RenraNexRhinoPlugIn.RhinoViewModel;
            // Removing before adding keeps a single subscription even though the constructor
            // already subscribed.
            vm.PropertyChanged -= ViewModel_PropertyChanged;
            vm.PropertyChanged += ViewModel_PropertyChanged;
            // For example, Authenticated true while a LoginForm is shown triggers a rebuild; a
            // match keeps the current view instance.
            if (vm.Authenticated != (Content is AuthenticatedView))
                SetPanel(vm);
        }

        private void RenraNexRhinoView_UnLoad(object sender, EventArgs e)
        {
            RenraNexRhinoPlugIn.RhinoViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var propName = e.PropertyName;
            switch(propName)
            {
                case "Authenticated":
                    SetPanel(sender as BaseViewModel);
                break;

                case "ActiveProject":
                break;
            }
        }

        /// <summary>
        /// Builds a fresh view on every call.
        /// </summary>
        private void SetPanel(BaseViewModel vm)
        {
            if (vm.Authenticated)
            {
                var v = new AuthenticatedView(vm);
                Content = v;
            }
            else
            {
                var v = new LoginForm();
                Content = v;
            }
        }

        /// <summary>
        /// Rhino panel lifecycle callbacks; no work is done here.
        /// </summary>
        public void PanelShown(uint documentSerialNumber, Rhino.UI.ShowPanelReason reason)
        {
        }

        public void PanelHidden(uint documentSerialNumber, Rhino.UI.ShowPanelReason reason)
        {
        }

        public void PanelClosing(uint documentSerialNumber, bool onCloseDocument)
        {
        }
    }
}
