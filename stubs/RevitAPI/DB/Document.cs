// Stand-in for the Revit API (Revit is not available here): a model held in memory; every change is journalled so a transaction can undo it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Document
    {
        private readonly SortedDictionary<long, Element> _elements = new SortedDictionary<long, Element>();
        private readonly List<Action> _journal = new List<Action>();
        private long _nextId = 1;
        internal Transaction OpenTransaction;
        internal readonly List<SubTransaction> OpenSubTransactions = new List<SubTransaction>();

        /// <summary>
        /// A new project, holding what a template gives: "Level 1" at elevation 0 and one wall, floor and ceiling
        /// type, each with a single structural layer.
        /// </summary>
        public Document(string title = "Project1")
        {
            Title = title;
            Create = new Creation.Document(this);
            AddBuilt(new Level { NameValue = "Level 1", Elevation = 0 });
            AddBuilt(new WallType(Layer(8.0 / 12)) { NameValue = "Generic - 8\"" });
            AddBuilt(new FloorType(Layer(1.0)) { NameValue = "Generic 12\"" });
            AddBuilt(new CeilingType(Layer(1.0 / 12)) { NameValue = "Generic" });
        }

        private static CompoundStructure Layer(double width) =>
            CompoundStructure.CreateSimpleCompoundStructure(new[] { new CompoundStructureLayer(width, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId) });

        public string Title { get; }
        /// <summary>True while a transaction is open on the document.</summary>
        public bool IsModifiable => OpenTransaction != null;
        public Creation.Document Create { get; }

        public Element GetElement(ElementId id) =>
            id != null && _elements.TryGetValue(id.Value, out var e) ? e : null;

        /// <summary>Needs an open transaction. Derived values (locations, orientations) are computed when read.</summary>
        public void Regenerate() => Modify(() => { });

        public bool LoadFamily(string filename, out Family family) => LoadFamily(filename, null, out family);

        /// <summary>
        /// Loads a family named after the file (without extension). When the document already has a family of
        /// that name, the load options decide: declining leaves <paramref name="family"/> null and returns false.
        /// </summary>
        public bool LoadFamily(string filename, IFamilyLoadOptions familyLoadOptions, out Family family)
        {
            family = null;
            EnsureModifiable();
            if (!File.Exists(filename)) return false;
            string name = Path.GetFileNameWithoutExtension(filename);
            var existing = Elements.OfType<Family>().FirstOrDefault(f => f.Name == name);
            if (existing != null)
            {
                bool inUse = Elements.OfType<FamilyInstance>().Any(i => i.Symbol?.Family == existing);
                if (familyLoadOptions == null || !familyLoadOptions.OnFamilyFound(inUse, out bool overwrite)) return false;
                family = existing;
                if (overwrite) existing.Reload(filename);
                return true;
            }
            family = Family.FromFile(this, name, filename);
            return true;
        }

        internal IEnumerable<Element> Elements => _elements.Values;

        /// <summary>Adds a new element; needs an open transaction and is undone with it.</summary>
        internal void AddElement(Element element)
        {
            EnsureModifiable();
            AddBuilt(element);
            _journal.Add(() => { _elements.Remove(element.Id.Value); element.Document = null; });
        }

        private void AddBuilt(Element element)
        {
            element.Id = new ElementId(_nextId++);
            element.Document = this;
            _elements[element.Id.Value] = element;
        }

        internal void EnsureModifiable()
        {
            if (!IsModifiable)
                throw new InvalidOperationException("Attempt to modify the model outside of transaction.");
        }

        /// <summary>Checks that a transaction is open and records how to undo the change about to be made.</summary>
        internal void Modify(Action undo)
        {
            EnsureModifiable();
            _journal.Add(undo);
        }

        internal int JournalMark => _journal.Count;

        internal void UndoTo(int mark)
        {
            for (int i = _journal.Count - 1; i >= mark; i--) _journal[i]();
            _journal.RemoveRange(mark, _journal.Count - mark);
        }

        internal void ClearJournal() => _journal.Clear();

        public override string ToString() => Title;
    }
}
