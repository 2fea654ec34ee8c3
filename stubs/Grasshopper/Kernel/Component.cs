// Stand-in for Grasshopper (Grasshopper is not available here): components, their params and param managers.
using System.Collections;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public abstract class GH_Component : GH_ActiveObject, IGH_Component
    {
        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
            : base(new GH_InstanceDescription(name, nickname, description, category, subCategory))
        {
            Params = new GH_ComponentParamServer(this);
            RegisterInputParams(new GH_InputParamManager(this));
            RegisterOutputParams(new GH_OutputParamManager(this));
        }

        public GH_ComponentParamServer Params { get; }
        public bool Hidden { get; set; }

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);
        protected virtual void BeforeSolveInstance() { }
        protected virtual void AfterSolveInstance() { }

        internal void RunBeforeSolveInstance() => BeforeSolveInstance();
        internal void RunSolveInstance(IGH_DataAccess DA) => SolveInstance(DA);
        internal void RunAfterSolveInstance() => AfterSolveInstance();

        public override void CreateAttributes() => m_attributes = new Attributes.GH_ComponentAttributes(this);

        public override void ClearData()
        {
            foreach (var param in Params) param.ClearData();
        }

        public override void CollectData()
        {
            foreach (var param in Params.Input) param.CollectData();
        }

        /// <summary>Collects the inputs and runs the solution (see GH_Solver).</summary>
        public override void ComputeData() => GH_Solver.Solve(this);

        internal override IEnumerable<IGH_ActiveObject> DownStream() => Params.Output.SelectMany(p => ((GH_ActiveObject)p).DownStream());

        /// <summary>
        /// This stub has fewer Add methods than the real input manager: there is no
        /// AddBrepParameter or AddMeshParameter for inputs here, though the real manager has both.
        /// </summary>
        public class GH_InputParamManager
        {
            private readonly GH_Component _owner;
            internal GH_InputParamManager(GH_Component owner) { _owner = owner; }

            public int ParamCount => _owner.Params.Input.Count;
            public IGH_Param this[int index] => _owner.Params.Input[index];

            public int AddParameter(IGH_Param parameter)
            {
                _owner.Params.RegisterInputParam(parameter);
                return ParamCount - 1;
            }
            public int AddParameter(IGH_Param parameter, string name, string nickname, string description, GH_ParamAccess access)
            {
                parameter.Name = name; parameter.NickName = nickname; parameter.Description = description; parameter.Access = access;
                return AddParameter(parameter);
            }

            private int Add<P>(P param, string name, string nickname, string description, GH_ParamAccess access, object[] defaults) where P : IGH_Param
            {
                int index = AddParameter(param, name, nickname, description, access);
                if (defaults != null) ((IPersistentData)param).SetPersistentData(defaults);
                return index;
            }

            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Number(), name, nickname, description, access, null);
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, double @default) => Add(new Param_Number(), name, nickname, description, access, new object[] { @default });
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Integer(), name, nickname, description, access, null);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, int @default) => Add(new Param_Integer(), name, nickname, description, access, new object[] { @default });
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_String(), name, nickname, description, access, null);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access, string @default) => Add(new Param_String(), name, nickname, description, access, new object[] { @default });
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Boolean(), name, nickname, description, access, null);
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, bool @default) => Add(new Param_Boolean(), name, nickname, description, access, new object[] { @default });
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Point(), name, nickname, description, access, null);
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access, Point3d @default) => Add(new Param_Point(), name, nickname, description, access, new object[] { @default });
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Vector(), name, nickname, description, access, null);
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access, Vector3d @default) => Add(new Param_Vector(), name, nickname, description, access, new object[] { @default });
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Plane(), name, nickname, description, access, null);
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access, Plane @default) => Add(new Param_Plane(), name, nickname, description, access, new object[] { @default });
            public int AddIntervalParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Interval(), name, nickname, description, access, null);
            public int AddIntervalParameter(string name, string nickname, string description, GH_ParamAccess access, Interval @default) => Add(new Param_Interval(), name, nickname, description, access, new object[] { @default });
            public int AddLineParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Line(), name, nickname, description, access, null);
            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Curve(), name, nickname, description, access, null);
            public int AddBoxParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Box(), name, nickname, description, access, null);
            public int AddRectangleParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Rectangle(), name, nickname, description, access, null);
            public int AddTransformParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Transform(), name, nickname, description, access, null);
            public int AddGeometryParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Geometry(), name, nickname, description, access, null);
            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_GenericObject(), name, nickname, description, access, null);
            public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Colour(), name, nickname, description, access, null);
        }

        /// <summary>
        /// This stub has no AddMeshParameter or AddSurfaceParameter, which the real output manager
        /// has.
        /// </summary>
        public class GH_OutputParamManager
        {
            private readonly GH_Component _owner;
            internal GH_OutputParamManager(GH_Component owner) { _owner = owner; }

            public int ParamCount => _owner.Params.Output.Count;

            public int AddParameter(IGH_Param parameter)
            {
                _owner.Params.RegisterOutputParam(parameter);
                return ParamCount - 1;
            }
            public int AddParameter(IGH_Param parameter, string name, string nickname, string description, GH_ParamAccess access)
            {
                parameter.Name = name; parameter.NickName = nickname; parameter.Description = description; parameter.Access = access;
                return AddParameter(parameter);
            }

            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Number(), name, nickname, description, access);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Integer(), name, nickname, description, access);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_String(), name, nickname, description, access);
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Boolean(), name, nickname, description, access);
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Point(), name, nickname, description, access);
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Vector(), name, nickname, description, access);
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Plane(), name, nickname, description, access);
            public int AddIntervalParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Interval(), name, nickname, description, access);
            public int AddLineParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Line(), name, nickname, description, access);
            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Curve(), name, nickname, description, access);
            public int AddBrepParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Brep(), name, nickname, description, access);
            public int AddRectangleParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Rectangle(), name, nickname, description, access);
            public int AddTransformParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Transform(), name, nickname, description, access);
            public int AddGeometryParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Geometry(), name, nickname, description, access);
            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_GenericObject(), name, nickname, description, access);
            public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Colour(), name, nickname, description, access);
        }
    }

    /// <summary>The inputs and outputs of one component; enumerating it gives the inputs, then the outputs.</summary>
    public class GH_ComponentParamServer : IEnumerable<IGH_Param>
    {
        private readonly GH_Component _owner;
        internal GH_ComponentParamServer(GH_Component owner) { _owner = owner; }

        public List<IGH_Param> Input { get; } = new List<IGH_Param>();
        public List<IGH_Param> Output { get; } = new List<IGH_Param>();

        public bool RegisterInputParam(IGH_Param param) => RegisterInputParam(param, Input.Count);
        public bool RegisterInputParam(IGH_Param param, int index) => Register(Input, param, index);
        public bool RegisterOutputParam(IGH_Param param) => RegisterOutputParam(param, Output.Count);
        public bool RegisterOutputParam(IGH_Param param, int index) => Register(Output, param, index);

        private bool Register(List<IGH_Param> list, IGH_Param param, int index)
        {
            if (param == null || list.Contains(param)) return false;
            if (param is GH_ActiveObject active) active.Owner = _owner;
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), param);
            return true;
        }

        public bool UnregisterInputParameter(IGH_Param param) => Unregister(Input, param);

        private static bool Unregister(List<IGH_Param> list, IGH_Param param)
        {
            if (!list.Remove(param)) return false;
            foreach (var source in param.Sources.ToList()) param.RemoveSource(source);
            foreach (var recipient in param.Recipients.ToList()) recipient.RemoveSource(param);
            return true;
        }

        /// <summary>Lets a variable-parameter component tidy its params after they changed.</summary>
        public void OnParametersChanged() => (_owner as IGH_VariableParameterComponent)?.VariableParameterMaintenance();

        public IEnumerator<IGH_Param> GetEnumerator() => Input.Concat(Output).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
