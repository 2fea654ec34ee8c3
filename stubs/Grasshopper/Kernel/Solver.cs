// Stand-in for Grasshopper (Grasshopper is not available here): how a component solution runs.
using System.Collections;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// Runs a component as Grasshopper does: collect inputs (solving upstream first), then
    /// BeforeSolveInstance, SolveInstance once per iteration, AfterSolveInstance.
    /// Iterations follow Grasshopper's matching: branches are matched by index (longest list: the
    /// last branch repeats), and within a branch item inputs are matched by index (the last item
    /// repeats). List inputs get the whole branch, tree inputs the whole tree.
    /// </summary>
    internal static class GH_Solver
    {
        internal static void EnsureSolved(IGH_Param param)
        {
            if (param is GH_ActiveObject active && active.Owner != null)
                active.Owner.ComputeData();
            else if (param.Phase != GH_SolutionPhase.Computed)
                param.ComputeData();
        }

        internal static void Solve(GH_Component component)
        {
            if (component.Phase == GH_SolutionPhase.Computed || component.Phase == GH_SolutionPhase.Computing) return;
            component.Phase = GH_SolutionPhase.Computing;
            foreach (var output in component.Params.Output) output.ClearData();
            component.CollectData();

            bool missing = false;
            foreach (var input in component.Params.Input.Where(p => !p.Optional && p.VolatileDataCount == 0))
            {
                component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Input parameter {input.NickName} failed to collect data");
                missing = true;
            }
            if (!missing)
            {
                component.RunBeforeSolveInstance();
                var access = new GH_DataAccess(component);
                try
                {
                    foreach (var _ in access.Iterations())
                        component.RunSolveInstance(access);
                }
                catch (Exception ex)
                {
                    component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + (ex.InnerException ?? ex).Message);
                }
                component.RunAfterSolveInstance();
            }
            foreach (var output in component.Params.Output)
                if (output is GH_ActiveObject active) active.Phase = GH_SolutionPhase.Computed;
            component.Phase = GH_SolutionPhase.Computed;
        }
    }

    /// <summary>How the solver writes result data into an output param, whatever its goo type.</summary>
    internal interface IVolatileData
    {
        void Add(GH_Path path, object data);
        void EnsurePath(GH_Path path);
    }

    internal class GH_DataAccess : IGH_DataAccess
    {
        private readonly GH_Component _component;
        private readonly List<IGH_Param> _inputs;
        private int _branch, _item, _itemCount;
        private GH_Path _path = new GH_Path(0);

        internal GH_DataAccess(GH_Component component)
        {
            _component = component;
            _inputs = component.Params.Input;
        }

        public int Iteration { get; private set; } = -1;

        internal IEnumerable<int> Iterations()
        {
            var matched = _inputs.Where(p => p.Access != GH_ParamAccess.tree).ToList();
            var master = matched.OrderByDescending(p => p.VolatileData.PathCount).FirstOrDefault();
            int branchCount = Math.Max(1, matched.Count == 0 ? 1 : matched.Max(p => p.VolatileData.PathCount));
            for (_branch = 0; _branch < branchCount; _branch++)
            {
                var masterPaths = master?.VolatileData.Paths;
                _path = masterPaths != null && masterPaths.Count > 0 ? masterPaths[Math.Min(_branch, masterPaths.Count - 1)] : new GH_Path(0);
                var itemInputs = matched.Where(p => p.Access == GH_ParamAccess.item).ToList();
                _itemCount = Math.Max(1, itemInputs.Count == 0 ? 1 : itemInputs.Max(p => Branch(p).Count));
                for (_item = 0; _item < _itemCount; _item++)
                {
                    Iteration++;
                    yield return Iteration;
                }
            }
        }

        private IList Branch(IGH_Param param)
        {
            var paths = param.VolatileData.Paths;
            if (paths.Count == 0) return new List<object>();
            return param.VolatileData.get_Branch(paths[Math.Min(_branch, paths.Count - 1)]);
        }

        private bool Convert<T>(IGH_Param param, IGH_Goo goo, out T value)
        {
            if (GooConvert.TryConvert(goo, out value)) return true;
            _component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Data conversion failed from {goo.TypeName} to {typeof(T).Name}");
            return false;
        }

        public bool GetData<T>(int index, ref T destination)
        {
            if (index < 0 || index >= _inputs.Count) return false;
            var branch = Branch(_inputs[index]);
            if (branch.Count == 0) return false;
            var goo = branch[Math.Min(_item, branch.Count - 1)] as IGH_Goo;
            if (goo == null) return false;
            if (!Convert(_inputs[index], goo, out T value)) return false;
            destination = value;
            return true;
        }

        public bool GetDataList<T>(int index, List<T> list)
        {
            if (index < 0 || index >= _inputs.Count || list == null) return false;
            var branch = Branch(_inputs[index]);
            if (branch.Count == 0) return false;
            foreach (IGH_Goo goo in branch)
            {
                if (goo == null) { list.Add(default); continue; }
                if (!Convert(_inputs[index], goo, out T value)) return false;
                list.Add(value);
            }
            return true;
        }

        public bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo
        {
            tree = new GH_Structure<T>();
            if (index < 0 || index >= _inputs.Count) return false;
            var data = _inputs[index].VolatileData;
            foreach (var path in data.Paths)
            {
                var branch = tree.EnsurePath(path);
                foreach (IGH_Goo goo in data.get_Branch(path))
                {
                    if (goo == null) { branch.Add(default); continue; }
                    if (!Convert(_inputs[index], goo, out T value)) return false;
                    branch.Add(value);
                }
            }
            return true;
        }

        private GH_ActiveObject Output(int index) =>
            index >= 0 && index < _component.Params.Output.Count ? _component.Params.Output[index] as GH_ActiveObject : null;

        /// <summary>Items go to the current branch; a list from an iteration that is one of several in its branch gets a branch of its own.</summary>
        private GH_Path ListPath => _itemCount > 1 ? _path.AppendElement(_item) : _path;

        public bool SetData(int paramIndex, object data)
        {
            var output = Output(paramIndex);
            if (output == null) return false;
            var path = _component.Params.Output[paramIndex].Access == GH_ParamAccess.item ? _path : ListPath;
            ((IVolatileData)output).Add(path, data);
            return true;
        }

        public bool SetDataList(int paramIndex, IEnumerable data)
        {
            var output = Output(paramIndex);
            if (output == null) return false;
            var path = ListPath;
            ((IVolatileData)output).EnsurePath(path);
            if (data != null)
                foreach (object item in data) ((IVolatileData)output).Add(path, item);
            return true;
        }

        public bool SetDataTree(int paramIndex, IGH_Structure tree)
        {
            var output = Output(paramIndex);
            if (output == null) return false;
            if (tree != null)
                foreach (var path in tree.Paths)
                {
                    ((IVolatileData)output).EnsurePath(path);
                    foreach (object item in tree.get_Branch(path)) ((IVolatileData)output).Add(path, item);
                }
            return true;
        }
    }
}
