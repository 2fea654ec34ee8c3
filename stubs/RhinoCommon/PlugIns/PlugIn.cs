// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
// Loading a plug-in assembly: one instance of its PlugIn class, one of each Command class, then OnLoad.
// Plug-in document data is written and read with the document file (see DocumentFile).
using System.Reflection;
using System.Runtime.InteropServices;
using Rhino.Commands;
using Rhino.FileIO;

namespace Rhino.PlugIns
{
    public enum LoadReturnCode { Success = 1, ErrorShowDialog = 0 }
    public enum PlugInLoadTime { Disabled = 0, AtStartup = 1, WhenNeeded = 2 }
    public enum LoadPlugInResult { Success = 0, SuccessAlreadyLoaded = 1, ErrorUnknown = 2 }

    public abstract class PlugIn
    {
        static readonly List<PlugIn> _loaded = new List<PlugIn>();
        internal static PlugIn Loading;

        protected PlugIn() { }
        public Guid Id => Assembly.GetCustomAttribute<GuidAttribute>() is GuidAttribute g ? new Guid(g.Value) : StableId(GetType());
        /// <summary>The type's GUID; Mono gives Guid.Empty for types without a Guid attribute, so one is made from the type name.</summary>
        internal static Guid StableId(Type t)
        {
            if (t.GUID != Guid.Empty) return t.GUID;
            using (var md5 = System.Security.Cryptography.MD5.Create()) return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(t.FullName ?? t.Name)));
        }
        public string Name => Assembly.GetName().Name;
        public Assembly Assembly => GetType().Assembly;
        public virtual PlugInLoadTime LoadTime => PlugInLoadTime.WhenNeeded;

        protected virtual LoadReturnCode OnLoad(ref string errorMessage) => LoadReturnCode.Success;
        protected virtual bool ShouldCallWriteDocument(FileWriteOptions options) => false;
        protected virtual void WriteDocument(RhinoDoc doc, BinaryArchiveWriter archive, FileWriteOptions options) { }
        protected virtual void ReadDocument(RhinoDoc doc, BinaryArchiveReader archive, FileReadOptions options) { }

        internal bool CallShouldWrite(FileWriteOptions o) => ShouldCallWriteDocument(o);
        internal void CallWrite(RhinoDoc d, BinaryArchiveWriter a, FileWriteOptions o) => WriteDocument(d, a, o);
        internal void CallRead(RhinoDoc d, BinaryArchiveReader a, FileReadOptions o) => ReadDocument(d, a, o);

        public static PlugIn[] LoadedPlugIns => _loaded.ToArray();
        public static PlugIn Find(Guid plugInId) => _loaded.FirstOrDefault(p => p.Id == plugInId);
        public static PlugIn Find(Assembly pluginAssembly) => _loaded.FirstOrDefault(p => p.Assembly == pluginAssembly);

        /// <summary>Loads a plug-in assembly (.rhp or .dll) from a path.</summary>
        public static LoadPlugInResult LoadPlugIn(string path, out Guid plugInId)
        {
            plugInId = Guid.Empty;
            var asm = Assembly.LoadFrom(path);
            var existing = Find(asm);
            if (existing != null) { plugInId = existing.Id; return LoadPlugInResult.SuccessAlreadyLoaded; }
            var p = LoadPlugIn(asm);
            if (p == null) return LoadPlugInResult.ErrorUnknown;
            plugInId = p.Id;
            return LoadPlugInResult.Success;
        }
        /// <summary>Creates the assembly's PlugIn and one of each Command, then calls OnLoad; null when loading fails.</summary>
        public static PlugIn LoadPlugIn(Assembly assembly)
        {
            var existing = Find(assembly);
            if (existing != null) return existing;
            Type[] types;
            try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            var pType = types.FirstOrDefault(t => typeof(PlugIn).IsAssignableFrom(t) && !t.IsAbstract);
            if (pType == null) return null;
            var plugIn = (PlugIn)Activator.CreateInstance(pType, true);
            Loading = plugIn;
            try
            {
                foreach (var t in types.Where(t => typeof(Command).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null))
                {
                    try { Activator.CreateInstance(t); }
                    catch (Exception e) { RhinoApp.WriteLine($"Command {t.Name} could not be created: {(e.InnerException ?? e).Message}"); }
                }
            }
            finally { Loading = null; }
            string message = null;
            var code = plugIn.OnLoad(ref message);
            if (code != LoadReturnCode.Success)
            {
                RhinoApp.WriteLine($"Plug-in {plugIn.Name} failed to load: {message}");
                return null;
            }
            _loaded.Add(plugIn);
            return plugIn;
        }
    }
}
