// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
// Panels: a registered panel type is created when opened and shown in an Eto window (when an Eto
// application runs; the host starts Eto.Platform.Gtk). File dialogs ask for a path on the command line.
using Rhino.PlugIns;

namespace Rhino.UI
{
    public enum ShowPanelReason { Show = 0 }

    public interface IPanel
    {
        void PanelShown(uint documentSerialNumber, ShowPanelReason reason);
        void PanelHidden(uint documentSerialNumber, ShowPanelReason reason);
        void PanelClosing(uint documentSerialNumber, bool onCloseDocument);
    }

    public static class Panels
    {
        class Registered { public PlugIn PlugIn; public Type Type; public string Caption; public object Icon; public object Instance; public Eto.Forms.Form Window; public bool Visible; }
        static readonly Dictionary<Guid, Registered> _panels = new Dictionary<Guid, Registered>();

        public static void RegisterPanel(PlugIn plugin, Type panelType, string caption, System.Drawing.Icon icon) => Register(plugin, panelType, caption, icon);
        static void Register(PlugIn plugin, Type panelType, string caption, object icon) => _panels[panelType.GUID] = new Registered { PlugIn = plugin, Type = panelType, Caption = caption, Icon = icon };

        public static bool IsPanelVisible(Guid panelId) => _panels.TryGetValue(panelId, out var p) && p.Visible;
        public static bool IsPanelVisible(Guid panelId, bool isSelectedTab) => IsPanelVisible(panelId);
        public static object GetPanel(Guid panelId) => _panels.TryGetValue(panelId, out var p) ? p.Instance : null;

        /// <summary>Creates the panel (once) and shows its Eto control in a window titled with the caption.</summary>
        public static void OpenPanel(Guid panelId, bool makeSelectedPanel)
        {
            if (!_panels.TryGetValue(panelId, out var p) || p.Visible) return;
            if (Eto.Forms.Application.Instance == null)
            {
                RhinoApp.WriteLine($"Panel \"{p.Caption}\" not shown: no Eto application is running.");
                return;
            }
            p.Instance ??= Activator.CreateInstance(p.Type);
            if (p.Instance is Eto.Forms.Control control)
            {
                p.Window = new Eto.Forms.Form { Title = p.Caption, Content = control, ClientSize = new Eto.Drawing.Size(420, 720) };
                p.Window.Closed += (s, e) => { p.Visible = false; p.Window.Content = null; (p.Instance as IPanel)?.PanelClosing(RhinoDoc.ActiveDoc.RuntimeSerialNumber, false); };
                p.Window.Show();
            }
            p.Visible = true;
            (p.Instance as IPanel)?.PanelShown(RhinoDoc.ActiveDoc.RuntimeSerialNumber, ShowPanelReason.Show);
        }
    }

    /// <summary>Asks for a file name on the command line; Enter keeps FileName.</summary>
    public class OpenFileDialog
    {
        public string FileName { get; set; }
        public string Title { get; set; } = "Open";
        public bool ShowOpenDialog()
        {
            var a = RhinoApp.ReadAnswer($"{Title} file name" + (string.IsNullOrEmpty(FileName) ? "" : $" <{FileName}>"));
            if (a == null || a.Equals("Cancel", StringComparison.OrdinalIgnoreCase)) return false;
            if (a.Length > 0) FileName = a;
            return !string.IsNullOrEmpty(FileName);
        }
    }

    /// <summary>Asks for a file name on the command line; Enter keeps FileName; DefaultExt is added when the name has none.</summary>
    public class SaveFileDialog
    {
        public string FileName { get; set; }
        public string DefaultExt { get; set; }
        public string Title { get; set; } = "Save";
        public bool ShowSaveDialog()
        {
            var a = RhinoApp.ReadAnswer($"{Title} file name" + (string.IsNullOrEmpty(FileName) ? "" : $" <{FileName}>"));
            if (a == null || a.Equals("Cancel", StringComparison.OrdinalIgnoreCase)) return false;
            if (a.Length > 0) FileName = a;
            if (string.IsNullOrEmpty(FileName)) return false;
            if (!string.IsNullOrEmpty(DefaultExt) && string.IsNullOrEmpty(Path.GetExtension(FileName))) FileName += "." + DefaultExt.TrimStart('.');
            return true;
        }
    }

}
