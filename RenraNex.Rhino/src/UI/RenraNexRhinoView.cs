/*
 * A Rhino panel that shows a login form or an authenticated view, depending on the shared view
 * model's Authenticated flag. Setup waits until the panel is first shown, then awaits an
 * authentication check and pulls the view model from the plug-in. After that it hooks the Load,
 * UnLoad and PropertyChanged events and sets the content. Load re-attaches the property handler
 * and rebuilds the content if it no longer matches the flag. UnLoad detaches the handler, and
 * every later Authenticated change swaps the content.
 */
using Eto.Forms;
using Rhino.UI;
using STUDIO.Auth.UI;
using STUDIO.RhinoCommon.Auth;
using RenraNex.UI.Components;
using System;
using System.ComponentModel;

namespace RenraNex.Rhino.UI
{
    [System.Runtime.InteropServices.Guid("5373880F-6279-4F2D-B566-728E82DCFF9B")]
    public class RenraNexRhinoView : Panel, IPanel
    {
        bool initialized = false;
        private RhinoViewModel vm;

        public static Guid PanelId
        {
            get { return typeof(RenraNexRhinoPlugIn).GUID; }
        }

        public RenraNexRhinoView() : base()
        {
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The flag is set before the call so setup runs once per panel instance, however often
            // it is shown.
            if (!initialized)
            {
                initialized = true;
                InitializePanel();
            }
        }

        /// <summary>
        /// Until the awaited check finishes, vm stays null and no Load, UnLoad or PropertyChanged
        /// handlers are attached, so none of them run against a null view model.
        /// </summary>
        private async void InitializePanel()
        {
            bool isAuthenticated = await RhinoActiveAccount.EnsureValidAuthenticationAsync();

            vm = RenraNexRhinoPlugIn.RhinoViewModel;
            vm.Authenticated = isAuthenticated;

            if (isAuthenticated)
            {
                vm.InitializeBase();
            }

            this.UnLoad += RenraNexRhinoView_UnLoad;
            this.Load += RenraNexRhinoView_Load;
            vm.PropertyChanged += ViewModel_PropertyChanged;

            SetPanel(vm.Authenticated);
        }

        private void RenraNexRhinoView_Load(object sender, EventArgs e)
        {
            // Removing before adding leaves exactly one subscription, whether or not UnLoad had
            // detached it; removing an absent handler does nothing.
            vm.PropertyChanged -= ViewModel_PropertyChanged;
            vm.PropertyChanged += ViewModel_PropertyChanged;
            // Content is rebuilt only on a mismatch, for example when Authenticated is true but a
            // LoginForm is still showing.
            if (vm.Authenticated != (Content is AuthenticatedView))
                SetPanel(vm.Authenticated);
        }

        private void RenraNexRhinoView_UnLoad(object sender, EventArgs e)
        {
            if (vm != null) vm.PropertyChanged -= ViewModel_PropertyChanged;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(vm.Authenticated))
            {
                SetPanel(vm.Authenticated);
            }
        }

        /// <summary>
        /// Each call builds a new view and replaces whatever content was there before.
        /// </summary>
        private void SetPanel(bool authenticated)
        {
            if (authenticated)
            {
                this.Content = new AuthenticatedView(vm);
            }
            else
            {
                this.Content = new LoginForm();
            }
        }

        #region IPanel Methods
        public void PanelShown(uint documentSerialNumber, ShowPanelReason reason)
        {
        }

        public void PanelHidden(uint documentSerialNumber, ShowPanelReason reason)
        {
        }

        public void PanelClosing(uint documentSerialNumber, bool onCloseDocument)
        {
        }
        #endregion
    }
}
