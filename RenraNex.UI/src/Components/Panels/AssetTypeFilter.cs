/*
 * A row of four check boxes that choose which asset classes (local, user, global, organization)
 * are shown. Each box is two-way bound to a bool property on the panel itself, and each setter
 * raises PropertyChanged, so other code can listen to the panel rather than to the boxes. All four
 * properties start true, so every box begins checked.
 */
using Eto.Forms;
using RenraNex.UI.ViewModels;

namespace RenraNex.UI.Components.Panels
{
    internal class AssetTypeFilter : Panel, System.ComponentModel.INotifyPropertyChanged
    {
        private IPlatformViewModel viewModel;

        /// <summary>
        /// Like the three fields below, this backs a property whose setter writes and notifies only
        /// when the value really changes, which keeps the two-way binding from echoing the same
        /// value back and forth.
        /// </summary>
        private bool _localTypesVisible = true;
        public bool LocalTypesVisible
        {
            get => _localTypesVisible;
            set
            {
                if (_localTypesVisible != value)
                {
                    _localTypesVisible = value;
                    OnPropertyChanged(nameof(LocalTypesVisible));
                }
            }
        }

        private bool _userTypesVisible = true;
        public bool UserTypesVisible
        {
            get => _userTypesVisible;
            set
            {
                if (_userTypesVisible != value)
                {
                    _userTypesVisible = value;
                    OnPropertyChanged(nameof(UserTypesVisible));
                }
            }
        }

        private bool _globalTypesVisible = true;
        public bool GlobalTypesVisible
        {
            get => _globalTypesVisible;
            set
            {
                if (_globalTypesVisible != value)
                {
                    _globalTypesVisible = value;
                    OnPropertyChanged(nameof(GlobalTypesVisible));
                }
            }
        }

        private bool _organizationTypesVisible = true;
        public bool OrganizationTypesVisible
        {
            get => _organizationTypesVisible;
            set
            {
                if (_organizationTypesVisible != value)
                {
                    _organizationTypesVisible = value;
                    OnPropertyChanged(nameof(OrganizationTypesVisible));
                }
            }
        }

        private CheckBox localTypesVisibleCheckBox;
        private CheckBox userTypesVisibleCheckBox;
        private CheckBox globalTypesVisibleCheckBox;
        private CheckBox organizationTypesVisibleCheckBox;

        public AssetTypeFilter(IPlatformViewModel vm)
        {
            viewModel = vm;

            // The panel is its own data context, so the BindDataContext calls below resolve their
            // lambdas against this AssetTypeFilter instance.
            DataContext = this;

            localTypesVisibleCheckBox = new CheckBox { Text = "Local" };
            userTypesVisibleCheckBox = new CheckBox { Text = "User" };
            globalTypesVisibleCheckBox = new CheckBox { Text = "Global" };
            organizationTypesVisibleCheckBox = new CheckBox { Text = "Organization" };



            // TwoWay: ticking a box sets the property, and setting the property in code updates
            // the box.
            localTypesVisibleCheckBox.BindDataContext(c => c.Checked, (AssetTypeFilter m) => m.LocalTypesVisible, DualBindingMode.TwoWay);
            userTypesVisibleCheckBox.BindDataContext(c => c.Checked, (AssetTypeFilter m) => m.UserTypesVisible, DualBindingMode.TwoWay);
            globalTypesVisibleCheckBox.BindDataContext(c => c.Checked, (AssetTypeFilter m) => m.GlobalTypesVisible, DualBindingMode.TwoWay);
            organizationTypesVisibleCheckBox.BindDataContext(c => c.Checked, (AssetTypeFilter m) => m.OrganizationTypesVisible, DualBindingMode.TwoWay);



            DynamicLayout dynamicLayout = new DynamicLayout();

            dynamicLayout.BeginVertical();
            dynamicLayout.BeginHorizontal();
            // Each box is added with horizontal scaling on, so the four share the row width.
            dynamicLayout.Add(localTypesVisibleCheckBox,true);
            dynamicLayout.Add(userTypesVisibleCheckBox, true);
            dynamicLayout.Add(globalTypesVisibleCheckBox, true);
            dynamicLayout.Add(organizationTypesVisibleCheckBox, true);
            dynamicLayout.EndHorizontal();
            dynamicLayout.EndVertical();

            Content = dynamicLayout;
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Called only by the property setters, and only when a value changed.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
