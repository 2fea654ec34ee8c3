using Eto.Forms;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RenraNex.UI.ViewModels;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Model;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.UI.Components
{
    /// <summary>
    /// A Panel that renders a tree grid view with associated buttons and text fields.
    /// </summary>
    public class TreeGridControlPanel : Panel
    {
        /// <summary>
        /// The tree grid panel controlled by this panel.
        /// </summary>
        public TreeGridBasePanel TreeGridBasePanel { get; set; }

        /// <summary>
        /// Basic Button with an Attached Command to Execute ExpandAllCommand.
        /// </summary>
        public Button ExpandAllButton { get; set; }

        /// <summary>
        /// Basic Button with an Attached Command to Execute CollapseAllCommand.
        /// </summary>
        public Button CollapseAllButton { get; set; }

        /// <summary>
        /// Text field for entering a filter string.
        /// </summary>
        public TextBox TreeFilter { get; set; }

        /// <summary>
        /// The ViewModel that contains the controls tracked values.
        /// </summary>
        public IPlatformViewModel ViewModel { get; set; }

        /// <summary>
        /// Each Command raises Executed when its button is clicked.
        /// </summary>
        private Command expandAllCommand = new Command();
        private Command collaspeAllCommand = new Command();

        /// <summary>
        /// Replaced on every key press, so only the most recent search can still run.
        /// </summary>
        private CancellationTokenSource searchCancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Holds the pending search timer so it stays reachable until it fires.
        /// </summary>
        private Timer searchTimer;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridControlPanel"/> class.
        /// </summary>
        /// <param name="viewModel">The view model that contains the input's data.</param>
        /// <param name="treeGridBasePanel">The parent TreeGrid data viewing panel.</param>
        public TreeGridControlPanel(IPlatformViewModel viewModel, TreeGridBasePanel treeGridBasePanel)
        {

            ViewModel = viewModel;
            this.TreeGridBasePanel = treeGridBasePanel;

            expandAllCommand.Executed += ExpandAllCommand_Executed;
            ExpandAllButton = new Button() { Text = "Expand All", Command = expandAllCommand, Cursor = Cursors.Pointer };

            collaspeAllCommand.Executed += CollaspeAllCommand_Executed;
            CollapseAllButton = new Button() { Text = "Collapse All", Command = collaspeAllCommand, Cursor = Cursors.Pointer };

            // Starts disabled; nothing in this class enables it.
            TreeFilter = new TextBox() { PlaceholderText = "Filter", Enabled = false };
            TreeFilter.KeyUp += TreeFilter_KeyUp;

            TableLayout tableLayout = new TableLayout() { Rows = { new TableRow(new TableCell(ExpandAllButton, false), new TableCell(CollapseAllButton, false),  new TableCell(TreeFilter, false)) } };

            Content = tableLayout;

            UnLoad += TreeGridControlPanel_UnLoad;
        }

        private void TreeGridControlPanel_UnLoad(object sender, EventArgs e)
        {
            expandAllCommand.Executed -= ExpandAllCommand_Executed;
            collaspeAllCommand.Executed -= CollaspeAllCommand_Executed;
            TreeFilter.KeyUp -= TreeFilter_KeyUp;

            UnLoad -= TreeGridControlPanel_UnLoad;
        }

        /// <summary>
        /// Event handler to allow for search filter to be run.
        /// </summary>
        private void TreeFilter_KeyUp(object sender, KeyEventArgs e)
        {
            // Cancels the pending search, so typing within 500 ms of the last key press restarts
            // the delay. Only the final text gets searched.
            searchCancellationTokenSource.Cancel();
            ViewModel.Loading = false;

            searchCancellationTokenSource = new CancellationTokenSource();
            ViewModel.Loading = true;

            // A one-shot System.Threading.Timer: it fires once after 500 ms and never repeats. The
            // panel keeps a reference to it.
            searchTimer = new Timer(SearchFunction, searchCancellationTokenSource.Token, 500, Timeout.Infinite);
        }

        /// <summary>
        /// Expands the TreeGrid to contain the listed project RenraNexObjects that satisfy the search criteria.
        /// </summary>
        /// <param name="state">Task thread cancelation token.</param>
        private void SearchFunction(object state)
        {
            // The token is the one captured when this timer was created; a later key press will
            // have cancelled it.
            if (((CancellationToken)state).IsCancellationRequested)
            {
                // The task was canceled
                ViewModel.Loading = false;
                return;
            }

            HashSet<Guid> hits = new HashSet<Guid>();

            Application.Instance.Invoke(() =>
            {
                // An empty filter clears rootItems and adds every structure back to the tree.
                if (TreeFilter.Text.Length == 0)
                {
                    TreeGridBasePanel.rootItems.Clear();
                    foreach (Structure structure in RenraNexProject.ActiveProject.Structures)
                    {
                        TreeGridBasePanel.AddStructureToTree(structure);
                    }

                    TreeGridBasePanel.treeGridView.ReloadData();
                    ViewModel.Loading = false;
                    return;
                }

                // The lower-casing has no effect, because every comparison below is
                // OrdinalIgnoreCase.
                string search = TreeFilter.Text.ToLower();

                foreach (Structure structure in RenraNexProject.ActiveProject.Structures)
                {
                    // A match on the name or on any part of the Guid's text, such as a few hex
                    // digits, counts as a hit.
                    if (structure.Name.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0 || structure.Id.ToString().IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        hits.Add(structure.Id);
                        continue;
                    }
                    else
                    {
                        foreach (IAssembly assembly in structure.Assemblies)
                        {
                            if (assembly.Name.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0 || assembly.Id.ToString().IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                // A matching assembly or member adds its whole structure, so
                                // results are always shown at structure level.
                                hits.Add(structure.Id);
                                break;
                            }
                            else
                            {
                                // Skips fetching members when the assembly has none.
                                if (assembly.MemberIds.Count > 0)
                                {
                                    foreach (Member member in assembly.GetMembers())
                                    {
                                        if (member.Name.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0 || member.Id.ToString().IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
                                        {
                                            hits.Add(structure.Id);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Clears the tree before the hits are added, so only matching structures remain.
                TreeGridBasePanel.rootItems.Clear();

                foreach (Guid id in hits)
                {
                    TreeGridBasePanel.AddStructureToTree(RenraNexProject.ActiveProject.Structures.Get(id));
                }

                TreeGridBasePanel.treeGridView.ReloadData();
            });

            // Runs after the Invoke delegate returns; in the empty-filter case Loading has already
            // been cleared inside it.
            ViewModel.Loading = false;
        }

        /// <summary>
        /// Expands all currently rendered structure and assembly items.
        /// </summary>
        private void ExpandAllCommand_Executed(object sender, EventArgs e)
        {
            // Goes only two levels deep, structures and their assemblies; member items are not
            // changed.
            foreach (TreeGridItem structure in TreeGridBasePanel.rootItems)
            {
                if (structure.Expandable)
                {
                    structure.Expanded = true;
                }

                foreach (TreeGridItem assembly in structure.Children)
                {
                    if (assembly.Expandable)
                    {
                        assembly.Expanded = true;
                    }
                }
            }

            // Reloads so the changed Expanded flags appear in the grid.
            TreeGridBasePanel.treeGridView.ReloadData();
        }

        /// <summary>
        /// Collapses all currently rendered structure and assembly items.
        /// </summary>
        private void CollaspeAllCommand_Executed(object sender, EventArgs e)
        {
            foreach (TreeGridItem structure in TreeGridBasePanel.rootItems)
            {
                if (structure.Expandable)
                {
                    structure.Expanded = false;
                }

                foreach (TreeGridItem assembly in structure.Children)
                {
                    if (assembly.Expandable)
                    {
                        assembly.Expanded = false;
                    }
                }
            }

            TreeGridBasePanel.treeGridView.ReloadData();
        }
    }
}
