/*
 * Shows a collapsible panel that lists a project's assets of one type. The user can add assets
 * from the type library, a .stud file or a .json file, and can edit, save, copy and remove them
 * through a context menu. The constructor calls SetDataStore, which builds the controls once and
 * afterwards only swaps the project list's data; a library-update event reruns it on the UI
 * thread. RefreshCloudLibraryDataStore builds the library list and sets AssetType, so it must run
 * before the menu commands that take AssetType are created. The library dialog filters that list
 * by each asset's class through AssetFilter_PropertyChanged.
 */
using STUDIO.Core.DataStructures;
using STUDIO.Units.Conversion;
using RenraNex.UI.ViewModels;
using STUDIO.Units;
using RenraNex.UI.Components.Commands;
using System.Collections.Generic;
using System.Linq;
using RenraNex.UI.Components.Panels;
using RenraNex.Projects;
using RenraNex.Serialization;
using System;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Input;
using Eto.Forms;
using Eto.Drawing;

namespace RenraNex.UI.Components.Base
{
    /// <summary>
    /// T must be exactly IMemberType, IConnectionType or Recipe; any other T throws
    /// NotSupportedException from the constructor, because the first SetDataStore call reaches the
    /// switch in RefreshCloudLibraryDataStore.
    /// </summary>
    internal class AssetExpanderBase<T> : Expander where T : IRenraNexAsset
    {
        /// <summary>
        /// Handed to every context-menu command and to the filter panel, so it must be set before
        /// SetDataStore runs.
        /// </summary>
        private IPlatformViewModel viewModel;
        /// <summary>
        /// Starts empty and is replaced with a fresh list of ListItems on every SetDataStore call.
        /// </summary>
        private IEnumerable<Object> projectAssetListBoxDataStore = new List<Object>(); //data store for projectAssetListBox
        private ListBox projectAssetListBox;               //list showing project assets
        /// <summary>
        /// Rebuilt each time the library dialog is opened, while the list box placed inside it is
        /// created once and reused.
        /// </summary>
        private Dialog cloudAssetDialog;
        private ListBox cloudAssetDialogListBox;
        /// <summary>
        /// Holds an unevaluated LINQ query over the library table, so each enumeration reads the
        /// table's current contents and makes new ListItems.
        /// </summary>
        private IEnumerable<Object> cloudAssetDialogDataStore; //data store for cloudAssetDialogListBox
        private TableLayout addButtonLayout;

        /// <summary>
        /// Starts false, so the inner expander is built collapsed; the ExpandedChanged handler
        /// keeps it in step afterwards.
        /// </summary>
        private bool panelExpanded;
        /// <summary>
        /// Same list instance as DataContext; SetDataStore reads its current contents each time it
        /// runs.
        /// </summary>
        public List<T> assetItems;
        private string expanderHeader;
        /// <summary>
        /// Null until the library dialog is first opened; while it is null the filter step does
        /// nothing and the full library list stays shown.
        /// </summary>
        private AssetTypeFilter assetFilter;

        /// <summary>
        /// Set from T by RefreshCloudLibraryDataStore; the string is passed by value to the command
        /// constructors, so each command keeps the value it had when it was built.
        /// </summary>
        private string AssetType;

        /// <summary>
        /// Shared instance used for every library table lookup; update notifications arrive through
        /// the static OnTypeLibraryUpdated event instead.
        /// </summary>
        private TypeLibrary typeLibrary = TypeLibrary.Instance;
        /// <summary>
        /// viewModel, assetItems and expanderHeader are all read by SetDataStore, so they are
        /// assigned before it is called.
        /// </summary>
        public AssetExpanderBase(IPlatformViewModel vm, List<T> items, string header)
        {
            viewModel = vm;
            DataContext = items;
            assetItems = items;
            expanderHeader = header;
            // The static event holds a delegate to this panel until the UnLoad handler removes it.
            TypeLibrary.OnTypeLibraryUpdated += TypeLibrary_OnTypeLibraryUpdated;
            UnLoad += TypeLibraryPanel_UnLoad;
            SetDataStore();
        }

        /// <summary>
        /// Rebuilds the project list items, then either builds the whole control tree on the first
        /// call, while projectAssetListBox is still null, or only hands the new items to the
        /// existing list box.
        /// </summary>
        public void SetDataStore()
        {
            //project assets data store
            projectAssetListBoxDataStore = (from T objectType in assetItems
                                            let propertyId = objectType.GetType().GetProperty("Id")
                                            let propertyName = objectType.GetType().GetProperty("Name")
                                            select new ListItem()
                                            {
                                                // Id and Name are read by reflection on the runtime
                                                // type; if either property is missing or returns
                                                // null, the null-conditional chain leaves Key or
                                                // Text null instead of throwing.
                                                Key = propertyId?.GetValue(objectType, null)?.ToString(),
                                                Text = propertyName?.GetValue(objectType, null)?.ToString()
                                            }).ToList();

            //set up form elements
            if (projectAssetListBox == null)
            {
                // Must run before the menus below, because it sets AssetType and
                // cloudAssetDialogDataStore, which are read when the commands and the library list
                // box are constructed. The list box is still null here, so the call returns null
                // and skips filtering.
                RefreshCloudLibraryDataStore();

                //assgin ui element
                cloudAssetDialogListBox = new ListBox { DataStore = cloudAssetDialogDataStore, Height = 200 };
                //cloud item list context menu
                cloudAssetDialogListBox.ContextMenu = new ContextMenu
                {
                    Items =
                    {
                        //Delete Type
                        new ButtonMenuItem
                        {
                            Text = "Delete From Library",
                            
                            Command = new DeleteAssetContextMenu(viewModel, RefreshCloudLibraryDataStore, typeLibrary, cloudAssetDialogListBox, AssetType)
                        }
                    }
                };

                projectAssetListBox = new ListBox { DataStore = projectAssetListBoxDataStore };
                //context menu for item list
                projectAssetListBox.ContextMenu = new ContextMenu
                {
                    Items =
                    {
                        //Edit Type
                        new ButtonMenuItem
                        {
                            Text = "Edit Properties",
                            Command = new EditAssetContextMenu(viewModel, typeLibrary, projectAssetListBox, AssetType)
                        },
                        //Save Type
                        new ButtonMenuItem
                        {
                            Text = "Save to Library",
                            Command = new SaveAssetContextMenu(viewModel, typeLibrary, projectAssetListBox, AssetType)
                        },
                        //Copy Type
                        new ButtonMenuItem
                        {
                            Text = "Copy in Project",
                            Command = new CopyAssetContextMenu(viewModel, typeLibrary, projectAssetListBox, AssetType)
                        },
                        //Delete Type
                        new ButtonMenuItem
                        {
                            Text = "Remove from Project",
                            Command = new Command (RemoveLibraryAsset_ButtonClicked)
                        }
                    }
                };

                //add button
                var addButton = new MenuSegmentedItem
                {
                    Text = "Add",
                    Menu = new ContextMenu
                    {
                        Items =
                        {
                            new ButtonMenuItem
                            {
                                Text = "From Library",
                                Command = new Command(ShowCloudLibraryDialog)
                            },
                            new ButtonMenuItem
                            {
                                Text = "From .stud File",
                                Command = new Command((sender, e) => AddFileAssets("Add From .stud File", new FileFilter("Stud Files", "stud"), file => RenraNexIO.LoadProject(file).GetTable<T>()))
                            },
                            new ButtonMenuItem
                            {
                                Text = "From .json File",
                                Command = new Command((sender, e) => AddFileAssets("Add From .json File", new FileFilter("Json Files", "json"), TypeLibrary.ReadAssetsFromJson<T>))
                            }
                        }
                    },
                    ToolTip = "Add Asset to Project",
                    Width=50

                };
                //combine segmented button elements
                var addButtonSegments = new SegmentedButton
                {
                    Items =
                    {
                        addButton
                    }
                };
                //combine everything in a layout
                addButtonLayout = new TableLayout
                {
                    Rows =
                    {
                        new TableRow
                        {
                            Cells =
                            {
                                null,
                                addButtonSegments
                            }
                        }
                    }
                };

                // The inner expander carries the header and the content, and this class's own
                // Content is set to hold it.
                var panelExpander = new Expander
                {
                    Header = new Label { Text = expanderHeader },
                    Expanded = panelExpanded,
                    Content = new GroupBox()
                    {
                        Content = new TableLayout()
                        {
                            Rows =
                            {  
                                addButtonLayout,
                                projectAssetListBox
                            }
                        }
                    }
                };

                panelExpander.ExpandedChanged += (expander, e) =>
                {
                    panelExpanded = (expander as Expander).Expanded;
                };
                Content = new TableRow(panelExpander);
            }
            else
            {
                // Later calls, such as those after a library update, only swap the data; the menus
                // and the AssetType they captured stay as built.
                projectAssetListBox.DataStore = projectAssetListBoxDataStore;
            }
        }
        /// <summary>
        /// Refreshes the library list, builds a new dialog around the shared library list box with
        /// a new filter panel, and blocks in ShowModal until the dialog closes.
        /// </summary>
        private void ShowCloudLibraryDialog(object state, EventArgs e)
        {
            RefreshCloudLibraryDataStore();

            // The title reuses the panel header with "Project -" replaced, so a header such as
            // "Project - Recipes" gives "Library - Recipes".
            cloudAssetDialog = new Dialog()
            {
                Title = $"{expanderHeader.Replace("Project -", "Library -")}",
                Topmost = true,
                Padding = new Padding(10, 0),
                Width = 315,
                Height = 305,
                Resizable = true
            };

            var addButton = new Button
            {
                Text = "Add to Project",
                Cursor = Cursors.Pointer
            };
            addButton.Click += ImportLibraryAsset_ButtonClicked;

            //assign filter panel
            assetFilter = new AssetTypeFilter(viewModel);
            // Any change on the new filter panel reruns the filtering against
            // cloudAssetDialogDataStore.
            assetFilter.PropertyChanged += AssetFilter_PropertyChanged;

            DynamicLayout layout = new DynamicLayout();
            layout.Spacing = new Size(5, 5);
            layout.Padding = 5;
            layout.Rows.Add(assetFilter);
            layout.Rows.Add(new Scrollable
            {
                Content = cloudAssetDialogListBox
            });
            layout.BeginVertical(padding: 5, spacing: new Size(5, 5));
            layout.BeginHorizontal();
            layout.Add(addButton, xscale: true, yscale: false);
            layout.EndHorizontal();
            layout.EndVertical(); //fills dialog

            cloudAssetDialog.Content = layout;
            // Centres the dialog on the primary screen; the dialog's half-sizes use integer
            // division, so on a 1920×1080 screen X = 960 - 157 = 803 and Y = 540 - 152 = 388.
            cloudAssetDialog.Location = new Point((int)Math.Round(((Screen.PrimaryScreen.Bounds.Width / 2.0f) - (cloudAssetDialog.Width / 2))),
                                                  (int)Math.Round(((Screen.PrimaryScreen.Bounds.Height / 2.0f) - (cloudAssetDialog.Height / 2))));

            cloudAssetDialog.ShowModal();
        }

        /// <summary>
        /// Rebuilds the library items from the library table of T and maps T to the AssetType
        /// string. It throws InvalidOperationException when the table is missing and
        /// NotSupportedException for any other T. It returns the list box's filtered data, or null
        /// before the list box exists.
        /// </summary>
        public IEnumerable<Object> RefreshCloudLibraryDataStore()
        {
            // Get the asset table based on the type parameter T
            Table<T> table = typeLibrary.GetTable<T>();
            //if the table is null throw exception
            if (table == null)
                throw new InvalidOperationException("Could not locate asset table.");

            cloudAssetDialogDataStore = (from T objectType in table
                                         select new ListItem()
                                         {
                                             Key = objectType.Id.ToString(),
                                             Text = objectType.Name
                                         });
            //assign the asset type for context menu functions
            switch (typeof(T))
            {
                // Each case compares typeof(T) for exact equality, so a concrete class that
                // implements one of these interfaces, used as T, falls through to default.
                case Type _ when typeof(T) == typeof(RenraNex.Members.IMemberType):
                    AssetType = "MemberTypes";
                    break;
                case Type _ when typeof(T) == typeof(RenraNex.Connections.IConnectionType):
                    AssetType = "ConnectionTypes";
                    break;
                case Type _ when typeof(T) == typeof(RenraNex.Regions.Recipe):
                    AssetType = "Recipes";
                    break;
                default:
                    throw new NotSupportedException();
            }
            if (cloudAssetDialogListBox != null)
            {
                cloudAssetDialogListBox.DataStore = cloudAssetDialogDataStore;
                //refresh the list in case we are filtering
                AssetFilter_PropertyChanged(null, null);
                return cloudAssetDialogListBox.DataStore;
            }
            else { return null; }
        }
        /// <summary>
        /// Rebuilds the dialog list as a concrete list that holds only assets whose class in
        /// AssetClassMap has its visibility flag set; for example, an Organization asset shows only
        /// while OrganizationTypesVisible is true. Assets absent from the map, or of a class other
        /// than the four checked, are dropped. The sender and arguments are ignored, so callers may
        /// pass nulls.
        /// </summary>
        private void AssetFilter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //iterate through the cloud library store and see which types we actually want to view
            if (assetFilter != null)
            {
                //create the new filtered data store
                List<object> dataList = new List<object>();

                foreach (ListItem item in cloudAssetDialogDataStore)
                {
                    // The Key was built from the asset's Id, so it parses back to the same Guid.
                    Guid assetId = new Guid(item.Key);
                    //try get the asset class
                    if (typeLibrary.AssetClassMap.TryGetValue(assetId, out AssetClass assetClass))
                    {
                        //check which classes we want to add
                        if ((assetClass == AssetClass.User && assetFilter.UserTypesVisible) ||
                            (assetClass == AssetClass.Global && assetFilter.GlobalTypesVisible) ||
                            (assetClass == AssetClass.Organization && assetFilter.OrganizationTypesVisible) ||
                            (assetClass == AssetClass.Local && assetFilter.LocalTypesVisible))
                        {
                            //add it
                            dataList.Add(item);
                        }
                    }
                }
                cloudAssetDialogListBox.DataStore = dataList;
            }
        }

        /// <summary>
        /// Removes the selected asset from the active project by its Guid. Nothing happens when no
        /// item is selected or when the project has no table of T. The selected key must be Guid
        /// text, or the Guid constructor throws FormatException.
        /// </summary>
        private void RemoveLibraryAsset_ButtonClicked(object sender, EventArgs args)
        {
            if (projectAssetListBox.SelectedKey != null)
            {
                Guid typeGuid = new Guid(projectAssetListBox.SelectedKey);

                RenraNexProject.ActiveProject.GetTable<T>()?.Remove(typeGuid);
            }
        }
        /// <summary>
        /// Adds the library asset selected in the dialog to the active project; it does nothing
        /// when nothing is selected or when the library has no table of T.
        /// </summary>
        private void ImportLibraryAsset_ButtonClicked(object sender, EventArgs args)
        {
            if (cloudAssetDialogListBox.SelectedValue != null)
            {
                Guid importedId = new Guid(cloudAssetDialogListBox.SelectedKey);

                var typeLibTable = typeLibrary.GetTable<T>();
                if (typeLibTable == null)
                {
                    return;
                }
                T importedType = typeLibTable.Get(importedId);
                RenraNexProject.ActiveProject.AddAsset<T>(importedType);
            }
        }
        /// <summary>
        /// Adds to the active project the assets of type T that read gives for the file picked in
        /// the dialog; a file holding none adds nothing.
        /// </summary>
        private void AddFileAssets(string title, FileFilter filter, Func<string, IEnumerable<T>> read)
        {
            var fileDialog = new OpenFileDialog { Title = title, Filters = { filter } };
            // The picker is owned by the window that holds the project list, and any result other
            // than OK, such as cancel, adds nothing.
            if (fileDialog.ShowDialog(projectAssetListBox.ParentWindow) != DialogResult.Ok)
            {
                return;
            }
            // read is called once with the chosen path, and each asset it yields is added in
            // order.
            foreach (T asset in read(fileDialog.FileName))
            {
                RenraNexProject.ActiveProject.AddAsset<T>(asset);
            }
        }
        /// <summary>
        /// SetDataStore touches list box controls, so it runs through Application.Instance.Invoke
        /// on the UI thread. Because projectAssetListBox already exists, only the project list is
        /// rebuilt; the library list is refreshed the next time the dialog opens.
        /// </summary>
        private void TypeLibrary_OnTypeLibraryUpdated(object sender, EventArgs e)
        {
            //complete on main thread 
            Application.Instance.Invoke(() =>
            {
                SetDataStore();
            });
        }

        /// <summary>
        /// Detaching both handlers stops the static event from holding this panel, and the panel
        /// gets no further updates after unloading.
        /// </summary>
        private void TypeLibraryPanel_UnLoad(object sender, EventArgs e)
        {
            TypeLibrary.OnTypeLibraryUpdated -= TypeLibrary_OnTypeLibraryUpdated;
            UnLoad -= TypeLibraryPanel_UnLoad;
        }

    }
}
