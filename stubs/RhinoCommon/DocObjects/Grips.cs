// Stand-in for RhinoCommon (Rhino is not available here): custom grips as plain data. No mouse drags here: a grip is
// moved by setting its CurrentLocation, and ObjectTable.GripUpdate asks the grips for the owner's new geometry, as Rhino
// does when a grip drag ends.
using Rhino.Display;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    public partial class RhinoObject
    {
        internal CustomObjectGrips Grips;
        /// <summary>Off drops the grips; on asks the registered grips enablers for them.</summary>
        public bool GripsOn
        {
            get => Grips != null;
            set { if (!value) { Grips?.Dispose(); Grips = null; } else if (Grips == null) CustomObjectGrips.TurnOn(this); }
        }
        public void EnableCustomGrips(CustomObjectGrips customGrips) { Grips?.Dispose(); Grips = customGrips; customGrips.OwnerObject = this; }
        public GripObject[] GetGrips() => Grips?.All.ToArray() ?? new GripObject[0];
    }

    /// <summary>A grip of an object: where it was and where it has been moved to.</summary>
    public class GripObject : RhinoObject
    {
        Point3d? _current;
        internal CustomObjectGrips Owner;
        public Point3d OriginalLocation { get; set; }
        public Point3d CurrentLocation
        {
            get => _current ?? OriginalLocation;
            set { _current = value; if (Owner != null) Owner.NewLocation = true; }
        }
        public bool Moved => _current is Point3d p && p != OriginalLocation;
        /// <summary>The drag ends: the grip stands at its original location again, which the grips' own code may have moved.</summary>
        internal void EndMove() => _current = null;
    }
}

namespace Rhino.DocObjects.Custom
{
    public delegate void TurnOnGripsEventHandler(RhinoObject rhObj);

    public class CustomGripObject : GripObject
    {
        public CustomGripObject() { }
        protected virtual void OnDeleteFromDocument(RhinoDoc doc) { }
    }

    /// <summary>The grips a plug-in gives an object.</summary>
    public abstract class CustomObjectGrips : IDisposable
    {
        static readonly Dictionary<Type, TurnOnGripsEventHandler> _enablers = new Dictionary<Type, TurnOnGripsEventHandler>();
        internal readonly List<CustomGripObject> All = new List<CustomGripObject>();
        protected CustomObjectGrips() { }
        public static void RegisterGripsEnabler(TurnOnGripsEventHandler enabler, Type customGripsType) => _enablers[customGripsType] = enabler;
        internal static void TurnOn(RhinoObject o) { foreach (var enabler in _enablers.Values.ToList()) if (o.Grips == null) enabler(o); }
        public RhinoObject OwnerObject { get; internal set; }
        public int GripCount => All.Count;
        public GripObject Grip(int index) => All[index];
        /// <summary>True once a grip has been moved.</summary>
        public bool NewLocation { get; set; }
        public void AddGrip(CustomGripObject grip) { grip.Owner = this; All.Add(grip); }
        protected virtual GeometryBase NewGeometry() => null;
        protected virtual void OnReset() { }
        protected virtual void OnDraw(GripsDrawEventArgs args) { }
        protected virtual void Dispose(bool disposing) { }
        public void Dispose() => Dispose(true);
        internal GeometryBase Update() { var g = NewGeometry(); foreach (var grip in All) grip.EndMove(); NewLocation = false; return g; }
    }

    public class GripsDrawEventArgs : DrawEventArgs
    {
        internal GripsDrawEventArgs(RhinoView view, DisplayPipeline pipeline) : base(view, pipeline) { }
    }
}

namespace Rhino.DocObjects.Tables
{
    public partial class ObjectTable
    {
        /// <summary>The owner's grips give its new geometry (as at the end of a grip drag); null geometry leaves the object as it is.</summary>
        public RhinoObject GripUpdate(RhinoObject obj, bool deleteOriginal)
        {
            var g = obj?.Grips?.Update();
            if (g != null) { if (deleteOriginal) Replace(obj.Id, g); else return FindId(Add(g, obj.Attributes)); }
            return FindId(obj?.Id ?? Guid.Empty);
        }
    }
}
