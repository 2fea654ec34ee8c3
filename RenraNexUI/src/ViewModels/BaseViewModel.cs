/*
 * Holds the state shared by the UI: sign-in status, active tab, loading flag, active project,
 * selected object and user settings, each raising change events on the UI thread. Structure add,
 * remove and replace events only record ids in ModifiedStructures; after a command runs,
 * UpdateViewObjects compares those ids against the project and ObjectManager, passes added,
 * removed and replaced structures to overridable view hooks, and UpdateSelection then re-fetches
 * the selected object from the project. The hooks here do little beyond raising events, and
 * subclasses can override them.
 */
using Eto.Forms;
using RenraNex.Commands;
using RenraNex.Logging;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Utility.QC;
using RenraNexUI.Utilities;
using STUDIO.Auth.Cognito;
using STUDIO.Core.DataStructures;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using RenraNex.Assemblies;
using System.Linq;
using RenraNex.Regions;
using RenraNex.Constants;

namespace RenraNexUI.ViewModels
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool authenticated;
        /// <summary>
        /// Like the other notifying properties except SelectedObject, the setter raises an event
        /// only on a real change, so ProjectBrowserBase rebuilds its panel only on an actual
        /// sign-in or sign-out.
        /// </summary>
        public bool Authenticated
        {
            get => authenticated;
            set
            {
                if (authenticated != value)
                {
                    authenticated = value;
                    OnPropertyChanged(this, nameof(Authenticated));
                }
            }
        }

        private int activeTab;
        public int ActiveTab
        {
            get => activeTab;
            set
            {
                if (activeTab != value)
                {
                    activeTab = value;
                    OnPropertyChanged(this, nameof(ActiveTab));
                }
            }
        }


        private bool loading;
        public bool Loading
        {
            get => loading;
            set
            {
                if (loading != value)
                {
                    loading = value;
                    OnPropertyChanged(this, nameof(Loading));
                }
            }
        }

        public bool LocalCompute { get; set; } = false;

        public bool ShouldRunHealthCheck { get; set; } = false;

        private RenraNexProject activeProject;
        public RenraNexProject ActiveProject
        {
            get => activeProject;
            set
            {
                if (activeProject != value)
                {
                    activeProject = value;
                    OnPropertyChanged(this, nameof(ActiveProject));
                }
            }
        }

        public ViewObjectManager ObjectManager { get; set; }

        /// <summary>
        /// Ids of structures added, removed or replaced since the last UpdateViewObjects; being a
        /// set, several events for one structure yield a single entry.
        /// </summary>
        public HashSet<Guid> ModifiedStructures { get; set; }

        public HealthCheck<Structure> HealthCheck { get; set; }

        private UserSettings userSettings;
        public UserSettings UserSettings
        {
            get => userSettings;
            set
            {
                if (userSettings != value)
                {
                    userSettings = value;
                    OnPropertyChanged(this, nameof(UserSettings));
                }
            }
        }

        private RenraNexObject selectedObject;
        public RenraNexObject SelectedObject
        {
            get => selectedObject;
            // This setter always raises, even for the same instance, so bound views refresh
            // whenever UpdateSelection assigns a re-fetched object.
            set
            {
                selectedObject = value;
                OnPropertyChanged(this, nameof(SelectedObject));
            }
        }

        /// <summary>
        /// Returns true only when the stored token leaves the user signed in; the settings load
        /// that follows reports its own failures and does not change the result. Any exception
        /// during sign-in gives false.
        /// </summary>
        public async Task<bool> InitializeBase()
        {
            try
            {
                await InitializeAuthManager();
                if (STUDIOAuthenticationManager.Instance.IsAuthenticated())
                {
                    await UserSettings.GetUserSettings(this);
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Pending structure ids and the view map are cleared together, so no later update compares
        /// against entries from before the reset.
        /// </summary>
        public void Reset()
        {
            ModifiedStructures.Clear();
            ObjectManager.Clear();
        }

        private void TypeLibrary_OnTypeLibraryUpdated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The token attempt comes first so Authenticated is set from its outcome; the subscription
        /// then keeps Authenticated following later manager changes such as logout.
        /// </summary>
        public async Task InitializeAuthManager()
        {
            await STUDIOAuthenticationManager.Instance.TryAuthFromLocalToken();
            STUDIOAuthenticationManager.Instance.PropertyChanged += AuthManager_PropertyChanged;
            Authenticated = STUDIOAuthenticationManager.Instance.IsAuthenticated();
        }

        /// <summary>
        /// Raises a notification with the structure list as sender and "StructuresAdded" as the
        /// name, runs health checks, and returns null; UpdateViewObjects stores whatever map this
        /// returns in ObjectManager.
        /// </summary>
        public virtual Dictionary<Guid, Dictionary<Guid, string>> AddStructuresToView(List<Structure> structures)
        {
            OnPropertyChanged(structures, "StructuresAdded");
            RunHealthCheck(structures);
            // Subclass implementation
            return null;
        }

        public virtual void RemoveStructuresFromView(List<Guid> structureIds)
        {
            OnPropertyChanged(structureIds, "StructuresRemoved");
        }

        /// <summary>
        /// Same pattern as AddStructuresToView with "StructuresReplaced"; UpdateViewObjects stores
        /// the returned map in place of the old entries.
        /// </summary>
        public virtual Dictionary<Guid, Dictionary<Guid, string>> ReplaceStructuresInView(List<Structure> structures)
        {
            OnPropertyChanged(structures, "StructuresReplaced");
            RunHealthCheck(structures);
            // Subclass implementation
            return null;
        }

        public virtual void AfterUpdateViewObjects()
        {
            // Subclass implementation
        }

        public virtual void SetSFObjectSelection(RenraNexObject panelDisplayObject)
        {
            SelectedObject = panelDisplayObject;
        }

        /// <summary>
        /// Members are passed on one at a time and assemblies as their member sets, one
        /// SelectMembersInView call per object; other object kinds are ignored, and the base
        /// SelectMembersInView does nothing.
        /// </summary>
        public void SelectRenraNexObjectsInView(IEnumerable<IRenraNexObject> sfObjects)
        {
            foreach (var sfObject in sfObjects)
            {
                if (sfObject is Member mbr)
                {
                    SelectMembersInView(new[] { mbr });
                }
                else if (sfObject is IAssembly asm)
                {
                    SelectMembersInView(asm.GetMembers());
                }
            }
        }

        public virtual void SelectMembersInView(IEnumerable<Member> members)
        {
        }

        /// <summary>
        /// Moves the structure event handlers from the old project to RenraNexProject.ActiveProject
        /// and empties the view map and pending ids, since those refer to the previous project.
        /// </summary>
        private void ActiveProject_Changed(object sender, RenraNexProject oldProject)
        {
            // Clear and subscribe to new project
            if (oldProject != null)
            {
                oldProject.Structures.OnAddItem -= Structures_OnAddItem;
                oldProject.Structures.OnReplaceItem -= Structures_OnReplaceItem;
                oldProject.Structures.OnRemoveItem -= Structures_OnRemoveItem;
            }

            // Clear the objects managed by the TabPages and View (Viewport)
            ObjectManager.Clear();
            ModifiedStructures.Clear();

            // Subscribe to the new active project added, removed, and modified events
            ActiveProject = RenraNexProject.ActiveProject;

            ActiveProject.Structures.OnAddItem += Structures_OnAddItem;
            ActiveProject.Structures.OnRemoveItem += Structures_OnRemoveItem;
            ActiveProject.Structures.OnReplaceItem += Structures_OnReplaceItem;
        }

        /// <summary>
        /// Events are raised inside Application.Instance.Invoke so handlers run on the UI thread
        /// even when a property is set from a background task. The sender is not always this:
        /// structure notifications pass the list as sender.
        /// </summary>
        protected void OnPropertyChanged(object sender, string identifier)
        {
            Application.Instance.Invoke(() =>
            {
                var propertyChangedEvent = new PropertyChangedEventArgs(identifier);
                PropertyChanged?.Invoke(sender, propertyChangedEvent);
            });
        }

        private void AuthManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var sfAuthManager = sender as STUDIOAuthenticationManager;

            // Any property change on the manager re-reads sign-in state; the Authenticated setter
            // filters out changes that leave it the same.
            if (sfAuthManager.IsAuthenticated())
            {
                Authenticated = true;
            }
            else
            {
                Authenticated = false;
            }
        }

        #region Event handling
        /// <summary>
        /// The three structure handlers only record the id; whether it was an add, removal or
        /// replacement is worked out later from project and view state.
        /// </summary>
        protected internal void Structures_OnAddItem(object sender, System.Guid id)
        {
            ModifiedStructures.Add(id);
        }

        protected internal void Structures_OnRemoveItem(object sender, System.Guid id)
        {
            ModifiedStructures.Add(id);
        }

        protected internal void Structures_OnReplaceItem(object sender, System.Guid id)
        {
            ModifiedStructures.Add(id);
        }

        /// <summary>
        /// View objects are brought up to date before the selection is refreshed, so the views
        /// already hold the new structures when the selection change arrives.
        /// </summary>
        protected internal void CommandManager_OnCommandExecuted(object sender, CommandExecutedEventArgs e)
        {
            UpdateViewObjects();
            UpdateSelection();
        }

        private void CommandManager_OnCommandFailed(string msg)
        {
            MessageBox.Show(msg, "RenraNex", MessageBoxType.Error);
        }
        #endregion

        protected void RunHealthCheck(IEnumerable<Structure> structures)
        {
            if(!ShouldRunHealthCheck)
            {
                return;
            }

            var healthCheckSuccess = true;
            // Failures across all structures are gathered into one message so the user sees a
            // single dialog, shown only if at least one check fails.
            var sb = new StringBuilder("Some structure health checks failed!\n\n");
            foreach (var structure in structures)
            {
                if(!HealthCheck.RunHealthCheck(structure, out var output))
                {
                    healthCheckSuccess = false;
                    sb.AppendLine($"Structure {structure.Name}: \n");
                    sb.AppendLine(output);

                }
            }
            if(!healthCheckSuccess)
            {
                MessageBox.Show(sb.ToString(), "Structure Health Check", MessageBoxType.Error);
            }
        }

        public void UpdateSelection()
        {
            if (SelectedObject != null)
            {
                try
                {
                    // The selection is looked up again by id in the active project, with exact
                    // type matches deciding which lookup path applies.
                    var type = SelectedObject.GetType();

                    if (type == typeof(Structure))
                    {
                        SelectedObject = RenraNexProject.ActiveProject.Structures.Get(SelectedObject.Id);
                    }
                    else if (type == typeof(Region))
                    {
                        SelectedObject = RenraNexProject.ActiveProject.Structures.Get((SelectedObject as Region).Id) as Region;
                    }
                    else if (type.BaseType == typeof(Assembly))
                    {
                        // This branch compares BaseType, so it covers only types deriving directly
                        // from Assembly; the assembly is found through its parent structure.
                        SelectedObject = RenraNexProject.ActiveProject.Structures.Get(((SelectedObject as Assembly).Parent as RenraNexObject).Id).Assemblies.Get(SelectedObject.Id) as Assembly;
                    }
                    else if (type == typeof(Member))
                    {
                        SelectedObject = RenraNexProject.ActiveProject.Structures.Get((SelectedObject as Member).StructureId).Members.Get(SelectedObject.Id);
                    }
                }
                catch
                {
                    // If any lookup throws, the selection is cleared.
                    SelectedObject = null;
                }
            }
        }

        public void UpdateViewObjects()
        {
            var added = new List<Structure>();
            var removedIds = new List<Guid>();
            var modifiedIds = new List<Guid>();
            var modified = new List<Structure>();
            // Each pending id is classified by comparing project and view: for ids A, B and C
            // where A is only in the project, B only in ObjectManager and C in both, A is added, B
            // removed and C replaced.
            foreach (var modifiedStructureId in ModifiedStructures)
            {
                var isInProject = ActiveProject.Structures.Contains(modifiedStructureId);
                var isInModel = ObjectManager.ViewObjects.ContainsKey(modifiedStructureId);

                if (isInProject && !isInModel)
                {
                    added.Add(ActiveProject.Structures.Get(modifiedStructureId));
                }
                else if (!isInProject && isInModel)
                {
                    removedIds.Add(modifiedStructureId);
                }
                else if (isInProject && isInModel)
                {
                    modifiedIds.Add(modifiedStructureId);
                    modified.Add(ActiveProject.Structures.Get(modifiedStructureId));
                }
                else
                {
                    Log.Error(ActiveProject, "211A6220-0CC5-4AEB-BF24-9E531488BC36", "Modified structure not contained in project or model");
                    // An id found in neither the project nor the view needs no view change and
                    // is skipped.
                    continue;
                }
            }


            if (added.Count > 0)
            {
                var addedObjects = AddStructuresToView(added);
                ObjectManager.AddStructures(addedObjects);
            }

            if (removedIds.Count > 0)
            {
                RemoveStructuresFromView(removedIds);
                ObjectManager.RemoveStructures(removedIds);
            }

            if (modified.Count > 0)
            {
                var modifiedObjects = ReplaceStructuresInView(modified);
                // Old entries for replaced structures are removed before the new map is added, so
                // a structure missing from the returned map no longer appears in ObjectManager.
                ObjectManager.RemoveStructures(modifiedIds);
                ObjectManager.AddStructures(modifiedObjects);
            }

            // Clearing after all three passes means the next call handles only changes recorded
            // from now on.
            ModifiedStructures.Clear();
            AfterUpdateViewObjects();
        }
    }
}
