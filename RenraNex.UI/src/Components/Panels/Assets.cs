/*
 * Shows the active project's member types, connection types and recipes as three expanders in a
 * scrolling panel under a Refresh Library button. The panel keeps each expander's item list in
 * step with the project: it subscribes to the add and remove events of the three project
 * collections. Each such event, a project switch or the panel being shown rebuilds all three lists
 * through RefreshTypeLibraryView on the UI thread. The subscriptions move with the active project
 * and are dropped on unload, so the project's events stop calling a panel that is gone.
 */
using Eto.Drawing;
using Eto.Forms;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.UI.Components.Base;
using RenraNex.UI.ViewModels;
using System;
using System.Linq;

namespace RenraNex.UI.Components.Panels
{
    internal class Assets : Panel
    {
        private IPlatformViewModel viewModel;

        /// <summary>
        /// Each expander gets a snapshot list of its collection, replaced by a fresh ToList copy on
        /// every refresh rather than tracking the collection itself.
        /// </summary>
        private AssetExpanderBase<IMemberType> memberTypes;
        private AssetExpanderBase<Connections.IConnectionType> connectionTypes;
        private AssetExpanderBase<Regions.Recipe> recipesTypes;


        public Assets(IPlatformViewModel vm)
        {
            viewModel = vm;
            DataContext = viewModel;
            Shown += Panel_Shown;
            UnLoad += Assets_UnLoad;
            // Subscribes to the collections of the project active at construction; handlers are
            // moved to the new project when the active project changes.
            RenraNexProject.OnActiveProjectChanged += RenraNexProject_OnActiveProjectChanged;
            RenraNexProject.ActiveProject.MemberTypes.OnAddItem += AssetTypes_Changed;
            RenraNexProject.ActiveProject.MemberTypes.OnRemoveItem += AssetTypes_Changed;
            RenraNexProject.ActiveProject.ConnectionTypes.OnAddItem += AssetTypes_Changed;
            RenraNexProject.ActiveProject.ConnectionTypes.OnRemoveItem += AssetTypes_Changed;
            RenraNexProject.ActiveProject.Recipes.OnAddItem += AssetTypes_Changed;
            RenraNexProject.ActiveProject.Recipes.OnRemoveItem += AssetTypes_Changed;

            memberTypes = new AssetExpanderBase<IMemberType>(viewModel, RenraNexProject.ActiveProject.MemberTypes.ToList(), "Project - Member Types");
            connectionTypes = new AssetExpanderBase<Connections.IConnectionType>(viewModel, RenraNexProject.ActiveProject.ConnectionTypes.ToList(), "Project - Connection Types");
            recipesTypes = new AssetExpanderBase<Regions.Recipe>(viewModel, RenraNexProject.ActiveProject.Recipes.ToList(), "Project - Recipes");

            // Run once in the constructor so the expanders have their data stores set before the
            // layout is built, before the panel is ever shown.
            RefreshTypeLibraryView();

            MenuBar typeLibraryMenu = new MenuBar()
            {
                Items =
                {
                    new ButtonMenuItem(RefreshTypeLibrary)
                    {
                        Text = "Refresh Library",
                    },
                },
            };

            // The button reloads the shared type library only; it does not itself rebuild the
            // project lists shown here.
            Button refreshLibraryButton = new Button(RefreshTypeLibrary)
            {
                Text = "Refresh Library",
            };

            TableLayout panelLayout = new TableLayout()
            {
                Rows =
                        {
                            memberTypes.Content,
                            connectionTypes.Content,
                            recipesTypes.Content,
                        }
            };

            Scrollable rsLibraryScrollable = new Scrollable()
            {
                Content = panelLayout,
            };
            DynamicLayout typeLibraryLayout = new DynamicLayout();

            typeLibraryLayout.BeginVertical();
            typeLibraryLayout.AddRow(refreshLibraryButton);
            // The scrollable is added with horizontal and vertical scaling, so it takes all the
            // space left below the button.
            typeLibraryLayout.Add(rsLibraryScrollable,true,true);
            typeLibraryLayout.EndVertical();

            Content = typeLibraryLayout;
        }

        private async void RefreshTypeLibrary(object sender, EventArgs e)
        {
            await TypeLibrary.Instance.RefreshTypes();
        }

        public void RefreshTypeLibraryView()
        {
            // Each list is rebuilt from the current ActiveProject, so after a project switch the
            // expanders show the new project's items.
            memberTypes.assetItems = RenraNexProject.ActiveProject.MemberTypes.ToList();
            memberTypes.SetDataStore();
            connectionTypes.assetItems = RenraNexProject.ActiveProject.ConnectionTypes.ToList();
            connectionTypes.SetDataStore();
            recipesTypes.assetItems = RenraNexProject.ActiveProject.Recipes.ToList();
            recipesTypes.SetDataStore();
        }

        private void RenraNexProject_OnActiveProjectChanged(object sender, RenraNexProject oldProject)
        {
            // When no project was active before, there is nothing to unsubscribe and only the new
            // subscriptions are made.
            if (oldProject != null)
            {
                oldProject.MemberTypes.OnAddItem -= AssetTypes_Changed;
                oldProject.MemberTypes.OnRemoveItem -= AssetTypes_Changed;
                oldProject.ConnectionTypes.OnAddItem -= AssetTypes_Changed;
                oldProject.ConnectionTypes.OnRemoveItem -= AssetTypes_Changed;
                oldProject.Recipes.OnAddItem -= AssetTypes_Changed;
                oldProject.Recipes.OnRemoveItem -= AssetTypes_Changed;
            }
            // Subscribes to the new active project in the same way as the constructor.
            RenraNexProject.ActiveProject.MemberTypes.OnAddItem += AssetTypes_Changed;
            RenraNexProject.ActiveProject.MemberTypes.OnRemoveItem += AssetTypes_Changed;
            RenraNexProject.ActiveProject.ConnectionTypes.OnAddItem += AssetTypes_Changed;
            RenraNexProject.ActiveProject.ConnectionTypes.OnRemoveItem += AssetTypes_Changed;
            RenraNexProject.ActiveProject.Recipes.OnAddItem += AssetTypes_Changed;
            RenraNexProject.ActiveProject.Recipes.OnRemoveItem += AssetTypes_Changed;
            // Invoke runs the refresh on the UI thread, so an event raised off that thread can
            // still update the controls.
            Application.Instance.Invoke(() =>
            {
                RefreshTypeLibraryView();
            });
        }

        private void Panel_Shown(object sender, EventArgs e)
        {
            Application.Instance.Invoke(() =>
            {
                RefreshTypeLibraryView();
            });
        }

        /// <summary>
        /// Handles both add and remove on all three collections; the id is ignored and all three
        /// lists are rebuilt.
        /// </summary>
        private void AssetTypes_Changed(object sender, Guid id)
        {
            Application.Instance.Invoke(() =>
            {
                RefreshTypeLibraryView();
            });
        }

        /// <summary>
        /// Unsubscribes from the project that is active at unload time, which holds the
        /// current subscriptions.
        /// </summary>
        private void Assets_UnLoad(object sender, EventArgs e)
        {
            RenraNexProject.ActiveProject.MemberTypes.OnAddItem -= AssetTypes_Changed;
            RenraNexProject.ActiveProject.MemberTypes.OnRemoveItem -= AssetTypes_Changed;
            RenraNexProject.ActiveProject.ConnectionTypes.OnAddItem -= AssetTypes_Changed;
            RenraNexProject.ActiveProject.ConnectionTypes.OnRemoveItem -= AssetTypes_Changed;
            RenraNexProject.ActiveProject.Recipes.OnAddItem -= AssetTypes_Changed;
            RenraNexProject.ActiveProject.Recipes.OnRemoveItem -= AssetTypes_Changed;
        }
    }
}
