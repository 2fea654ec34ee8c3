// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
// The document: object table, layers, styles, views, settings, undo records and the document events;
// saved files hold the settings, layers and each plug-in's document data (see DocumentFile).
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.FileIO;
using Rhino.Display;

namespace Rhino
{
    public enum UnitSystem
    {
        None = 0, Angstroms = 12, Nanometers = 13, Microns = 1, Millimeters = 2, Centimeters = 3, Decimeters = 14, Meters = 4, Dekameters = 15,
        Hectometers = 16, Kilometers = 5, Megameters = 17, Gigameters = 18, Microinches = 6, Mils = 7, Inches = 8, Feet = 9, Yards = 19, Miles = 10,
        NauticalMiles = 22, AstronomicalUnits = 23, LightYears = 24, Parsecs = 25, 
    }

    public class DocumentEventArgs : EventArgs
    {
        internal DocumentEventArgs(RhinoDoc doc) { Document = doc; }
        public RhinoDoc Document { get; }
    }

    public class DocumentOpenEventArgs : DocumentEventArgs
    {
        internal DocumentOpenEventArgs(RhinoDoc doc, string fileName, bool merge, bool reference) : base(doc) { FileName = fileName; Merge = merge; Reference = reference; }
        public string FileName { get; }
        public bool Merge { get; }
        public bool Reference { get; }
    }

    public class DocumentSaveEventArgs : DocumentEventArgs
    {
        internal DocumentSaveEventArgs(RhinoDoc doc, string fileName, bool exportSelected) : base(doc) { FileName = fileName; ExportSelected = exportSelected; }
        public string FileName { get; }
        public bool ExportSelected { get; }
    }

    public sealed class RhinoDoc
    {
        static readonly List<RhinoDoc> _open = new List<RhinoDoc>();
        static RhinoDoc _active;
        static uint _serials;

        RhinoDoc()
        {
            RuntimeSerialNumber = ++_serials;
            Objects = new ObjectTable(this);
            Layers = new LayerTable(this);
            DimStyles = new DimStyleTable(this);
            Linetypes = new LinetypeTable(this);
            HatchPatterns = new HatchPatternTable(this);
            Fonts = new FontTable();
            Views = new ViewTable(this);
        }

        /// <summary>The document commands work on; a new empty document is made when none is open.</summary>
        public static RhinoDoc ActiveDoc
        {
            get => _active ?? Create(null);
            set { if (value != null && !_open.Contains(value)) _open.Add(value); _active = value; }
        }

        /// <summary>Makes a new empty document, makes it active and raises NewDocument.</summary>
        public static RhinoDoc Create(string modelTemplateFileName)
        {
            var doc = new RhinoDoc();
            _open.Add(doc);
            _active = doc;
            NewDocument?.Invoke(doc, new DocumentEventArgs(doc));
            return doc;
        }

        public uint RuntimeSerialNumber { get; }
        public string Name { get; internal set; }
        public string Path { get; internal set; }
        public bool Modified { get; set; }
        public bool IsOpening { get; internal set; }
        public double ModelAbsoluteTolerance { get; set; } = 0.001;
        public double ModelAngleToleranceRadians { get; set; } = Math.PI / 180.0;
        public UnitSystem ModelUnitSystem { get; set; } = UnitSystem.Millimeters;
        public UnitSystem PageUnitSystem { get; set; } = UnitSystem.Millimeters;
        public string Notes { get; set; } = "";

        public ObjectTable Objects { get; }
        public LayerTable Layers { get; }
        public DimStyleTable DimStyles { get; }
        public LinetypeTable Linetypes { get; }
        public HatchPatternTable HatchPatterns { get; }
        public FontTable Fonts { get; }
        public ViewTable Views { get; }

        /// <summary>Attributes for a new object: the current layer.</summary>
        public ObjectAttributes CreateDefaultAttributes() => new ObjectAttributes { LayerIndex = Layers.CurrentLayerIndex };


        // ---- undo records ----
        class UndoRecord
        {
            public uint Serial; public string Name;
            public readonly List<(Action undo, Action redo)> Actions = new List<(Action, Action)>();
            public readonly List<(string description, EventHandler<CustomUndoEventArgs> handler, object tag)> Custom = new List<(string, EventHandler<CustomUndoEventArgs>, object)>();
            public bool IsEmpty => Actions.Count == 0 && Custom.Count == 0;
        }
        readonly Stack<UndoRecord> _undo = new Stack<UndoRecord>();
        readonly Stack<UndoRecord> _redo = new Stack<UndoRecord>();
        UndoRecord _recording;
        bool _replaying;
        uint _undoSerials;

        public bool UndoRecordingEnabled { get; set; } = true;
        public bool UndoActive { get; private set; }
        public bool RedoActive { get; private set; }

        /// <summary>Opens an undo record; 0 when one is already open (the changes then join it).</summary>
        public uint BeginUndoRecord(string description)
        {
            if (_recording != null || !UndoRecordingEnabled) return 0;
            _recording = new UndoRecord { Serial = ++_undoSerials, Name = description };
            return _recording.Serial;
        }
        public bool EndUndoRecord(uint undoRecordSerialNumber)
        {
            if (_recording == null || _recording.Serial != undoRecordSerialNumber) return false;
            var r = _recording; _recording = null;
            if (!r.IsEmpty) { _undo.Push(r); _redo.Clear(); }
            return true;
        }
        internal void RecordUndo(Action undo, Action redo)
        {
            Modified = true;
            if (_replaying || _recording == null) return;
            _recording.Actions.Add((undo, redo));
        }
        /// <summary>Adds a handler to the open undo record; it runs when the record is undone or redone.</summary>
        public bool AddCustomUndoEvent(string description, EventHandler<CustomUndoEventArgs> undoEvent) => AddCustomUndoEvent(description, undoEvent, null);
        public bool AddCustomUndoEvent(string description, EventHandler<CustomUndoEventArgs> undoEvent, object tag)
        {
            if (_recording == null || undoEvent == null) return false;
            _recording.Custom.Add((description, undoEvent, tag));
            return true;
        }
        public bool Undo() => Replay(_undo, _redo, false);
        bool Replay(Stack<UndoRecord> from, Stack<UndoRecord> to, bool redo)
        {
            if (from.Count == 0 || _recording != null) return false;
            var r = from.Pop();
            var next = new UndoRecord { Serial = ++_undoSerials, Name = r.Name };
            next.Actions.AddRange(r.Actions);
            _recording = next;
            if (redo) RedoActive = true; else UndoActive = true;
            try
            {
                _replaying = true;
                if (redo) foreach (var a in r.Actions) a.redo();
                else foreach (var a in Enumerable.Reverse(r.Actions)) a.undo();
                _replaying = false;
                foreach (var c in Enumerable.Reverse(r.Custom))
                    c.handler(this, new CustomUndoEventArgs(this, c.description, c.tag, redo, r.Serial));
            }
            finally
            {
                _replaying = false; _recording = null; UndoActive = RedoActive = false;
                to.Push(next);
            }
            Views.Redraw();
            return true;
        }

        // ---- files ----
        /// <summary>Writes the stand-in document file: settings, layers and each loaded plug-in's document data.</summary>
        public bool Write3dmFile(string path, FileWriteOptions options)
        {
            BeginSaveDocument?.Invoke(this, new DocumentSaveEventArgs(this, path, options?.WriteSelectedObjectsOnly ?? false));
            var ok = DocumentFile.Write(this, path, options ?? new FileWriteOptions());
            if (ok && (options?.UpdateDocumentPath ?? true)) { Path = path; Name = System.IO.Path.GetFileName(path); Modified = false; }
            EndSaveDocument?.Invoke(this, new DocumentSaveEventArgs(this, path, options?.WriteSelectedObjectsOnly ?? false));
            return ok;
        }
        public bool SaveAs(string file3dmPath) => Write3dmFile(file3dmPath, new FileWriteOptions());

        /// <summary>Closes the active document and opens the file in a new active document.</summary>
        public static RhinoDoc Open(string filePath, out bool wasAlreadyOpen)
        {
            wasAlreadyOpen = _open.Any(d => string.Equals(d.Path, filePath, StringComparison.OrdinalIgnoreCase));
            if (wasAlreadyOpen) return _open.First(d => string.Equals(d.Path, filePath, StringComparison.OrdinalIgnoreCase));
            _active?.CloseInternal();
            var doc = new RhinoDoc { Path = filePath, Name = System.IO.Path.GetFileName(filePath), IsOpening = true };
            _open.Add(doc); _active = doc;
            BeginOpenDocument?.Invoke(doc, new DocumentOpenEventArgs(doc, filePath, false, false));
            var ok = DocumentFile.Read(doc, filePath, new FileReadOptions { OpenMode = true });
            doc.IsOpening = false; doc.Modified = false;
            EndOpenDocument?.Invoke(doc, new DocumentOpenEventArgs(doc, filePath, false, false));
            EndOpenDocumentInitialViewUpdate?.Invoke(doc, new DocumentOpenEventArgs(doc, filePath, false, false));
            return ok ? doc : null;
        }
        /// <summary>Merges the file's layers and plug-in data into this document (ImportMode).</summary>
        public bool Import(string filePath)
        {
            BeginOpenDocument?.Invoke(this, new DocumentOpenEventArgs(this, filePath, true, false));
            var ok = DocumentFile.Read(this, filePath, new FileReadOptions { OpenMode = false, ImportMode = true });
            EndOpenDocument?.Invoke(this, new DocumentOpenEventArgs(this, filePath, true, false));
            return ok;
        }
        void CloseInternal()
        {
            CloseDocument?.Invoke(this, new DocumentEventArgs(this));
            _open.Remove(this);
            if (_active == this) _active = null;
        }
        public void Dispose() => CloseInternal();

        // ---- events ----
        public static event EventHandler<DocumentEventArgs> NewDocument;
        public static event EventHandler<DocumentEventArgs> CloseDocument;
        public static event EventHandler<DocumentOpenEventArgs> BeginOpenDocument;
        public static event EventHandler<DocumentOpenEventArgs> EndOpenDocument;
        public static event EventHandler<DocumentOpenEventArgs> EndOpenDocumentInitialViewUpdate;
        public static event EventHandler<DocumentSaveEventArgs> BeginSaveDocument;
        public static event EventHandler<DocumentSaveEventArgs> EndSaveDocument;
        public static event EventHandler<DocumentEventArgs> DocumentPropertiesChanged;
        public static event EventHandler<RhinoObjectEventArgs> AddRhinoObject;
        public static event EventHandler<RhinoObjectEventArgs> DeleteRhinoObject;
        public static event EventHandler<RhinoObjectEventArgs> UndeleteRhinoObject;
        public static event EventHandler<RhinoReplaceObjectEventArgs> ReplaceRhinoObject;
        public static event EventHandler<RhinoObjectSelectionEventArgs> SelectObjects;
        public static event EventHandler<RhinoObjectSelectionEventArgs> DeselectObjects;
        public static event EventHandler<RhinoDeselectAllObjectsEventArgs> DeselectAllObjects;
        public static event EventHandler<RhinoModifyObjectAttributesEventArgs> ModifyObjectAttributes;
        public static event EventHandler<LayerTableEventArgs> LayerTableEvent;

        internal static void RaiseAddRhinoObject(RhinoDoc d, RhinoObjectEventArgs e) => AddRhinoObject?.Invoke(d, e);
        internal static void RaiseDeleteRhinoObject(RhinoDoc d, RhinoObjectEventArgs e) => DeleteRhinoObject?.Invoke(d, e);
        internal static void RaiseUndeleteRhinoObject(RhinoDoc d, RhinoObjectEventArgs e) => UndeleteRhinoObject?.Invoke(d, e);
        internal static void RaiseReplaceRhinoObject(RhinoDoc d, RhinoReplaceObjectEventArgs e) => ReplaceRhinoObject?.Invoke(d, e);
        internal static void RaiseSelectObjects(RhinoDoc d, RhinoObjectSelectionEventArgs e) => SelectObjects?.Invoke(d, e);
        internal static void RaiseDeselectObjects(RhinoDoc d, RhinoObjectSelectionEventArgs e) => DeselectObjects?.Invoke(d, e);
        internal static void RaiseDeselectAllObjects(RhinoDoc d, RhinoDeselectAllObjectsEventArgs e) => DeselectAllObjects?.Invoke(d, e);
        internal static void RaiseModifyObjectAttributes(RhinoDoc d, RhinoModifyObjectAttributesEventArgs e) => ModifyObjectAttributes?.Invoke(d, e);
        internal void RaiseLayerEvent(LayerTableEventType type, int index, Layer oldState, Layer newState)
        {
            if (type == LayerTableEventType.Modified && oldState != null) RecordUndo(() => Layers.Items[index] = oldState, () => Layers.Items[index] = newState);
            LayerTableEvent?.Invoke(this, new LayerTableEventArgs(this, type, index, oldState, newState));
        }

        public override string ToString() => Name ?? "Untitled";
    }
}
