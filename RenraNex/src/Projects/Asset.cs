/*
 * Wraps a reference to a project object of type T that is either empty, held locally inside the
 * wrapper, or linked by Id to a table in the active project. Tables are found by reflection on
 * RenraNexProject.ActiveProject and TypeLibrary.Instance, taking the property typed as a table of
 * T. They are looked up again on every access, so a linked value follows whichever project is
 * active. Constructors, the Id setter and the implicit conversions resolve an object or Id against
 * the project first and then the library, and copy library items into the project after converting
 * them to project length units. The Value setter only relinks or stores locally; AddToProject
 * later moves a local value into the project.
 */
using System.Collections;
using RenraNex.Regions;
using STUDIO.Core.DataStructures;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Utility.Interfaces;
using System.Linq;
using System.Reflection;
using STUDIO.Core.Geometry.Topology;
using System;
using System.Collections.Generic;

namespace RenraNex.Projects
{
    [Serializable]
    public class Asset<T> : IAsset, IPrototype<Asset<T>> where T : IRenraNexObject, ILengthUnitAware
    {
        /// <summary>
        /// The private setter means only this class changes the source, and the source decides
        /// which branch of Value answers.
        /// </summary>
        public AssetSource AssetSource { get; private set; } = AssetSource.Null;

        /// <summary>
        /// Set when the asset is Local; the paths that link to the project or make the asset null
        /// reset it to default.
        /// </summary>
        private T LocalSource = default;

        /// <summary>
        /// Resolved from the current active project on each access, so switching projects changes
        /// which table Project-linked assets read.
        /// </summary>
        private Table<T> ProjectSource => GetAssetTableFromSource(RenraNexProject.ActiveProject);

        private Table<T> LibrarySource => GetAssetTableFromSource(TypeLibrary.Instance);

        public T Value
        {
            get
            {
                // Local returns the stored object; Project looks the Id up in the active project's
                // table and throws if the Id is not there; Null and any other source give default.
                switch (AssetSource)
                {
                    case AssetSource.Null:
                        return default;

                    case AssetSource.Local:
                        return LocalSource;

                    case AssetSource.Project:
                        if (!ProjectSource.TryGet(Id, out var linkedValue))
                            throw new InvalidOperationException("Could not locate project asset");
                        return linkedValue;

                    default:
                        return default;
                }
            }
            set
            {
                // Unlike the constructor, the setter never adds anything to the project. An object
                // the project table already contains is linked by Id and the local copy is
                // dropped; any other object is kept locally under its own Id.
                if (value == null || IsDefault(value))
                {
                    MakeNull();
                    return;
                }
                else if (ProjectSource.Contains(value))
                {
                    _id = value.Id;
                    LocalSource = default;
                    AssetSource = AssetSource.Project;
                }
                else
                {
                    _id = value.Id;
                    LocalSource = value;
                    AssetSource = AssetSource.Local;
                }
            }
        }

        IRenraNexObject IAsset.Value => Value;

        /// <summary>
        /// Key for Project lookups; Guid.Empty marks a null asset.
        /// </summary>
        private System.Guid _id;

        public System.Guid Id
        {
            get => _id;
            // Assigning an Id relinks through InitializeFromId, which can pull a library item into
            // the project, or throw when neither the project nor the library holds the Id.
            set
            {
                InitializeFromId(value);
            }
        }

        /// <summary>
        /// The default source is Project. If the project table already has the value's Id, the
        /// asset links to that existing entry. Otherwise the passed object is scaled to project
        /// units in place and added to the project table.
        /// </summary>
        public Asset(T value, AssetSource assetSource = AssetSource.Project)
        {
            if (value == null || IsDefault(value))
            {
                MakeNull();
                return;
            }

            switch (assetSource)
            {
                case AssetSource.Null:
                    MakeNull();
                    break;

                case AssetSource.Local:
                    _id = value.Id;
                    LocalSource = value;
                    AssetSource = AssetSource.Local;
                    break;

                case AssetSource.Project:
                    _id = value.Id;
                    if (ProjectSource.Contains(value.Id))
                    {
                        AssetSource = AssetSource.Project;
                    }
                    else if (!IsDefault(value))
                    {
                        MatchProjectUnits(value);
                        ProjectSource.Add(value);
                        AssetSource = AssetSource.Project;
                    }
                    else if (LibrarySource.TryGet(value.Id, out var libraryItem))
                    {
                        MatchProjectUnits(libraryItem);
                        ProjectSource.Add(libraryItem);
                        AssetSource = AssetSource.Project;
                    }
                    else
                        throw new InvalidOperationException($"Asset with ID '{value.Id}' could not be found.");
                    break;
            }
        }

        public Asset(System.Guid id)
        {
            InitializeFromId(id);
        }

        /// <summary>
        /// Assigning Id resolves and links to the project first; the given source then overwrites
        /// that choice without setting LocalSource.
        /// </summary>
        internal Asset(System.Guid id, AssetSource assetSource)
        {
            Id = id;
            AssetSource = assetSource;
        }

        public Asset()
        {
            MakeNull();
        }

        /// <summary>
        /// Guid.Empty gives a null asset. Otherwise the project is checked first, then the library;
        /// a library item is converted to project units and added to the project before the asset
        /// links to it.
        /// </summary>
        private void InitializeFromId(System.Guid id)
        {
            if (id == System.Guid.Empty)
            {
                MakeNull();
                return;
            }

            if (!ProjectSource.Contains(id))
            {
                if (LibrarySource.TryGet(id, out var libraryValue))
                {
                    MatchProjectUnits(libraryValue);
                    ProjectSource.Add(libraryValue);
                }
                else
                    throw new InvalidOperationException($"Asset with ID '{id}' could not be found.");
            }

            _id = id;
            AssetSource = AssetSource.Project;
        }

        /// <summary>
        /// A Local asset gets a new Local wrapper around the same Value. Other assets are rebuilt
        /// from Id, so a null asset duplicates to null through Guid.Empty.
        /// </summary>
        public Asset<T> Duplicate()
        {
            if (AssetSource == AssetSource.Local)
                return new Asset<T>(Value, AssetSource);
            return new Asset<T>(Id);
        }

        private void MakeNull()
        {
            _id = System.Guid.Empty;
            AssetSource = AssetSource.Null;
            LocalSource = default;
        }

        /// <summary>
        /// Compares against default(T); for reference types this is a null test.
        /// </summary>
        private static bool IsDefault(T obj) => EqualityComparer<T>.Default.Equals(obj, default);

        /// <summary>
        /// Mutates the item: it is scaled in place by the factor from its own units to the active
        /// project's units, and its units label is then set to match.
        /// </summary>
        private static void MatchProjectUnits(T item)
        {
            if (item.LengthUnits == RenraNexProject.ActiveProject.LengthUnits)
                return;

            item.Scale(LengthUnitHelpers.GetConversionFactor(item.LengthUnits, RenraNexProject.ActiveProject.LengthUnits));
            item.LengthUnits = RenraNexProject.ActiveProject.LengthUnits;
        }

        /// <summary>
        /// Only Local assets move. The held object is converted and added, then the asset relinks
        /// by Id. If the project already holds that Id, nothing changes and the asset stays Local.
        /// </summary>
        public void AddToProject()
        {
            if (AssetSource != AssetSource.Local)
                return;
            if (!ProjectSource.Contains(Id))
            {
                MatchProjectUnits(Value);
                ProjectSource.Add(Value);
                AssetSource = AssetSource.Project;
                LocalSource = default;
            }
        }

        /// <summary>
        /// Takes the first public property whose type is assignable to Table&lt;T&gt;, in the order
        /// reflection returns them; gives null when the source has no such property.
        /// </summary>
        private Table<T> GetAssetTableFromSource(object source)
        {
            var tableProp = source.GetType().GetProperties()
                .Where(p => typeof(Table<T>).IsAssignableFrom(p.PropertyType))
                .FirstOrDefault();

            if (tableProp == null)
                return null;

            return tableProp.GetValue(source) as Table<T>;
        }

        /// <summary>
        /// Walks public properties recursively. Asset&lt;&gt; properties are collected directly,
        /// each element of an enumerable other than string is searched, and other class-typed
        /// properties are searched as objects. A property whose read or search throws is skipped
        /// from that point on, and results already added for it are kept.
        /// </summary>
        public static IEnumerable<IAsset> FindChildAssets(object asset)
        {
            if (asset == null)
                throw new ArgumentNullException(nameof(asset));

            PropertyInfo[] properties = asset.GetType().GetProperties();
            var result = new List<IAsset>();

            foreach (var prop in properties)
            {
                try
                {
                    if (prop.PropertyType.IsGenericType
                        && prop.PropertyType.GetGenericTypeDefinition() == typeof(Asset<>))
                        result.Add((IAsset)prop.GetValue(asset));
                    // If the property is a collection and child is a child IAsset item
                    else if (typeof(IEnumerable).IsAssignableFrom(prop.PropertyType)
                        && prop.PropertyType != typeof(string))
                    {
                        var collection = prop.GetValue(asset) as IEnumerable;
                        if (collection != null)
                            foreach (var subitem in collection)
                                foreach (var item in FindChildAssets(subitem))
                                    result.Add(item);
                    }
                    // If the item is a class, but not a collection or string, look for child assets in that class
                    else if (prop.PropertyType.IsClass
                        && prop.PropertyType != typeof(string))
                    {
                        var objectInstance = prop.GetValue(asset);
                        if (objectInstance != null)
                            foreach (var item in FindChildAssets(objectInstance))
                                result.Add(item);

                    }
                }
                catch
                {
                    // Skip properties that can't be accessed 
                    continue;
                }
            }

            return result;
        }

        public static implicit operator T(Asset<T> asset) => asset.Value;

        /// <summary>
        /// Converting a T goes through the Project constructor, so the conversion can add the
        /// object to the active project and rescale it.
        /// </summary>
        public static implicit operator Asset<T>(T value) => new Asset<T>(value, AssetSource.Project);

        /// <summary>
        /// Converting a Guid throws when neither the project nor the library has that Id.
        /// </summary>
        public static implicit operator Asset<T>(System.Guid id) => new Asset<T>(id);

        public static implicit operator System.Guid(Asset<T> asset) => asset.Id;
    }
}
