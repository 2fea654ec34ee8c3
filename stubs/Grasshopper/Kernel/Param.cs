// Stand-in for Grasshopper (Grasshopper is not available here): parameters (data holders wired between objects).
using System.Windows.Forms;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    public abstract partial class GH_Param<T> : GH_ActiveObject, IGH_Param, IVolatileData where T : class, IGH_Goo
    {
        protected GH_Structure<T> m_data = new GH_Structure<T>();
        private readonly List<IGH_Param> _sources = new List<IGH_Param>();
        private readonly List<IGH_Param> _recipients = new List<IGH_Param>();

        protected GH_Param(GH_InstanceDescription tag) : base(tag) { }
        protected GH_Param(GH_InstanceDescription tag, GH_ParamAccess access) : base(tag) { Access = access; }
        protected GH_Param(string name, string nickname, string description, string category, string subcategory, GH_ParamAccess access)
            : this(new GH_InstanceDescription(name, nickname, description, category, subcategory), access) { }

        public GH_ParamAccess Access { get; set; } = GH_ParamAccess.item;
        public bool Optional { get; set; }
        /// <summary>The goo's own type name (as Grasshopper shows it), or the class name when T cannot be made.</summary>
        public virtual string TypeName
        {
            get
            {
                if (typeof(T).IsAbstract || typeof(T).IsInterface || typeof(T).GetConstructor(Type.EmptyTypes) == null) return typeof(T).Name;
                try { return ((T)Activator.CreateInstance(typeof(T))).TypeName; }
                catch (Exception) { return typeof(T).Name; }
            }
        }

        public IList<IGH_Param> Sources => _sources;
        public IList<IGH_Param> Recipients => _recipients;
        public int SourceCount => _sources.Count;

        public void AddSource(IGH_Param source)
        {
            if (source == null || _sources.Contains(source)) return;
            _sources.Add(source);
            if (!source.Recipients.Contains(this)) source.Recipients.Add(this);
        }
        public void RemoveSource(IGH_Param source)
        {
            _sources.Remove(source);
            source?.Recipients.Remove(this);
        }

        public IGH_Structure VolatileData => m_data;
        public int VolatileDataCount => m_data.DataCount;

        public override void ClearData() => m_data.Clear();

        /// <summary>Takes the data of every source (solving it first), converted to this param's goo type.</summary>
        public override void CollectData()
        {
            m_data.Clear();
            foreach (var source in _sources)
            {
                GH_Solver.EnsureSolved(source);
                foreach (var path in source.VolatileData.Paths)
                    foreach (object item in source.VolatileData.get_Branch(path))
                        m_data.Append(Convert(item as IGH_Goo), path);
            }
        }

        /// <summary>A param that stands on its own (not on a component) collects, and that is its solution.</summary>
        public override void ComputeData()
        {
            if (Phase == GH_SolutionPhase.Computed || Phase == GH_SolutionPhase.Collecting) return;
            Phase = GH_SolutionPhase.Collecting;
            CollectData();
            Phase = GH_SolutionPhase.Computed;
        }

        void IVolatileData.Add(GH_Path path, object data) => m_data.Append(Convert(GooConvert.ToGoo(data)), path);
        void IVolatileData.EnsurePath(GH_Path path) => m_data.EnsurePath(path);

        private T Convert(IGH_Goo goo)
        {
            if (goo == null) return null;
            if (GooConvert.TryConvert(goo, out T result)) return result;
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Data conversion failed from {goo.TypeName} to {TypeName}");
            return null;
        }

        internal override IEnumerable<IGH_ActiveObject> DownStream()
        {
            if (Owner != null && Owner.Params.Input.Contains(this)) return new IGH_ActiveObject[] { Owner };
            return _recipients.Select(r => r is GH_ActiveObject a && a.Owner != null ? (IGH_ActiveObject)a.Owner : r);
        }

        public override string ToString() => $"{Name} ({Access}, {m_data.DataCount} items)";
    }

    internal interface IPersistentData { void SetPersistentData(params object[] values); }

    /// <summary>A param that can hold its own (persistent) data when nothing is wired into it.</summary>
    public abstract class GH_PersistentParam<T> : GH_Param<T>, IPersistentData where T : class, IGH_Goo
    {
        protected GH_PersistentParam(GH_InstanceDescription tag) : base(tag) { }
        protected GH_PersistentParam(string name, string nickname, string description, string category, string subcategory)
            : base(new GH_InstanceDescription(name, nickname, description, category, subcategory)) { }

        public GH_Structure<T> PersistentData { get; } = new GH_Structure<T>();

        /// <summary>Replaces the persistent data with the values given (goo or plain values), as one branch {0}.</summary>
        public void SetPersistentData(params object[] values)
        {
            PersistentData.Clear();
            foreach (object value in values ?? new object[0])
            {
                var goo = GooConvert.ToGoo(value);
                if (goo != null && GooConvert.TryConvert(goo, out T item))
                    PersistentData.Append(item, new GH_Path(0));
            }
        }

        public override void CollectData()
        {
            if (SourceCount > 0) { base.CollectData(); return; }
            m_data.Clear();
            foreach (var path in PersistentData.Paths)
                m_data.AppendRange(PersistentData.get_Branch(path), path);
        }

        protected abstract GH_GetterResult Prompt_Singular(ref T value);
        protected abstract GH_GetterResult Prompt_Plural(ref List<T> values);

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendPromptOne(menu);
            Menu_AppendPromptMore(menu);
            Menu_AppendManageCollection(menu);
        }

        protected virtual void Menu_AppendPromptOne(ToolStripDropDown menu) =>
            Menu_AppendItem(menu, $"Set one {TypeName}", (s, e) => { T value = null; if (Prompt_Singular(ref value) == GH_GetterResult.success) SetPersistentData(value); });
        protected virtual void Menu_AppendPromptMore(ToolStripDropDown menu) =>
            Menu_AppendItem(menu, $"Set multiple {TypeName}", (s, e) => { var values = new List<T>(); if (Prompt_Plural(ref values) == GH_GetterResult.success) SetPersistentData(values.Cast<object>().ToArray()); });
        /// <summary>
        /// In this stub the collection item only clears the persistent data; in Grasshopper this
        /// menu entry opens an editor for the collection.
        /// </summary>
        protected virtual void Menu_AppendManageCollection(ToolStripDropDown menu) =>
            Menu_AppendItem(menu, $"Clear values", (s, e) => PersistentData.Clear(), PersistentData.DataCount > 0);
    }
}
