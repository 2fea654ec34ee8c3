/*
 * Resolves asset goo from a text value, either a GUID or a name. It looks first in the active
 * project's table for the asset type and then in the shared type library. An asset found only in
 * the library is added to the active project before it is wrapped, so a successful cast can change
 * the project.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Projects;
using STUDIO.Core.DataStructures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.GH.Core.Params
{
    public abstract class GH_AssetBase<T> : GH_RenraNexObjectGoo<T> where T : IRenraNexAsset
    {
        public override bool CastFrom(object source)
        {
            if (source == null) return false;

            // Cast from GH_String (GUID or Name)
            if (source is GH_String gh_string)
            {
                Table<T> activeTable = RenraNexProject.ActiveProject.GetTable<T>();
                Table<T> typeLibraryTable = TypeLibrary.Instance.GetTable<T>();

                // A string that parses as a GUID is looked up by GUID only. If neither table has
                // it, the cast fails without trying a name match.
                if (Guid.TryParse(gh_string.Value, out Guid guid))
                {
                    // Try to get from active project
                    if (activeTable != null && activeTable.TryGet(guid, out T asset))
                    {
                        Value = asset;
                        return true;
                    }
                    // Try to get from type library
                    else if (typeLibraryTable != null && typeLibraryTable.TryGet(guid, out T typeAsset))
                    {
                        // Add to active project
                        RenraNexProject.ActiveProject.AddAsset(typeAsset);
                        Value = typeAsset;
                        return true;
                    }
                    return false;
                }

                // Name matching is exact and case-sensitive, and among duplicates the first in
                // table order wins. A null table skips that source.
                if (activeTable?.Where(a => a.Name == gh_string.Value) is IEnumerable<T> assets && assets.Any())
                {
                    Value = assets.First();
                    return true;
                }
                if (typeLibraryTable?.Where(a => a.Name == gh_string.Value) is IEnumerable<T> typeAssets && typeAssets.Any())
                {
                    T typeAsset = typeAssets.First();
                    RenraNexProject.ActiveProject.AddAsset(typeAsset);
                    Value = typeAsset;
                    return true;
                }
            }

            {
                return false;
            }
        }
        
    }
}
