// Stand-in for Grasshopper (Grasshopper is not available here): data trees (paths and structures).
using System.Collections;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
    /// <summary>A branch address such as {0;1}.</summary>
    public sealed class GH_Path : IComparable<GH_Path>, IEquatable<GH_Path>
    {
        private readonly int[] _indices;

        public GH_Path() : this(0) { }
        public GH_Path(params int[] args) { _indices = args == null ? new int[0] : (int[])args.Clone(); }

        public int Length => _indices.Length;
        public int this[int index] => _indices[index];

        public GH_Path AppendElement(int element) => new GH_Path(_indices.Concat(new[] { element }).ToArray());

        public int CompareTo(GH_Path other)
        {
            for (int i = 0; i < Math.Min(Length, other.Length); i++)
                if (_indices[i] != other._indices[i]) return _indices[i].CompareTo(other._indices[i]);
            return Length.CompareTo(other.Length);
        }
        public bool Equals(GH_Path other) => other is not null && _indices.SequenceEqual(other._indices);
        public override bool Equals(object obj) => Equals(obj as GH_Path);
        public override int GetHashCode() => _indices.Aggregate(17, (h, i) => h * 31 + i);
        public override string ToString() => "{" + string.Join(";", _indices) + "}";
    }

    /// <summary>What the solver needs of any tree, whatever its item type.</summary>
    public interface IGH_Structure
    {
        IList<GH_Path> Paths { get; }
        int PathCount { get; }
        bool IsEmpty { get; }
        IList get_Branch(GH_Path path);
        IEnumerable<IGH_Goo> AllData(bool skipNulls);
    }

    /// <summary>A tree of goo: sorted branches (paths) each holding a list of items.</summary>
    public class GH_Structure<T> : IGH_Structure, IEnumerable<T> where T : IGH_Goo
    {
        private readonly SortedDictionary<GH_Path, List<T>> _branches = new SortedDictionary<GH_Path, List<T>>();

        public GH_Structure() { }

        public IList<GH_Path> Paths => _branches.Keys.ToList();
        public int PathCount => _branches.Count;
        public int DataCount => _branches.Values.Sum(b => b.Count);
        public bool IsEmpty => DataCount == 0;

        public List<T> get_Branch(GH_Path path) => _branches.TryGetValue(path, out var b) ? b : null;
        IList IGH_Structure.get_Branch(GH_Path path) => get_Branch(path);
        public List<T> get_DataList(GH_Path path) => get_Branch(path);

        public List<T> EnsurePath(GH_Path path)
        {
            if (!_branches.TryGetValue(path, out var branch))
                _branches[path] = branch = new List<T>();
            return branch;
        }

        public void Append(T data, GH_Path path) => EnsurePath(path).Add(data);
        public void AppendRange(IEnumerable<T> data, GH_Path path) => EnsurePath(path).AddRange(data);
        public void Clear() => _branches.Clear();

        public IEnumerable<IGH_Goo> AllData(bool skipNulls) => this.Where(x => !skipNulls || x != null).Cast<IGH_Goo>();

        /// <summary>Removes the index elements that every path shares (all of them, or only the leading ones).</summary>
        public void Simplify(GH_SimplificationMode mode)
        {
            if (mode == GH_SimplificationMode.None || _branches.Count == 0) return;
            var paths = _branches.Keys.ToList();
            int minLength = paths.Min(p => p.Length);
            var shared = new bool[minLength];
            for (int i = 0; i < minLength; i++)
                shared[i] = paths.All(p => p[i] == paths[0][i]);
            if (mode == GH_SimplificationMode.CollapseLeadingOverlaps)
                for (int i = 0, lead = 1; i < minLength; i++) { if (!shared[i]) lead = 0; shared[i] &= lead == 1; }
            var newKeys = paths.Select(p =>
            {
                var idx = Enumerable.Range(0, p.Length).Where(i => i >= minLength || !shared[i]).Select(i => p[i]).ToArray();
                return idx.Length == 0 ? new GH_Path(p[p.Length - 1]) : new GH_Path(idx);
            }).ToList();
            if (newKeys.Distinct().Count() != newKeys.Count) return;
            var old = paths.Select(p => _branches[p]).ToList();
            _branches.Clear();
            for (int i = 0; i < newKeys.Count; i++) _branches[newKeys[i]] = old[i];
        }

        public IEnumerator<T> GetEnumerator() => _branches.Values.SelectMany(b => b).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public override string ToString() => $"Tree ({PathCount} branches, {DataCount} items)";
    }
}
