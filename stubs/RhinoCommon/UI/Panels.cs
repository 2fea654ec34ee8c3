// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
// Panels: a registered panel type is created when opened and shown in an Eto window (when an Eto
// application runs; the host starts Eto.Platform.Gtk). File dialogs ask for a path on the command line.
using Rhino.PlugIns;

namespace Rhino.UI
{
    public enum ShowPanelReason { Show = 0, ShowOnDeactivate = 1, ShowOnActivate = 2, ShowForDocument = 3 }
    public enum PanelType { PerDoc = 0, System = 1 }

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
        public static void RegisterPanel(PlugIn plugin, Type panelType, string caption, System.Drawing.Icon icon, PanelType panelType2) => Register(plugin, panelType, caption, icon);
        public static void RegisterPanel(PlugIn plugin, Type panelType, string caption, System.Drawing.Bitmap icon) => Register(plugin, panelType, caption, icon);
        static void Register(PlugIn plugin, Type panelType, string caption, object icon) => _panels[panelType.GUID] = new Registered { PlugIn = plugin, Type = panelType, Caption = caption, Icon = icon };

        public static Guid[] GetOpenPanelIds() => _panels.Where(p => p.Value.Visible).Select(p => p.Key).ToArray();
        public static bool IsPanelVisible(Guid panelId) => _panels.TryGetValue(panelId, out var p) && p.Visible;
        public static bool IsPanelVisible(Guid panelId, bool isSelectedTab) => IsPanelVisible(panelId);
        public static object GetPanel(Guid panelId) => _panels.TryGetValue(panelId, out var p) ? p.Instance : null;
        public static T GetPanel<T>(uint documentSerialNumber) where T : class => _panels.Values.Select(p => p.Instance).OfType<T>().FirstOrDefault();
        public static object GetPanel(Guid panelId, RhinoDoc rhinoDoc) => GetPanel(panelId);

        public static void OpenPanel(Guid panelId) => OpenPanel(panelId, true);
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
        public static void ClosePanel(Guid panelId)
        {
            if (!_panels.TryGetValue(panelId, out var p) || !p.Visible) return;
            p.Visible = false;
            (p.Instance as IPanel)?.PanelHidden(RhinoDoc.ActiveDoc.RuntimeSerialNumber, ShowPanelReason.Show);
            p.Window?.Close();
        }
    }

    /// <summary>Asks for a file name on the command line; Enter keeps FileName.</summary>
    public class OpenFileDialog
    {
        public string FileName { get; set; }
        public string[] FileNames => FileName == null ? Array.Empty<string>() : new[] { FileName };
        public string Title { get; set; } = "Open";
        public string Filter { get; set; }
        public string InitialDirectory { get; set; }
        public bool MultiSelect { get; set; }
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
        public string Filter { get; set; }
        public string InitialDirectory { get; set; }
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

    public static class Dialogs
    {
        public static void ShowMessage(string message, string title) => RhinoApp.WriteLine($"{title}: {message}");
    }
}
