/*
 * Toolbar above a TreeGridBasePanel: two buttons expand or collapse the tree, and a text box
 * filters the root structures. Each key release restarts a 500 ms one-shot timer with a fresh
 * cancellation token. When the timer fires on a worker thread, SearchFunction moves onto the UI
 * thread and rebuilds the base panel's rootItems from the active project. The rebuild uses either
 * all structures or only those whose own, assembly or member name or Id contains the text, then
 * reloads the grid. The view model's Loading flag marks a pending search.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Eto.Forms;

using RenraNex.Projects;
using RenraNex.Structures;

using RenraNexUI.ViewModels;

namespace RenraNexUI.Components
{
    public class TreeGridControlPanel : Panel
    {
        public TreeGridBasePanel TreeGridBasePanel { get; set; }
        public Button ExpandAllButton { get; set; }
        public Button CollapseAllButton { get; set; }
        public TextBox TreeFilter { get; set; }
        public BaseViewModel ViewModel { get; set; } = null;

        /// <summary>
        /// This is replaced on each key release, so only the latest source is left uncancelled.
        /// </summary>
        private CancellationTokenSource searchCancellationTokenSource = new CancellationTokenSource();
        private Timer searchTimer;
        private Command expandAllCommand = new Command();
        private Command collaspeAllCommand = new Command();

        public TreeGridControlPanel(BaseViewModel viewModel, TreeGridBasePanel treeGridBasePanel)
        {
            ViewModel = viewModel;
            TreeGridBasePanel = treeGridBasePanel;

            // Expand All button
            expandAllCommand.Executed += ExpandAllCommand_Executed;
            ExpandAllButton = new Button() { Text = "Expand All", Command = expandAllCommand, Cursor = Cursors.Pointer };

            // Collapse All button
            collaspeAllCommand.Executed += CollaspeAllCommand_Executed;
            CollapseAllButton = new Button() { Text = "Collapse All", Command = collaspeAllCommand, Cursor = Cursors.Pointer };

            // search filter
            TreeFilter = new TextBox() { PlaceholderText = "Filter", Enabled = false };
            TreeFilter.KeyUp += TreeFilter_KeyUp;

            var controlPanelLayout = new TableLayout()
            {
                Rows =
                {
                    new TableRow(new TableCell(ExpandAllButton, false), new TableCell(CollapseAllButton, false), new TableCell(TreeFilter, false))
                }
            };

            Content = controlPanelLayout;
            UnLoad += TreeGridControlPanel_UnLoad;
        }

        private void TreeGridControlPanel_UnLoad(object sender, System.EventArgs e)
        {
            expandAllCommand.Executed -= ExpandAllCommand_Executed;
            collaspeAllCommand.Executed -= CollaspeAllCommand_Executed;
            TreeFilter.KeyUp -= TreeFilter_KeyUp;
            this.UnLoad -= TreeGridControlPanel_UnLoad;
        }

        private void TreeFilter_KeyUp(object sender, KeyEventArgs e)
        {
            // Cancelling the old source makes a timer callback already holding its token return
            // early instead of rebuilding the tree.
            searchCancellationTokenSource.Cancel();
            ViewModel.Loading = false;

            searchCancellationTokenSource = new CancellationTokenSource();
            ViewModel.Loading = true;

            // Debounces the filter: the search runs 500 ms after the last key, once. The timer is
            // kept in a field.
            searchTimer?.Dispose();
            // Timeout.Infinite as the period makes the timer fire once. Disposing the previous
            // timer first drops a pending search, so typing abc quickly runs one search, 500 ms
            // after the c.
            searchTimer = new Timer(SearchFunction, searchCancellationTokenSource.Token, 500, Timeout.Infinite);
        }

        private void SearchFunction(object state)
        {
            // The token arrives boxed as the timer state and still reflects any later cancellation
            // of its source.
            var cancellationToken = (CancellationToken)state;

            if (cancellationToken.IsCancellationRequested)
            {
                ViewModel.Loading = false;
                return;             
            }

            var hits = new HashSet<Guid>();

            // The timer callback runs on a thread-pool thread, so all control and tree access goes
            // through a synchronous Invoke on the UI thread.
            Application.Instance.Invoke(() =>
            {
                // Empty filter text restores every structure of the active project.
                if (TreeFilter.Text.Length == 0)
                {
                    TreeGridBasePanel.rootItems.Clear();

                    foreach (var structure in RenraNexProject.ActiveProject.Structures)
                    {
                        TreeGridBasePanel.AddStructureToTree(structure);
                    }

                    TreeGridBasePanel.treeGridView.ReloadData();

                    ViewModel.Loading = false;
                }
                else
                {
                    var searchText = TreeFilter.Text.ToLower();

                    foreach (var structure in RenraNexProject.ActiveProject.Structures)
                    {
                        // Matching is a case-insensitive substring test. Guid.ToString gives the
                        // hyphenated hex form, so typing a few hex digits of an Id also matches.
                        if (structure.Name.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 || structure.Id.ToString().IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            hits.Add(structure.Id);
                        }
                        else
                        {
                            foreach (var assembly in structure.Assemblies)
                            {
                                if (assembly.Name.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 || assembly.Id.ToString().IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    hits.Add(structure.Id);
                                    // A matching assembly settles the structure, so its remaining
                                    // assemblies are skipped.
                                    break;
                                }

                                if (assembly.MemberIds.Count > 0)
                                {
                                    foreach (var member in assembly.GetMembers())
                                    {
                                        if (member.Name.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 || member.Id.ToString().IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
                                        {
                                            hits.Add(structure.Id);
                                            // This break leaves only the member loop. Later
                                            // assemblies are still scanned, and the set keeps the
                                            // structure Id only once.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    TreeGridBasePanel.rootItems.Clear();

                    foreach (var id in hits)
                    {
                        // The rows are rebuilt from the set of hit Ids, each looked up in the
                        // active project.
                        TreeGridBasePanel.AddStructureToTree(RenraNexProject.ActiveProject.Structures.Get(id));
                    }

                    TreeGridBasePanel.treeGridView.ReloadData();
                }
            });

            // Cleared after Invoke returns, which covers the non-empty branch too.
            ViewModel.Loading = false;
        }

        private void ExpandAllCommand_Executed(object sender, EventArgs e)
        {
            // Only root rows and their direct children are changed; deeper levels keep their
            // state.
            foreach (TreeGridItem item in TreeGridBasePanel.rootItems)
            {
                if (item.Expandable)
                {
                    item.Expanded = true;
                }

                foreach (TreeGridItem childItem in item.Children)
                {
                    if (childItem.Expandable)
                    {
                        childItem.Expanded = true;
                    }
                }
            }

            TreeGridBasePanel.treeGridView.ReloadData();
        }

        private void CollaspeAllCommand_Executed(object sender, EventArgs e)
        {
            // Same two-level walk as expand, setting Expanded to false.
            foreach (TreeGridItem item in TreeGridBasePanel.rootItems)
            {
                if (item.Expandable)
                {
                    item.Expanded = false;
                }

                foreach (TreeGridItem childItem in item.Children)
                {
                    if (childItem.Expandable)
                    {
                        childItem.Expanded = false;
                    }
                }
            }

            TreeGridBasePanel.treeGridView.ReloadData();
        }
    }
}
