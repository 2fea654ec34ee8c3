// Stand-in for Grasshopper (Grasshopper is not available here): object attributes and the canvas types they use. Nothing is drawn.
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel
{
    public interface IGH_Attributes
    {
    }
}

namespace Grasshopper.Kernel.Attributes
{
    public class GH_Attributes<T> : IGH_Attributes where T : class, IGH_DocumentObject
    {
        public GH_Attributes(T owner) { Owner = owner; }

        public T Owner { get; }
        public RectangleF Bounds { get; set; }
        public bool Selected { get; set; }

        /// <summary>A plain box at the current corner, sized for the object's nickname.</summary>
        protected virtual void Layout() => Bounds = new RectangleF(Bounds.X, Bounds.Y, Math.Max(50f, 8f * (Owner.NickName?.Length ?? 0)), 40f);
        protected virtual void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel) { }

        public virtual GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
        public virtual GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
        public virtual GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
        public virtual GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
    }

    public class GH_ComponentAttributes : GH_Attributes<IGH_Component>
    {
        public GH_ComponentAttributes(IGH_Component component) : base(component) { }
    }
}

namespace Grasshopper.GUI
{
    public class GH_CanvasMouseEvent
    {
        public PointF CanvasLocation { get; }
        public MouseButtons Button { get; }
    }
}

namespace Grasshopper.GUI.Canvas
{
    /// <summary>The canvas control; here it only keeps the cursor that was asked for.</summary>
    public class GH_Canvas
    {
        public Cursor Cursor { get; set; }
    }

    /// <summary>A rounded box with text; drawing is a no-op here.</summary>
    public class GH_Capsule : IDisposable
    {
        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textbox, GH_Palette palette, string text, int radius, int highlight)
            => new GH_Capsule();
        public void Render(Graphics graphics, bool selected, bool locked, bool hidden) { }
        public void Dispose() { }
    }
}
