/*
 * Mirrors the active project's structures into a view and tracks which structures need refreshing.
 * Structure add, remove and replace events only record ids in ModifiedStructures. After each
 * executed command, UpdateViewObjects sorts those ids by comparing project contents with
 * ObjectManager, calls the virtual view hooks and stores the maps they return. UpdateSelection
 * then refetches the selected object from the project. Change notifications are raised through the
 * UI application's Invoke, InitializeBase loads authentication, settings and organization, and a
 * project switch clears tracked state and moves the structure subscriptions.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using STUDIO.Auth.Cognito;

using Eto.Forms;
using CommandManager = RenraNex.Commands.CommandManager;
using RenraNex.Projects;
using RenraNex.Logging;
using RenraNex.UI.Utilities;
using RenraNex.Members;
using RenraNex.Model;
using STUDIO.Core.DataStructures;
using RenraNex.Structures;
using RenraNex.Utility.QC;
using RenraNex.Utility.QC.Structures;
using RenraNex.Assemblies;
using RenraNex.Regions;
using RenraNex.Commands;

namespace RenraNex.UI.ViewModels
{
    public abstract class BaseViewModel : INotifyPropertyChanged, IPlatformViewModel
    {
        public OrganizationInfo OrganizationInfo { get; set; }

        public ViewObjectManager ObjectManager { get; set;  }

        public HashSet<Guid> ModifiedStructures { get; set; }

        public bool ShouldRunHealthCheck { get; set; }
        /// <summary>
        /// The default checker set holds only duplicate-member detection, and it is consulted only
        /// when ShouldRunHealthCheck is true.
        /// </summary>
        public HealthCheck<Structure> HealthCheck { get; set; } = new HealthCheck<Structure>(
            new IHealthChecker<Structure>[]
            {
                 new DuplicateMembers()
            }
        );

        public event PropertyChangedEventHandler PropertyChanged;

        bool authenticated;
        /// <summary>
        /// Like the other backed properties here, raises a change notification only when the value
        /// actually differs, so assigning the same value is silent.
        /// </summary>
        public bool Authenticated
        {
            get => authenticated;
            set
            {
                if (authenticated != value)
                {
                    authenticated = value;
                    OnPropertyChanged(this, "Authenticated");
                }
            }
        }

        RenraNexProject activeProject;
        public RenraNexProject ActiveProject
        {
            get => activeProject;
            set
            {
                if (activeProject != value)
                {
                    activeProject = value;
                    OnPropertyChanged(this, "ActiveProject");
                }
            }
        }

        int activeTab;
        public int ActiveTab
        {
            get => activeTab;
            set
            {
                if (activeTab != value)
                {
                    activeTab = value;
                    OnPropertyChanged(this, "ActiveTab");
                }
            }
        }

        bool loading;
        public bool Loading
        {
            get => loading;
            set
            {
                if (loading != value)
                {
                    loading = value;
                    OnPropertyChanged(this, "Loading");
                }
            }
        }

        UserSettings userSettings;
        public UserSettings UserSettings
        {
            get => userSettings;
            set
            {
                if (userSettings != value)
                {
                    userSettings = value;
                    OnPropertyChanged(this, "UserSettings");
                }
            }
        }

        IRenraNexObject selectedObject;
        /// <summary>
        /// Unlike the other properties, notifies on every assignment even when the value is
        /// unchanged, so each refetch in UpdateSelection signals listeners.
        /// </summary>
        public IRenraNexObject SelectedObject
        {
            get => selectedObject;
            set
            {
                selectedObject = value;
                OnPropertyChanged(this, "SelectedObject");
            }
        }

        /// <summary>
        /// Reads RenraNexProject.ActiveProject directly and attaches to its Structures events, so a
        /// project must be active when this runs. ActiveProject_Changed moves those subscriptions
        /// on every later switch.
        /// </summary>
        public BaseViewModel()
        {
            ObjectManager = new ViewObjectManager();
            ModifiedStructures = new HashSet<Guid>();

            //setup structure events
            RenraNexProject.OnActiveProjectChanged += ActiveProject_Changed;
            CommandManager.OnCommandExecuted += CommandManager_OnCommandExecuted;
            CommandManager.OnCommandFailed += CommandManager_OnCommandFailed;
            TypeLibrary.OnTypeLibraryUpdated += TypeLibrary_OnTypeLibraryUpdated;

            // Assigning through the property raises a notification via Application.Instance.Invoke
            // during construction.
            ActiveProject = RenraNexProject.ActiveProject;
            this.ActiveProject.Structures.OnAddItem += Structures_OnAddItem;
            ActiveProject.Structures.OnRemoveItem += Structures_OnRemoveItem;
            ActiveProject.Structures.OnReplaceItem += Structures_OnReplaceItem;
        }

        /// <summary>
        /// Runs inside Application.Instance.Invoke and returns true only when authentication
        /// succeeded and both user settings and organization loaded. Any exception yields false.
        /// </summary>
        public async Task<bool> InitializeBase()
        {
            return await Application.Instance.Invoke(async () =>
            {
                try
                {
                    await InitializeAuthManager();
                    if (STUDIOAuthenticationManager.Instance.IsAuthenticated())
                    {
                        await UserSettings.GetUserSettings(this);
                        await UserOrganization.GetUserOrganization(this);
                        return true;
                    }
                    return false;
                }
                catch
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Forgets tracked changes and stored view objects without calling any view hook. A
        /// structure reported modified afterwards is treated as added, since ObjectManager no
        /// longer holds it.
        /// </summary>
        public void Reset()
        {
            this.ModifiedStructures.Clear();
            this.ObjectManager.Clear();
        }

        private void TypeLibrary_OnTypeLibraryUpdated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Attempts sign-in from a stored token before subscribing, then syncs Authenticated. Later
        /// manager property changes update it through AuthManager_PropertyChanged.
        /// </summary>
        public async Task InitializeAuthManager()
        {
            //Try Auth from local token async
            await STUDIOAuthenticationManager.Instance.TryAuthFromLocalToken();

            STUDIOAuthenticationManager.Instance.PropertyChanged += AuthManager_PropertyChanged;
            this.Authenticated = STUDIOAuthenticationManager.Instance.IsAuthenticated();
        }

        /// <summary>
        /// The base version only notifies listeners, with the structure list as sender, runs health
        /// checks and returns null. Whatever is returned is passed by UpdateViewObjects to
        /// ObjectManager.AddStructures.
        /// </summary>
        public virtual Dictionary<Guid, Dictionary<Guid, string>> AddStructuresToView(List<Structure> structures)
        {
            OnPropertyChanged(structures, "StructuresAdded");
            RunHealthCheck(structures);
            return null;
        }

        public virtual void RemoveStructuresFromView(List<Guid> structureIds)
        {
            OnPropertyChanged(structureIds, "StructuresRemoved");
        }

        /// <summary>
        /// Same contract as AddStructuresToView. The returned map replaces the stored entries of
        /// the replaced structures.
        /// </summary>
        public virtual Dictionary<Guid, Dictionary<Guid, string>> ReplaceStructuresInView(List<Structure> structures)
        {
            OnPropertyChanged(structures, "StructuresReplaced");
            RunHealthCheck(structures);
            return null;
        }

        public virtual void AfterUpdateViewObjects()
        {
            return;
        }

        public virtual void SetSFObjectSelection(IRenraNexObject panelDisplayObject)
        {
            this.SelectedObject = panelDisplayObject;
        }

        /// <summary>
        /// Members are passed one at a time and assemblies as their member lists, each through a
        /// separate SelectMembersInView call. Objects of any other kind are ignored.
        /// </summary>
        public void SelectRenraNexObjectsInView(IEnumerable<IRenraNexObject> sfObjects)
        {
            foreach (var sfObject in sfObjects)
            {
                if (sfObject is Member member)
                {
                    SelectMembersInView(new Member[] {
                        member
                    });
                }
                else if (sfObject is IAssembly assembly)
                {
                    SelectMembersInView(assembly.GetMembers());
                }
            }
        }

        public virtual void SelectMembersInView(IEnumerable<Member> members)
        {
            return;
        }

        //methods
        private void ActiveProject_Changed(object sender, RenraNexProject oldProject)
        {
            // Unhooks the previous project's structure events so its changes stop landing in
            // ModifiedStructures. The tracked state is then cleared because it describes the old
            // project's structures.
            if(oldProject != null)
            {
                oldProject.Structures.OnAddItem -= Structures_OnAddItem;
                oldProject.Structures.OnReplaceItem -= Structures_OnReplaceItem;
                oldProject.Structures.OnRemoveItem -= Structures_OnRemoveItem;
            }

            ObjectManager.Clear();
            this.ModifiedStructures.Clear();

            // Reads the static active project rather than using the sender, and hooks its events
            // the same way the constructor does.
            ActiveProject = RenraNexProject.ActiveProject;
            ActiveProject.Structures.OnAddItem += Structures_OnAddItem;
            ActiveProject.Structures.OnRemoveItem += Structures_OnRemoveItem;
            ActiveProject.Structures.OnReplaceItem += Structures_OnReplaceItem;
        }
        /// <summary>
        /// Dispatches through Application.Instance.Invoke so handlers run on the UI thread. For the
        /// structure notifications the sender is a structure or id list, not this view model.
        /// </summary>
        protected void OnPropertyChanged(object sender, string identifier)
        {
            Application.Instance.Invoke(() =>
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(identifier);
                PropertyChanged?.Invoke(sender, args);
            });
            return;
        }

        /// <summary>
        /// Any sender other than the authentication manager is treated as signed out.
        /// </summary>
        void AuthManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(sender is STUDIOAuthenticationManager manager)
            { 
                this.Authenticated = manager.IsAuthenticated();
            }
            else
            {
                this.Authenticated = false;
            }
        }

        /// <summary>
        /// All three structure events only record the id. Whether a structure is added, removed or
        /// replaced is decided later in UpdateViewObjects, and repeated events for one id collapse
        /// into one set entry.
        /// </summary>
        protected internal void Structures_OnAddItem(object sender, Guid id)
        {
            ModifiedStructures.Add(id);
        }

        protected internal void Structures_OnRemoveItem(object sender, Guid id)
        {
            ModifiedStructures.Add(id);
        }

        protected internal void Structures_OnReplaceItem(object sender, Guid id)
        {
            ModifiedStructures.Add(id);
        }

        /// <summary>
        /// After each executed command, pending structure changes are pushed to the view, then the
        /// selected object is refetched from the active project.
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

        /// <summary>
        /// Gathers every failing structure's name and error into one message box rather than one
        /// per structure. Nothing is shown when all checks pass or checks are disabled.
        /// </summary>
        protected void RunHealthCheck(IEnumerable<Structure> structures)
        {
            if (!ShouldRunHealthCheck)
            {
                return;
            }

            bool successful = true;
            StringBuilder result = new StringBuilder("Some structure health checks failed!\n\n");
            string error = default;

            foreach (var structure in structures)
            {
                if (!HealthCheck.RunHealthCheck(structure, out error))
                {
                    successful = false;
                    result.AppendLine($"Structure {structure.Name}: \n");
                    result.AppendLine(error);
                }
            }
            if (!successful)
            {
                MessageBox.Show(result.ToString(), "Structure Health Check", MessageBoxType.Error);
            }
        }

        /// <summary>
        /// Swaps the selection for the instance the active project now holds under the same id,
        /// matched by the selection's runtime type. Any exception during lookup clears the
        /// selection.
        /// </summary>
        public void UpdateSelection()
        {
            if (this.SelectedObject != null)
            {
                try
                {
                    //update object if it has been modified
                    Type t = this.SelectedObject.GetType();

                    // Exact type tests, so subclasses of Structure, Region or Member are not
                    // refetched; assemblies are matched through IAssembly.
                    if (t == typeof(Structure))
                    {
                        SelectedObject =
                            RenraNexProject.ActiveProject.
                            Structures.Get(this.SelectedObject.Id);
                    }
                    else if (t == typeof(Region))
                    {
                        // A region is looked up in the structures collection by its own id and
                        // cast, so a result that is not a Region becomes null.
                        SelectedObject =
                            RenraNexProject.ActiveProject.
                            Structures.Get((this.SelectedObject as Region).Id) as Region;
                    }
                    else if (this.SelectedObject is IAssembly)
                    {
                        // Assemblies resolve through their parent structure: assembly A in
                        // structure S becomes Structures.Get(S.Id).Assemblies.Get(A.Id).
                        SelectedObject =
                            RenraNexProject.ActiveProject.
                            Structures.Get((this.SelectedObject as IAssembly).Parent.Id).
                            Assemblies.Get(this.SelectedObject.Id);
                    }
                    else if (t == typeof(Member))
                    {
                        // Members likewise resolve through their StructureId before the member
                        // lookup.
                        SelectedObject =
                            RenraNexProject.ActiveProject.
                            Structures.Get((this.SelectedObject as Member).StructureId).
                            Members.Get(this.SelectedObject.Id);
                    }
                }
                catch
                {
                    this.SelectedObject = null;
                }
            }
        }

        //update all view objects
        public void UpdateViewObjects()
        {
            List<Structure> structuresAdded = new List<Structure>();
            List<Guid> structuresRemoved = new List<Guid>();

            List<Guid> structuresReplacedRemove = new List<Guid>();
            List<Structure> structuresReplacedAdd = new List<Structure>();

            // Each id is classified by where it exists. In the project only, it is added; in
            // ObjectManager only, it is removed; in both, the stored entry is dropped and the
            // freshly returned map stored.
            foreach (Guid modifiedStructureId in ModifiedStructures)
            {
                bool isInProject = ActiveProject.Structures.Contains(modifiedStructureId);
                bool isInModel = ObjectManager.ViewObjects.ContainsKey(modifiedStructureId);

                if (isInProject && !isInModel)
                {
                    structuresAdded.Add(ActiveProject.Structures.Get(modifiedStructureId));
                }
                else if (!isInProject && isInModel)
                {
                    structuresRemoved.Add(modifiedStructureId);
                }
                else if (isInProject && isInModel)
                {
                    structuresReplacedRemove.Add(modifiedStructureId);
                    structuresReplacedAdd.Add(ActiveProject.Structures.Get(modifiedStructureId));
                }
                else
                {
                    RenraNex.Logging.Log.Error(ActiveProject, "211A6220-0CC5-4AEB-BF24-9E531488BC36", "Modified structure not contained in project or model", default(Guid));
                    // Added and removed again since the last sync: nothing to show or drop.
                    continue;
                }
            }

            //Add the structures
            if (structuresAdded.Count > 0)
            {
                // Added structures go to the view first, then removed ones, then replaced ones.
                // Each hook's returned map is stored only after that hook runs.
                Dictionary<Guid, Dictionary<Guid, string>> addedObjects = AddStructuresToView(structuresAdded);
                ObjectManager.AddStructures(addedObjects);
            }

            //remove the structures
            if (structuresRemoved.Count > 0)
            {
                RemoveStructuresFromView(structuresRemoved);
                ObjectManager.RemoveStructures(structuresRemoved);
            }

            //Replace Structures in view
            if (structuresReplacedAdd.Count > 0)
            {
                Dictionary<Guid, Dictionary<Guid, string>> replacedObjects = ReplaceStructuresInView(structuresReplacedAdd);

                // Old entries are removed before the new maps are stored, so a replaced structure
                // missing from the returned map ends up absent rather than keeping stale data.
                ObjectManager.RemoveStructures(structuresReplacedRemove);
                ObjectManager.AddStructures(replacedObjects);
            }

            //Clear the modified structures
            ModifiedStructures.Clear();

            // The change set is already empty here, so ids recorded by this hook or by later
            // events wait for the next command.
            AfterUpdateViewObjects();
        }
    }
}
