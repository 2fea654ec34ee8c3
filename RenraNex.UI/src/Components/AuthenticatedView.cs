/*
 * Builds the signed-in main view: a tab control of five pages, each built from the same view
 * model, above a progress bar. The selected tab is bound two-way to the view model's ActiveTab,
 * and the bar's visibility follows Loading.
 */
using Eto.Forms;
using RenraNex.Projects;
using RenraNex.UI.ViewModels;

namespace RenraNex.UI.Components;

public class AuthenticatedView : Panel
{
    private IPlatformViewModel viewModel;
    private readonly ProgressBar progressBar;

    public AuthenticatedView(IPlatformViewModel vm)
    {
        viewModel = vm;
        DataContext = viewModel;

        var tabPanel = new TabControl();
        tabPanel.BindDataContext(c => c.SelectedIndex, (IPlatformViewModel m) => m.ActiveTab, DualBindingMode.TwoWay);

        var ioTab = new TabPage
        {
            Text = "File",
            Content = new IOPanel(vm),
        };

        var projectTab = new TabPage
        {
            Text = "Project",
            Content = new ProjectPanel(vm),
        };

        var objectTab = new TabPage
        {
            Text = "Object",
            Content = new SFObjectPanel<RenraNexObject>(vm),
        };

        var assetsTab = new TabPage
        {
            Text = "Assets",
            Content = new RenraNex.UI.Components.Panels.Assets(vm),
        };

        var accountTab = new TabPage
        {
            Text = "Account",
            Content = new AccountPanel(vm),
        };

        // Pages are added in this order, so ActiveTab values 0 to 4 select File, Project, Object,
        // Assets and Account; reordering these lines changes what each index opens.
        tabPanel.Pages.Add(ioTab);
        tabPanel.Pages.Add(projectTab);
        tabPanel.Pages.Add(objectTab);
        tabPanel.Pages.Add(assetsTab);
        tabPanel.Pages.Add(accountTab);

        progressBar = new ProgressBar()
        {
            Height = 20,
            Visible = false,
            Indeterminate = true,
        };

        progressBar.Bind(bar => bar.Visible, vm, viewModel => viewModel.Loading);

        // ScaleHeight gives the tab row all the spare height, while the progress bar row keeps its
        // fixed height of 20.
        Content = new TableLayout
        {
            Rows =
            {
                new TableRow(tabPanel) { ScaleHeight = true },
                new TableRow(progressBar),
            },
        };
    }
}
