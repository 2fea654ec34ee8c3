/*
 * Holds one shared library of machines, member types, connection types and recipes, each in its
 * own table, while AssetClassMap records where each asset id came from. RefreshTypes clears
 * everything first. When cloud loading is on and a token is present, it fetches organization, user
 * and global assets from the web API. It then loads the installed JSON files as Local assets and
 * raises OnTypeLibraryUpdated. Every add goes through TryAddAssetsToLibrary, which finds the table
 * by reflection, skips assets already present, and re-sorts by name under a lock. The library
 * refreshes again when the signed-in user changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using STUDIO.Auth.Cognito;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Connections;
using RenraNex.Regions;
using STUDIO.Core.DataStructures;
using RenraNex.Web;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Serialization.Discriminated.Converters;
using RenraNex.Operations;
using STUDIO.Core.Serialization;

namespace RenraNex.Projects
{
    /// <summary>
    /// Library of all types that can be instantiated
    /// </summary>
    public class TypeLibrary
    {
        /// <summary>
        /// Backing field for the singleton; it stays null until Instance is first read or set.
        /// </summary>
        private static TypeLibrary _typeLibrary;
        /// <summary>
        /// Raised at the end of each RefreshTypes, after cloud and local loading, with null event
        /// arguments.
        /// </summary>
        public static event EventHandler OnTypeLibraryUpdated;
        public static TypeLibrary Instance
        {
            get
            {
                if (_typeLibrary == null)
                {
                    _typeLibrary = new TypeLibrary();
                }
                return _typeLibrary;
            }
            set
            {
                _typeLibrary = value;
            }
        }

        /// <summary>
        /// Gets one entry for each newly added asset; Dictionary.Add throws if the id is already
        /// recorded, even from a different table.
        /// </summary>
        public Dictionary<Guid, AssetClass> AssetClassMap { get; private set; } = new Dictionary<Guid, AssetClass>();
        /// <summary>
        /// Guards table inserts, AssetClassMap and sorting, because the four cloud fetches in
        /// LoadCloudTypes run at the same time and each one adds its results.
        /// </summary>
        private readonly object _assetLock = new object();

        public Table<IMachine> Machines { get; set; } = new Table<IMachine>();
        public Table<IMemberType> MemberTypes { get; set; } = new Table<IMemberType>();
        public Table<IConnectionType> ConnectionTypes { get; set; } = new Table<IConnectionType>();
        public Table<Recipe> Recipes { get; set; } = new Table<Recipe>();

        // The installed (Local) and Global types, which the UI does not let a user change or delete.
        public List<Guid> BuiltinMachineTypeIds => BuiltinIds(Machines);
        public List<Guid> BuiltinMemberTypeIds => BuiltinIds(MemberTypes);
        public List<Guid> BuiltinConnectionTypeIds => BuiltinIds(ConnectionTypes);

        /// <summary>
        /// An id counts as built-in when it is recorded as Local or Global; ids with no entry in
        /// AssetClassMap are left out.
        /// </summary>
        private List<Guid> BuiltinIds<T>(Table<T> table) where T : IRenraNexAsset =>
            table.Select(asset => asset.Id).Where(id => AssetClassMap.TryGetValue(id, out AssetClass assetClass) && (assetClass == AssetClass.Local || assetClass == AssetClass.Global)).ToList();
        public bool ShouldLoadCloudAssets { get; set; } = true;

        private TypeLibrary()
        {
            // Runs the first refresh on the thread pool and waits for it, so the first read of
            // Instance returns a filled library. Only after that does it listen for user changes.
            Task.Run(() => RefreshTypes()).Wait();
            STUDIOAuthenticationManager.Instance.PropertyChanged += AuthManager_PropertyChanged;
        }
        private async void AuthManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            STUDIOAuthenticationManager authenticationManager = sender as STUDIOAuthenticationManager;
            // Refreshes only when the User property changes and the manager reports an
            // authenticated user.
            if (e.PropertyName == "User" && authenticationManager != null && authenticationManager.IsAuthenticated())
            {
                await RefreshTypes();
            }
        }
        public void Clear()
        {
            Machines.Clear();
            MemberTypes.Clear();
            ConnectionTypes.Clear();
            Recipes.Clear();
            AssetClassMap.Clear();
        }
        public async Task RefreshTypes()
        {
            // Clearing first means each refresh rebuilds every table and the class map from
            // scratch.
            Clear();
            // Cloud loading is skipped when it is turned off or the token is empty; local types
            // load either way. Organization loads before User and Global, and local files load
            // last. Because assets a table already contains are skipped, an asset supplied twice
            // keeps the class of its first load.
            if (ShouldLoadCloudAssets && STUDIOAuthenticationManager.Instance.CurrentToken != "")
            {
                await LoadCloudTypes(AssetClass.Organization);
                await LoadCloudTypes(AssetClass.User);
                await LoadCloudTypes(AssetClass.Global);
            }
            LoadLocalTypes();
            OnTypeLibraryUpdated?.Invoke(this, null);
        }
        /// <summary>
        /// Adds the types that come installed with the installation to the type library
        /// </summary>
        public void LoadLocalTypes()
        {
            // Installed assets are in an Assets folder beside the executing assembly, with one
            // file per table, such as Assets/MachineTypes.json.
            string assetsDirectory = Path.Combine(Path.GetFullPath(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location)), "Assets");
            LoadAssetsFromJson<IMachine>(Path.Combine(assetsDirectory, "MachineTypes"));
            LoadAssetsFromJson<IMemberType>(Path.Combine(assetsDirectory, "MemberTypes"));
            LoadAssetsFromJson<IConnectionType>(Path.Combine(assetsDirectory, "ConnectionTypes"));
            LoadAssetsFromJson<Recipe>(Path.Combine(assetsDirectory, "Recipes"));
        }
        private void LoadAssetsFromJson<T>(string jsonFilePath)
            where T : IRenraNexAsset
        {
            // ChangeExtension turns the path ending in MachineTypes into MachineTypes.json. A
            // missing file is skipped silently. A failure while reading or adding is written to
            // the console, and the other files still load.
            jsonFilePath = Path.ChangeExtension(jsonFilePath, "json");
            if (!File.Exists(jsonFilePath)) return;

            try
            {
                TryAddAssetsToLibrary(ReadAssetsFromJson<T>(jsonFilePath), AssetClass.Local);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Reads the assets of type T from a json file holding an array of assets, as the installed
        /// Assets/*.json files do.
        /// </summary>
        public static List<T> ReadAssetsFromJson<T>(string jsonFilePath)
            where T : IRenraNexAsset
        {
            string jsonText = File.ReadAllText(jsonFilePath);
            JsonElement root = JsonDocument.Parse(jsonText).RootElement;
            List<T> allAssets = new List<T>();
            // Each array item is deserialized on its own, so one bad entry is logged and skipped
            // while the rest load; null results are dropped.
            if (root.ValueKind == JsonValueKind.Array)
            {
                foreach (var item in root.EnumerateArray())
                {
                    try
                    {
                        T asset = JsonSerializer.Deserialize<T>(item.GetRawText());
                        if (asset != null) allAssets.Add(asset);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }
                }
            }
            else
            {
                // A root that is not an array gives an empty list, which adds nothing.
                Console.WriteLine("JSON content is not an array.");
            }
            return allAssets;
        }
        public async Task LoadCloudTypes(AssetClass assetClass)
        {
            try
            {
                // For the Organization class the user must belong to an organization; a null reply
                // or an empty id ends the call without fetching anything.
                if (assetClass == AssetClass.Organization)
                {
                    OrganizationInfo userOrg = await Api.Get<OrganizationInfo>(Api.ApiType.TypeScriptApi, "GetUserOrganization");
                    if (userOrg == null || userOrg.id == "")
                    {
                        return;
                    }
                }
                // The four fetches start together and are awaited as a group. Each one catches and
                // logs its own errors, so a failing table does not stop the others.
                Task asyncMachines = GetAssets<IMachine>(assetClass, "MachineTypes");
                Task asyncMembers = GetAssets<IMemberType>(assetClass, "MemberTypes");
                Task asyncConnections = GetAssets<IConnectionType>(assetClass, "ConnectionTypes");
                Task asyncRecipes = GetAssets<Recipe>(assetClass, "Recipes");
                await Task.WhenAll(asyncMachines, asyncMembers, asyncConnections, asyncRecipes);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
        private async Task GetAssets<T>(AssetClass assetClass, string assetType)
            where T : IRenraNexAsset
        {
            using HttpClient client = new HttpClient();
            try
            {
                // The request body names the class and the table, for example
                // {"type":"Global","assetType":"MachineTypes"}.
                string json = JsonSerializer.Serialize(new
                {
                    type = assetClass.ToString(),
                    assetType = assetType
                });
                var assets = await Api.Post<T[]>(Api.ApiType.TypeScriptApi, "GetAssets", json);
                TryAddAssetsToLibrary(assets, assetClass);
            }
            catch (Exception e)
            {
                RenraNex.Logging.Log.Error(RenraNexProject.ActiveProject, "9D9112BE-792A-4D60-9EE5-7D90C3547B82", e.Message);
            }
        }
        /// <summary>
        /// Attempts to add an asset to its library
        /// </summary>
        /// <typeparam name="T">Type of asset</typeparam>
        /// <param name="assets">Assets to add</param>
        /// <param name="assetClass">Origin of the asset</param>
        private void TryAddAssetsToLibrary<T>(IEnumerable<T> assets, AssetClass assetClass)
            where T : IRenraNexAsset
        {
            Table<T> table = GetTable<T>();
            // A type with no matching table throws before anything is added; the callers catch and
            // log it.
            if (table == null)
            {
                throw new Exception("Could not locate table to add asset to");
            }

            lock (_assetLock)
            {
            bool anyAdded = false;
            foreach (T asset in assets)
            {
                // Assets already in the table are skipped and get no class entry, so a duplicate
                // keeps the class it first arrived with.
                if (!table.Contains(asset))
                {
                    table.Add(asset);
                    AssetClassMap.Add(asset.Id, assetClass);
                    anyAdded = true;
                }
            }
            if (anyAdded)
            {
                // Sorts by name, ignoring case, only when something was added; a missing name
                // sorts as an empty string.
                table.Sort(Comparer<T>.Create((x, y) =>
                    StringComparer.OrdinalIgnoreCase.Compare(x?.Name ?? string.Empty, y?.Name ?? string.Empty)
                ));
            }
            }
        }
        /// <summary>
        /// Retrieves the table for a given asset type
        /// </summary>
        /// <typeparam name="T">Type of asset</typeparam>
        public Table<T> GetTable<T>() where T : IRenraNexAsset
        {
            try
            {
                // Takes the first public property whose type is assignable to Table<T>; for
                // example, GetTable<Recipe>() finds Recipes. A reflection failure is logged and
                // returns null.
                PropertyInfo member = GetType().GetProperties()
                                           .Where(p => typeof(Table<T>).IsAssignableFrom(p.PropertyType))
                                           .FirstOrDefault();
                if (member == null)
                {
                    return null;
                }
                if (member.GetValue(this) is not Table<T> table)
                {
                    return null;
                }
                return table;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }
    }
    /// <summary>
    /// Shape of the GetUserOrganization reply; only id is read here, and an empty or missing id
    /// means the user has no organization.
    /// </summary>
    class OrganizationInfo
    {
        public string id { get; set; }
        public bool admin { get; set; }
    }
}
