// The list-filling half of AssetValueListBase<T> (the tree lacked it): project assets first, then the library
// assets whose ids the project does not hold.
using Grasshopper.Kernel.Special;
using RenraNex.Projects;

namespace RenraNex.GH.Assets
{
    public abstract partial class AssetValueListBase<T>
    {
        protected void Refresh()
        {
            var items = new List<T>();
            if (_includeProject && RenraNexProject.ActiveProject.GetTable<T>() is { } project) items.AddRange(project);
            if (_includeLibrary && TypeLibrary.Instance.GetTable<T>() is { } library) items.AddRange(library.Where(a => !items.Any(i => i.Id == a.Id)));

            ListItems.Clear();
            foreach (var item in items)
                ListItems.Add(new GH_ValueListItem(item.Name, $"\"{item.Id}\""));
        }
    }
}
