/*
 * Records the ids of structures added, removed or replaced in one project by subscribing to its
 * Structures events from construction until Dispose. Added and Replaced resolve these ids to the
 * structures currently in the project and drop ids that cannot be found. Removed yields the raw
 * ids. Each of the three properties removes duplicates.
 */
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.DataStructures;
using RenraNex.Projects;
using RenraNex.Structures;

namespace RenraNex.UI.ViewModels.Services.ControlModes.Sync
{
    internal sealed class ProjectDeltaTracker
    {
        RenraNexProject _activeProject;
        public IReadOnlyList<Structures.Structure> Added
            => GetStructures(_added.Distinct());
        public IReadOnlyList<System.Guid> Removed
            => _removed.Distinct().ToList();
        public IReadOnlyList<Structures.Structure> Replaced
            => GetStructures(_replaced.Distinct());

        readonly List<System.Guid> _added = new();
        readonly List<System.Guid> _removed = new();
        readonly List<System.Guid> _replaced = new();

        public ProjectDeltaTracker(RenraNexProject project)
        {
            _activeProject = project;
            Hook(project);
        }

        void Hook(RenraNexProject project)
        {
            project.Structures.OnAddItem += OnAdd;
            project.Structures.OnRemoveItem += OnRemove;
            project.Structures.OnReplaceItem += OnReplace;
        }
        public void Dispose()
        {
            // A second call returns here. After Dispose, Added and Replaced return empty lists,
            // and Removed is empty because its list was cleared.
            if (_activeProject is null) return;
            _activeProject.Structures.OnAddItem -= OnAdd;
            _activeProject.Structures.OnRemoveItem -= OnRemove;
            _activeProject.Structures.OnReplaceItem -= OnReplace;
            _activeProject = null;
            _added.Clear();
            _removed.Clear();
            _replaced.Clear();
        }
        void OnAdd(object sender, System.Guid id) { _added.Add(id); }
        void OnRemove(object sender, System.Guid id) { _removed.Add(id); }
        void OnReplace(object sender, System.Guid id) { _replaced.Add(id); }

        List<Structures.Structure> GetStructures(IEnumerable<System.Guid> ids)
        {
            if (_activeProject is null)
                return new List<Structures.Structure>();

            var list = new List<Structures.Structure>();
            // Ids that TryGet cannot find, such as a structure no longer in the project, are
            // skipped.
            foreach (var id in ids.Distinct())
                if (_activeProject.Structures.TryGet(id, out var s))
                    list.Add(s);
            return list;
        }
    }
}
