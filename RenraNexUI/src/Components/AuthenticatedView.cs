/*
 * Assembles the main signed-in view: five tabs, each built from the same view model, above a
 * progress bar. The tab selection and the bar's visibility follow view-model properties, so other
 * code drives them by setting ActiveTab and Loading.
 */
using Eto.Forms;
using RenraNexUI.ViewModels;
using System;

namespace RenraNexUI.Components
{
    public class AuthenticatedView : Panel
    {
        private BaseViewModel viewModel;
        private readonly ProgressBar progressBar;

        public AuthenticatedView(BaseViewModel vm)
        {
            viewModel = vm;
            DataContext = viewModel;

            var tabs = new TabControl();

            // The two-way binding keeps SelectedIndex and ActiveTab in step: clicking a tab
            // updates the model, and setting ActiveTab, as logout does with 0, switches the shown
            // tab.
            tabs.BindDataContext(c => c.SelectedIndex, (BaseViewModel m) => m.ActiveTab, DualBindingMode.TwoWay);

            var ioTab = new TabPage
            {
                Text = "File",
                Content = new IOPanel(vm)
            };

            var projectTab = new TabPage
            {
                Text = "Project",
                Content = new ProjectPanel(vm)
            };

            var sfObjectTab = new TabPage
            {
                Text = "Object",
                Content = new SFObjectPanel<RenraNex.Projects.RenraNexObject>(vm)
            };

            var typesTab = new TabPage()
            {
                Text = "Assets",
                Content = new TypeLibraryPanel(vm)
            };

            var accountTab = new TabPage
            {
                Text = "Account",
                Content = new AccountPanel(vm)
            };

            // The add order fixes each tab's index: 0 File, 1 Project, 2 Object, 3 Assets, 4
            // Account; ActiveTab values refer to these positions.
            tabs.Pages.Add(ioTab);
            tabs.Pages.Add(projectTab);
            tabs.Pages.Add(sfObjectTab);
            tabs.Pages.Add(typesTab);
            tabs.Pages.Add(accountTab);

            // Progress bar that will be visible only during an operation.
            progressBar = new ProgressBar
            {
                Height = 20,
                Visible = false,
                Indeterminate = true,
            };
            // The bar is shown while Loading is true; being indeterminate, it animates without
            // showing any amount of progress.
            progressBar.Bind(bar => bar.Visible, vm, viewModel => viewModel.Loading);

            // Add components to the main layout
            Content = new TableLayout
            {
                Rows =
                {
                    new TableRow(tabs) { ScaleHeight = true },
                    new TableRow(progressBar)
                }
            };
        }
    }
}
