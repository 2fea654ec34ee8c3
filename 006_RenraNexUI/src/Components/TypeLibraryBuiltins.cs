// The built-in type ids TypeLibraryPanel reads from the type library: the library's installed (Local) and
// Global types, which the user's own asset calls may not change or delete. 007's TypeLibrary lacks them.
using RenraNex.Projects;
using STUDIO.Core.DataStructures;

namespace RenraNex.UI.Components
{
    internal static class TypeLibraryBuiltins
    {
        extension(TypeLibrary library)
        {
            public List<Guid> BuiltinMachineTypeIds => library.BuiltinIds(library.Machines);
            public List<Guid> BuiltinMemberTypeIds => library.BuiltinIds(library.MemberTypes);
            public List<Guid> BuiltinConnectionTypeIds => library.BuiltinIds(library.ConnectionTypes);

            private List<Guid> BuiltinIds<T>(Table<T> table) where T : IRenraNexAsset =>
                table.Select(asset => asset.Id)
                    .Where(id => library.AssetClassMap.TryGetValue(id, out AssetClass assetClass) && (assetClass == AssetClass.Local || assetClass == AssetClass.Global))
                    .ToList();
        }
    }
}
