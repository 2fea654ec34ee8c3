// Stand-in for Grasshopper (Grasshopper is not available here): document objects, runtime messages and menus.
using System.Drawing;
using System.Windows.Forms;
using GH_IO.Serialization;

namespace Grasshopper.Kernel
{
    public class GH_InstanceDescription : IGH_InstanceDescription
    {
        private string _name, _nickName, _description, _category, _subCategory;

        public GH_InstanceDescription() { }
        public GH_InstanceDescription(string name, string nickname, string description, string category, string subcategory)
        {
            _name = name; _nickName = nickname; _description = description; _category = category; _subCategory = subcategory;
        }
        public GH_InstanceDescription(IGH_InstanceDescription other)
            : this(other.Name, other.NickName, other.Description, other.Category, other.SubCategory) { }

        public virtual string Name { get => _name; set => _name = value; }
        public virtual string NickName { get => _nickName; set => _nickName = value; }
        public virtual string Description { get => _description; set => _description = value; }
        public virtual string Category { get => _category; set => _category = value; }
        public virtual string SubCategory { get => _subCategory; set => _subCategory = value; }
    }

    public abstract class GH_DocumentObject : GH_InstanceDescription, IGH_DocumentObject
    {
        protected IGH_Attributes m_attributes;
        internal GH_Document Document;

        protected GH_DocumentObject() { }
        protected GH_DocumentObject(IGH_InstanceDescription tag) : base(tag) { }

        public abstract Guid ComponentGuid { get; }
        public virtual GH_Exposure Exposure => GH_Exposure.primary;
        protected virtual Bitmap Icon => null;

        public IGH_Attributes Attributes { get => m_attributes; set => m_attributes = value; }
        public virtual void CreateAttributes() => m_attributes = new Attributes.GH_Attributes<IGH_DocumentObject>(this);

        public virtual GH_Document OnPingDocument() => Document;
        public virtual void ExpireSolution(bool recompute)
        {
            if (recompute) OnPingDocument()?.NewSolution(false);
        }
        public virtual void OnDisplayExpired(bool redraw) { }

        /// <summary>The stand-in keeps no undo history, so an undo record has nothing to hold.</summary>
        public void RecordUndoEvent(string undoName) { }

        /// <summary>
        /// Read and Write here touch no data and just report success; in Grasshopper the base
        /// methods store and restore the object's names and attributes.
        /// </summary>
        public virtual bool Read(GH_IReader reader) => true;
        public virtual bool Write(GH_IWriter writer) => true;

        public virtual void AppendAdditionalMenuItems(ToolStripDropDown menu) { }

        public static ToolStripMenuItem Menu_AppendItem(ToolStripDropDown menu, string text, EventHandler click) => Menu_AppendItem(menu, text, click, true, false);
        public static ToolStripMenuItem Menu_AppendItem(ToolStripDropDown menu, string text, EventHandler click, bool enabled) => Menu_AppendItem(menu, text, click, enabled, false);
        public static ToolStripMenuItem Menu_AppendItem(ToolStripDropDown menu, string text, EventHandler click, bool enabled, bool @checked)
        {
            var item = new ToolStripMenuItem(text) { Enabled = enabled, Checked = @checked };
            if (click != null) item.Click += click;
            menu?.Items.Add(item);
            return item;
        }
        public static ToolStripSeparator Menu_AppendSeparator(ToolStripDropDown menu)
        {
            var separator = new ToolStripSeparator();
            menu?.Items.Add(separator);
            return separator;
        }

        public override string ToString() => $"{Name} ({GetType().Name})";
    }

    /// <summary>An object that takes part in solutions: it holds data, a phase and runtime messages.</summary>
    public abstract class GH_ActiveObject : GH_DocumentObject, IGH_ActiveObject
    {
        private readonly List<KeyValuePair<GH_RuntimeMessageLevel, string>> _messages = new List<KeyValuePair<GH_RuntimeMessageLevel, string>>();

        protected GH_ActiveObject() { }
        protected GH_ActiveObject(IGH_InstanceDescription tag) : base(tag) { }

        /// <summary>The component a param sits on (null for components and free-standing params).</summary>
        internal GH_Component Owner;

        public GH_SolutionPhase Phase { get; set; } = GH_SolutionPhase.Blank;

        /// <summary>A param on a component belongs to its component's document.</summary>
        public override GH_Document OnPingDocument() => Owner != null ? Owner.OnPingDocument() : base.OnPingDocument();

        public abstract void ClearData();
        public abstract void CollectData();
        public abstract void ComputeData();

        public void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text) => _messages.Add(new KeyValuePair<GH_RuntimeMessageLevel, string>(level, text));
        public IList<string> RuntimeMessages(GH_RuntimeMessageLevel level) => _messages.Where(m => m.Key == level).Select(m => m.Value).ToList();
        public virtual void ClearRuntimeMessages() => _messages.Clear();

        /// <summary>Clears this object's results and those of every object downstream of it.</summary>
        public override void ExpireSolution(bool recompute)
        {
            ExpireDownStream(new HashSet<IGH_ActiveObject>());
            base.ExpireSolution(recompute);
        }

        internal virtual void ExpireDownStream(HashSet<IGH_ActiveObject> done)
        {
            if (!done.Add(this)) return;
            ClearData();
            ClearRuntimeMessages();
            Phase = GH_SolutionPhase.Blank;
            foreach (var recipient in DownStream())
                (recipient as GH_ActiveObject)?.ExpireDownStream(done);
        }

        internal abstract IEnumerable<IGH_ActiveObject> DownStream();
    }
}
