// Stand-in for Grasshopper (Grasshopper is not available here): plug-in (.gha) loading through the component server.
using System.Drawing;
using System.Reflection;

namespace Grasshopper.Kernel
{
    public abstract class GH_AssemblyInfo
    {
        public virtual string Name => Assembly?.GetName().Name ?? GetType().Assembly.GetName().Name;
        public virtual string Description => string.Empty;
        public virtual Bitmap Icon => null;
        public virtual Guid Id => Guid.Empty;
        public virtual string AuthorName => string.Empty;
        public virtual string AuthorContact => string.Empty;
        public virtual string Version => (Assembly ?? GetType().Assembly).GetName().Version?.ToString() ?? string.Empty;
        public virtual string AssemblyVersion => Version;

        /// <summary>The loaded plug-in assembly and its file (set by the component server).</summary>
        public Assembly Assembly { get; internal set; }
        public string Location { get; internal set; }
    }

    public abstract class GH_AssemblyPriority
    {
        public abstract GH_LoadingInstruction PriorityLoad();
    }

    /// <summary>A plug-in file on disk (.gha, or a .dll that is a .gha renamed).</summary>
    public class GH_ExternalFile
    {
        public GH_ExternalFile(string path) { FilePath = Path.GetFullPath(path); }
        public string FilePath { get; }
        public string FileName => Path.GetFileName(FilePath);
        public override string ToString() => FilePath;
    }

    public class GH_LoadingException
    {
        public GH_LoadingException(string name, Exception exception)
        {
            Name = name;
            Exception = exception;
        }
        public string Name { get; }
        public Exception Exception { get; }
        public override string ToString() => $"{Name}: {Exception?.GetType().Name}: {Exception?.Message}";
    }

    /// <summary>One loaded document object type: its description and a way to make new instances.</summary>
    public class GH_ObjectProxy
    {
        internal GH_ObjectProxy(IGH_DocumentObject prototype, GH_AssemblyInfo library)
        {
            Type = prototype.GetType();
            Guid = prototype.ComponentGuid;
            Desc = new GH_InstanceDescription(prototype);
            Exposure = prototype.Exposure;
            Library = library;
        }
        public Type Type { get; }
        public Guid Guid { get; }
        public IGH_InstanceDescription Desc { get; }
        public GH_Exposure Exposure { get; }
        public GH_AssemblyInfo Library { get; }
        public override string ToString() => $"{Desc.Category}/{Desc.SubCategory}: {Desc.Name} [{Type.Name}]";
    }

    /// <summary>
    /// Loads plug-ins as Grasshopper does: for each file, the GH_AssemblyInfo is found, every
    /// GH_AssemblyPriority runs its PriorityLoad (Abort stops the file), then one instance is made
    /// of each public document-object type. Failures go to LoadingExceptions, not up to the caller.
    /// </summary>
    public class GH_ComponentServer
    {
        private readonly HashSet<string> _loadedFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public List<GH_LoadingException> LoadingExceptions { get; } = new List<GH_LoadingException>();
        public List<GH_AssemblyInfo> Libraries { get; } = new List<GH_AssemblyInfo>();
        public List<GH_ObjectProxy> ObjectProxies { get; } = new List<GH_ObjectProxy>();

        /// <summary>Loads one plug-in file (the host's own entry; Grasshopper does this at start-up).</summary>
        public bool LoadExternalFile(string path) => LoadGHA(new GH_ExternalFile(path), false);

        private bool LoadGHA(GH_ExternalFile file, bool isCoreLibrary)
        {
            if (!_loadedFiles.Add(file.FilePath)) return false;
            Assembly assembly;
            Type[] types;
            try
            {
                assembly = Assembly.LoadFrom(file.FilePath);
                types = ExportedTypes(assembly, file);
            }
            catch (Exception ex)
            {
                LoadingExceptions.Add(new GH_LoadingException(file.FileName, ex));
                return false;
            }

            if (Libraries.Any(l => l.Assembly == assembly)) return false;
            var info = Create<GH_AssemblyInfo>(types, file).FirstOrDefault();
            if (info == null)
            {
                LoadingExceptions.Add(new GH_LoadingException(file.FileName, new InvalidOperationException("The assembly has no GH_AssemblyInfo, so it is not a Grasshopper plug-in.")));
                return false;
            }
            info.Assembly = assembly;
            info.Location = file.FilePath;
            Libraries.Add(info);

            foreach (var priority in Create<GH_AssemblyPriority>(types, file))
            {
                GH_LoadingInstruction instruction;
                try { instruction = priority.PriorityLoad(); }
                catch (Exception ex)
                {
                    LoadingExceptions.Add(new GH_LoadingException(file.FileName, ex));
                    return false;
                }
                if (instruction == GH_LoadingInstruction.Abort) return false;
            }

            foreach (var prototype in Create<IGH_DocumentObject>(types, file))
            {
                try
                {
                    var proxy = new GH_ObjectProxy(prototype, info);
                    if (ObjectProxies.Any(p => p.Guid == proxy.Guid))
                        throw new InvalidOperationException($"{proxy.Type.FullName}: an object with ComponentGuid {proxy.Guid} is already loaded.");
                    ObjectProxies.Add(proxy);
                }
                catch (Exception ex)
                {
                    LoadingExceptions.Add(new GH_LoadingException($"{file.FileName}: {prototype.GetType().FullName}", ex));
                }
            }
            return true;
        }

        private Type[] ExportedTypes(Assembly assembly, GH_ExternalFile file)
        {
            try { return assembly.GetExportedTypes(); }
            catch (ReflectionTypeLoadException ex)
            {
                foreach (var loaderException in ex.LoaderExceptions.Where(e => e != null))
                    LoadingExceptions.Add(new GH_LoadingException(file.FileName, loaderException));
                return ex.Types.Where(t => t != null && t.IsPublic).ToArray();
            }
        }

        private IEnumerable<T> Create<T>(Type[] types, GH_ExternalFile file) where T : class
        {
            foreach (var type in types)
            {
                if (!typeof(T).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters
                    || type.GetConstructor(Type.EmptyTypes) == null) continue;
                T instance = null;
                try { instance = (T)Activator.CreateInstance(type); }
                catch (Exception ex)
                {
                    LoadingExceptions.Add(new GH_LoadingException($"{file.FileName}: {type.FullName}", ex is TargetInvocationException tie && tie.InnerException != null ? tie.InnerException : ex));
                }
                if (instance != null) yield return instance;
            }
        }
    }
}

namespace Grasshopper
{
    using Grasshopper.Kernel;

    public static class Instances
    {
        private static GH_ComponentServer _componentServer;
        public static GH_ComponentServer ComponentServer => _componentServer ??= new GH_ComponentServer();
        public static GH_DocumentEditor DocumentEditor { get; } = new GH_DocumentEditor();
    }

    /// <summary>The editor window; with no window here, invoked work runs at once on the caller's thread.</summary>
    public class GH_DocumentEditor
    {
        /// <summary>
        /// Control.BeginInvoke queues the call and returns an IAsyncResult for EndInvoke. Here the
        /// call runs before this method returns, and null is returned. An exception thrown by the
        /// method reaches the caller wrapped in a TargetInvocationException, because DynamicInvoke
        /// wraps it.
        /// </summary>
        public IAsyncResult BeginInvoke(Delegate method, params object[] args)
        {
            method.DynamicInvoke(args);
            return null;
        }
    }
}
