// Runs the tests' Eto work on one GTK UI thread (Eto.Platform.Gtk under Xvfb); the operating system's
// file, folder and message dialogs are answered by the doubles below instead of a person.
using Eto;
using Eto.Forms;

namespace RenraNex.UI.Tests
{
    internal static class Ui
    {
        static Ui()
        {
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                var platform = new Eto.GtkSharp.Platform();
                platform.Add<OpenFileDialog.IHandler>(() => new PickedFiles());
                platform.Add<SelectFolderDialog.IHandler>(() => new PickedFolder());
                platform.Add<MessageBox.IHandler>(() => new Messages());
                var app = new Application(platform);
                app.Initialized += (s, e) => ready.Set();
                app.Run();
            }) { IsBackground = true, Name = "Eto UI" };
            thread.Start();
            if (!ready.Wait(TimeSpan.FromSeconds(30))) throw new InvalidOperationException("The Eto application did not start (is there a display?).");
        }

        /// <summary>Starts the UI thread; called before any test code asks Eto for its platform.</summary>
        public static void Start() { }

        public static void Run(Action action) => Run<object>(() => { action(); return null; });

        public static T Run<T>(Func<T> func)
        {
            T result = default;
            Exception error = null;
            Application.Instance.Invoke(() =>
            {
                try { result = func(); }
                catch (Exception e) { error = e; }
            });
            if (error != null) throw new InvalidOperationException("On the UI thread: " + error.Message, error);
            return result;
        }

        /// <summary>Waits, letting the UI thread work, until the condition holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (DateTime.UtcNow < end)
            {
                if (Run(condition)) return true;
                Thread.Sleep(50);
            }
            return false;
        }

        /// <summary>
        /// Answers the next modal dialog with this title, as a person would once it shows; call before the
        /// action that opens it (ShowModal then runs GTK's loop, which runs this).
        /// </summary>
        public static void WhenDialogShows(string title, Action<Dialog> answer)
        {
            var timer = new UITimer { Interval = 0.05 };
            timer.Elapsed += (s, e) =>
            {
                var dialog = Application.Instance.Windows.OfType<Dialog>().FirstOrDefault(d => d.Title == title && d.Visible);
                if (dialog == null) return;
                timer.Stop();
                answer(dialog);
            };
            timer.Start();
        }

        /// <summary>Shows the control in a window, as a panel of the host does; GTK clicks only shown buttons.</summary>
        public static Form Show(Control control)
        {
            var form = new Form { Content = control, Size = new Eto.Drawing.Size(800, 600) };
            form.Show();
            return form;
        }

    }

    internal abstract class DialogDouble : Widget.IHandler
    {
        public Widget Widget { get; set; }
        public string ID { get; set; }
        public IntPtr NativeHandle => IntPtr.Zero;
        public void Initialize() { }
        public void HandleEvent(string id, bool defaultEvent = false) { }
        public void UnhandleEvent(string id) { }
        public string Title { get; set; }
    }

    /// <summary>The files a person picks in the next open-file dialog.</summary>
    internal sealed class PickedFiles : DialogDouble, OpenFileDialog.IHandler
    {
        public static string[] Next = new string[0];
        private string[] picked = new string[0];
        public bool MultiSelect { get; set; }
        public IEnumerable<string> Filenames => picked;
        public string FileName { get => picked.FirstOrDefault(); set { } }
        public int CurrentFilterIndex { get; set; }
        public bool CheckFileExists { get; set; }
        public Uri Directory { get; set; }
        public void InsertFilter(int index, FileFilter filter) { }
        public void RemoveFilter(int index) { }
        public void ClearFilters() { }
        public DialogResult ShowDialog(Window parent)
        {
            picked = Next;
            return picked.Length > 0 ? DialogResult.Ok : DialogResult.Cancel;
        }
    }

    /// <summary>The folder a person picks in the next select-folder dialog.</summary>
    internal sealed class PickedFolder : DialogDouble, SelectFolderDialog.IHandler
    {
        public static string Next;
        public string Directory { get; set; }
        public DialogResult ShowDialog(Window parent)
        {
            if (Next == null) return DialogResult.Cancel;
            Directory = Next;
            return DialogResult.Ok;
        }
    }

    /// <summary>Message boxes are recorded and answered with OK.</summary>
    internal sealed class Messages : MessageBox.IHandler
    {
        public static readonly List<string> Shown = new List<string>();
        public string Text { get; set; }
        public string Caption { get; set; }
        public MessageBoxType Type { get; set; }
        public MessageBoxButtons Buttons { get; set; }
        public MessageBoxDefaultButton DefaultButton { get; set; }
        public DialogResult ShowDialog(Control parent)
        {
            lock (Shown) Shown.Add(Caption + ": " + Text);
            return DialogResult.Ok;
        }
    }
}
