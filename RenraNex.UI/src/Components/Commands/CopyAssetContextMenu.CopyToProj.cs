// Copy of a project asset under a new name and id, added to the active project.
using RenraNex.Projects;
using System;
using System.Text.Json;

namespace RenraNex.UI.Components.Commands
{
    internal partial class CopyAssetContextMenu
    {
        private void CopyToProj<T>(string assetName) where T : IRenraNexAsset
        {
            RenraNexProject project = RenraNexProject.ActiveProject;
            if (project?.GetTable<T>() is not { } table || !table.TryGet(AssetId, out T asset))
                return;
            T copy = JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(asset));
            copy.Id = Guid.NewGuid();
            copy.Name = assetName;
            project.AddAsset(copy);
        }
    }
}
