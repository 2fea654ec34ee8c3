// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
// Command prompts answered from typed lines, as Rhino's command line is answered: each Get reads one answer
// (a scripted word from RhinoApp.RunScript, else a line of RhinoApp.CommandLineIn). Answers:
//   end of input, "Cancel" or "Esc" -> Cancel; empty -> Nothing when accepted, else Cancel;
//   an option name or "Name=Value" -> Option (a unique start of a name too, when the answer is nothing else) (toggles flip or take On/Off names, lists take an item name or index,
//   numbers take the value); points "x,y[,z]" or "@dx,dy[,dz]" from the base point; objects: ids separated by spaces or commas,
//   "All" (every object the filter accepts) or "Selected"; "id#n" picks edge n of a mesh when mesh edges are asked for;
//   anything else is what GetString / GetNumber read.
using System.Globalization;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Input
{
    public enum GetResult
    {
        NoResult = 0, Cancel = 1, Nothing = 2, Option = 3, Number = 4, Point = 8, 
        Object = 12, String = 13, 
        ExitRhino = 0x0FFFFFFF,
    }

    /// <summary>One-call prompts.</summary>
    public static class RhinoGet
    {
        public static Result GetOneObject(string prompt, bool acceptNothing, ObjectType filter, out ObjRef rhObject)
        {
            rhObject = null;
            using (var go = new Custom.GetObject())
            {
                go.SetCommandPrompt(prompt); go.AcceptNothing(acceptNothing); go.GeometryFilter = filter;
                var r = go.Get();
                if (r == GetResult.Object) rhObject = go.Object(0);
                return r == GetResult.Object ? Result.Success : r == GetResult.Nothing ? Result.Nothing : Result.Cancel;
            }
        }
        public static Result GetString(string prompt, bool acceptNothing, ref string outputString)
        {
            using (var gs = new Custom.GetString())
            {
                gs.SetCommandPrompt(prompt); gs.AcceptNothing(acceptNothing);
                if (!string.IsNullOrEmpty(outputString)) gs.SetDefaultString(outputString);
                var r = gs.Get();
                if (r == GetResult.String) outputString = gs.StringResult();
                return r == GetResult.String ? Result.Success : r == GetResult.Nothing ? Result.Nothing : Result.Cancel;
            }
        }
    }
}

namespace Rhino.Input.Custom
{
    public class OptionToggle
    {
        public OptionToggle(bool initialValue, string offValue, string onValue) { InitialValue = CurrentValue = initialValue; OffValue = offValue; OnValue = onValue; }
        public bool InitialValue { get; }
        public bool CurrentValue { get; set; }
        internal string OffValue { get; }
        internal string OnValue { get; }
    }

    public class OptionDouble
    {
        public OptionDouble(double initialValue) { InitialValue = CurrentValue = initialValue; }
        public OptionDouble(double initialValue, double lowerLimit, double upperLimit) : this(initialValue) { Lower = lowerLimit; Upper = upperLimit; }
        internal double? Lower, Upper;
        public double InitialValue { get; }
        public double CurrentValue { get; set; }
    }

    public class OptionInteger
    {
        internal int? Lower, Upper;
        public int CurrentValue { get; set; }
    }

    public class CommandLineOption
    {
        internal CommandLineOption(int index, string name) { Index = index; EnglishName = name; }
        public int Index { get; }
        public string EnglishName { get; }
        public int CurrentListOptionIndex { get; internal set; } = -1;
        public string StringOptionValue { get; internal set; }
        public double NumericOptionValue { get; internal set; } = RhinoMath.UnsetValue;
        internal OptionToggle Toggle; internal OptionDouble Double; internal OptionInteger Integer; internal List<string> List;
    }

    /// <summary>Common prompt logic: options, accepted answers and the results.</summary>
    public abstract class GetBaseClass : IDisposable
    {
        readonly List<CommandLineOption> _options = new List<CommandLineOption>();
        protected string Prompt = "Command";
        string _default;
        bool _acceptNothing, _acceptNumber, _acceptString, _acceptPoint;
        GetResult _result = GetResult.NoResult;
        CommandLineOption _option;
        double _number = RhinoMath.UnsetValue;
        string _string;
        internal Point3d PointValue = Point3d.Unset;

        public void SetCommandPrompt(string prompt) => Prompt = prompt;
        public void SetDefaultString(string defaultValue) => _default = defaultValue;
        public void AcceptNothing(bool enable) => _acceptNothing = enable;

        int Add(CommandLineOption o) { _options.Add(o); return o.Index; }
        public int AddOption(string englishOption) => Add(new CommandLineOption(_options.Count + 1, englishOption));
        public int AddOptionList(string englishOptionName, IEnumerable<string> listValues, int listCurrentIndex)
            => Add(new CommandLineOption(_options.Count + 1, englishOptionName) { List = listValues.ToList(), CurrentListOptionIndex = listCurrentIndex });
        public int AddOptionToggle(string englishName, ref OptionToggle toggleValue) => Add(new CommandLineOption(_options.Count + 1, englishName) { Toggle = toggleValue });
        public int AddOptionDouble(string englishName, ref OptionDouble numberValue) => Add(new CommandLineOption(_options.Count + 1, englishName) { Double = numberValue });
        /// <summary>
        /// The prompt argument is ignored in this stub, so choosing the option asks for its value
        /// under the option name; RhinoCommon shows the given prompt instead.
        /// </summary>
        public int AddOptionDouble(string englishName, ref OptionDouble numberValue, string prompt) => AddOptionDouble(englishName, ref numberValue);

        public GetResult Result() => _result;
        public CommandLineOption Option() => _option;
        public string StringResult() => _string;
        public Point3d Point() => PointValue;
        /// <summary>Cancel for Cancel; Failure when nothing was got; Success otherwise (Nothing and Option included).</summary>
        public Result CommandResult() => _result == GetResult.Cancel ? Commands.Result.Cancel : _result == GetResult.NoResult || _result == GetResult.ExitRhino ? Commands.Result.Failure : Commands.Result.Success;

        string PromptText()
        {
            var p = Prompt;
            if (_default != null) p += $" <{_default}>";
            if (_options.Count > 0)
                p += " ( " + string.Join("  ", _options.Select(o =>
                    o.Toggle != null ? $"{o.EnglishName}={(o.Toggle.CurrentValue ? o.Toggle.OnValue : o.Toggle.OffValue)}" :
                    o.Double != null ? $"{o.EnglishName}={o.Double.CurrentValue.ToString(CultureInfo.InvariantCulture)}" :
                    o.Integer != null ? $"{o.EnglishName}={o.Integer.CurrentValue}" :
                    o.List != null && o.CurrentListOptionIndex >= 0 && o.CurrentListOptionIndex < o.List.Count ? $"{o.EnglishName}={o.List[o.CurrentListOptionIndex]}" :
                    o.EnglishName)) + " )";
            return p;
        }

        /// <summary>Reads answers until one fits; the derived class parses its own kind of answer.</summary>
        protected GetResult Ask(Func<string, GetResult?> parse)
        {
            _option = null;
            while (true)
            {
                var answer = RhinoApp.ReadAnswer(PromptText());
                if (answer == null || answer.Equals("Cancel", StringComparison.OrdinalIgnoreCase) || answer.Equals("Esc", StringComparison.OrdinalIgnoreCase) || answer.Equals("Escape", StringComparison.OrdinalIgnoreCase))
                    return _result = GetResult.Cancel;
                if (answer.Length == 0 && _default != null) answer = _default;
                if (answer.Length == 0)
                    return _result = _acceptNothing ? GetResult.Nothing : GetResult.Cancel;
                if (TryOption(answer, true)) return _result = GetResult.Option;
                var r = parse(answer);
                if (r == null && TryOption(answer, false)) return _result = GetResult.Option;
                if (r == null && _acceptNumber && double.TryParse(answer, NumberStyles.Float, CultureInfo.InvariantCulture, out var n)) { _number = n; r = GetResult.Number; }
                if (r == null && _acceptPoint && TryPoint(answer, Point3d.Unset, out var p)) { PointValue = p; r = GetResult.Point; }
                if (r == null && _acceptString) { _string = answer; r = GetResult.String; }
                if (r != null) return _result = r.Value;
                RhinoApp.WriteLine($"Unknown answer \"{answer}\".");
            }
        }
        protected void SetString(string s) => _string = s;
        protected void SetResult(GetResult r) => _result = r;

        bool TryOption(string answer, bool exact)
        {
            var parts = answer.Split(new[] { '=' }, 2);
            var name = parts[0].Trim();
            var matches = exact ? _options.Where(o => o.EnglishName.Equals(name, StringComparison.OrdinalIgnoreCase)).ToList()
                                : _options.Where(o => o.EnglishName.StartsWith(name, StringComparison.OrdinalIgnoreCase)).ToList();
            if (matches.Count != 1) return false;
            var opt = matches[0];
            var value = parts.Length > 1 ? parts[1].Trim() : null;
            if (opt.Toggle != null)
            {
                if (value == null) opt.Toggle.CurrentValue = !opt.Toggle.CurrentValue;
                else if (value.Equals(opt.Toggle.OnValue, StringComparison.OrdinalIgnoreCase) || value.Equals("true", StringComparison.OrdinalIgnoreCase) || value == "1") opt.Toggle.CurrentValue = true;
                else if (value.Equals(opt.Toggle.OffValue, StringComparison.OrdinalIgnoreCase) || value.Equals("false", StringComparison.OrdinalIgnoreCase) || value == "0") opt.Toggle.CurrentValue = false;
                else return false;
            }
            else if (opt.Double != null)
            {
                if (value == null) value = RhinoApp.ReadAnswer(opt.EnglishName);
                if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return false;
                if (opt.Double.Lower is double lo && d < lo) d = lo;
                if (opt.Double.Upper is double hi && d > hi) d = hi;
                opt.Double.CurrentValue = d; opt.NumericOptionValue = d;
            }
            else if (opt.Integer != null)
            {
                if (value == null) value = RhinoApp.ReadAnswer(opt.EnglishName);
                if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) return false;
                if (opt.Integer.Lower is int lo && i < lo) i = lo;
                if (opt.Integer.Upper is int hi && i > hi) i = hi;
                opt.Integer.CurrentValue = i; opt.NumericOptionValue = i;
            }
            else if (opt.List != null)
            {
                if (value == null) value = RhinoApp.ReadAnswer($"{opt.EnglishName} ( {string.Join("  ", opt.List)} )");
                if (value == null) return false;
                var idx = opt.List.FindIndex(v => v.Equals(value, StringComparison.OrdinalIgnoreCase));
                if (idx < 0) idx = opt.List.FindIndex(v => v.StartsWith(value, StringComparison.OrdinalIgnoreCase));
                if (idx < 0 && int.TryParse(value, out var k) && k >= 0 && k < opt.List.Count) idx = k;
                if (idx < 0) return false;
                opt.CurrentListOptionIndex = idx; opt.StringOptionValue = opt.List[idx];
            }
            _option = opt;
            return true;
        }

        internal static bool TryPoint(string text, Point3d basePoint, out Point3d point)
        {
            point = Point3d.Unset;
            var relative = text.StartsWith("@");
            var parts = text.TrimStart('@').Split(',');
            if (parts.Length < 2 || parts.Length > 3) return false;
            var v = new double[3];
            for (int i = 0; i < parts.Length; i++) if (!double.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return false;
            point = new Point3d(v[0], v[1], v[2]);
            if (relative && basePoint.IsValid) point = basePoint + (Vector3d)point;
            return true;
        }

        /// <summary>
        /// Dispose does nothing in this stub; in RhinoCommon it releases the native getter behind
        /// the object.
        /// </summary>
        public void Dispose() { }
    }

    public class GetOption : GetBaseClass
    {
        public GetOption() { }
        public GetResult Get() => Ask(_ => null);
    }

    public class GetString : GetBaseClass
    {
        public GetString() { }
        public GetResult Get() => Ask(s => { SetString(s); return GetResult.String; });
    }

    public class GetNumber : GetBaseClass
    {
        public GetNumber() { }
    }

    public class GetPoint : GetBaseClass
    {
        Point3d _base = Point3d.Unset;
        Curve _curve; Plane? _plane; Line? _line;
        public GetPoint() { }
        /// <summary>
        /// Only the base point is kept here and showDistanceInStatusBar is ignored, whereas Rhino
        /// shows the distance from the base point in the status bar.
        /// </summary>
        public void SetBasePoint(Point3d basePoint, bool showDistanceInStatusBar) => _base = basePoint;
        /// <summary>
        /// An empty body in this stub: no line is drawn, whereas RhinoCommon draws a dynamic line
        /// from startPoint to the cursor while a point is picked.
        /// </summary>
        public void DrawLineFromPoint(Point3d startPoint, bool showDistanceInStatusBar) { }
        /// <summary>
        /// Does nothing here; in RhinoCommon it sets whether ortho snapping may constrain the
        /// picked point.
        /// </summary>
        public void PermitOrthoSnap(bool permit) { }
        /// <summary>
        /// allowPickingPointOffObject is ignored, so Get always moves typed points onto the curve,
        /// whereas RhinoCommon lets points off the curve be picked when it is true.
        /// </summary>
        public bool Constrain(Curve curve, bool allowPickingPointOffObject) { _curve = curve; return curve != null; }
        /// <summary>The typed point, moved onto the constraint (closest point) when there is one.</summary>
        public GetResult Get() => Ask(s =>
        {
            if (!TryPoint(s, _base, out var p)) return null;
            if (_curve != null && _curve.ClosestPoint(p, out var t)) p = _curve.PointAt(t);
            else if (_line is Line l) p = l.ClosestPoint(p, false);
            else if (_plane is Plane pl) p = pl.ClosestPoint(p);
            PointValue = p;
            return GetResult.Point;
        });
    }

    public delegate bool GetObjectGeometryFilter(RhinoObject rhObject, GeometryBase geometry, ComponentIndex componentIndex);

    public class GetObject : GetBaseClass
    {
        readonly List<ObjRef> _picked = new List<ObjRef>();
        bool _preselect = true;
        GetObjectGeometryFilter _filter;
        public GetObject() { }
        public ObjectType GeometryFilter { get; set; } = ObjectType.AnyObject;
        public bool SubObjectSelect { get; set; } = true;
        public bool AlreadySelectedObjectSelect { get; set; }
        public bool DeselectAllBeforePostSelect { get; set; } = true;
        public bool ObjectsWerePreselected { get; private set; }
        public int ObjectCount => _picked.Count;
        /// <summary>
        /// ignoreUnacceptablePreselectedObjects is ignored in this stub; in RhinoCommon it decides
        /// how preselected objects that the filter rejects are handled.
        /// </summary>
        public void EnablePreSelect(bool enable, bool ignoreUnacceptablePreselectedObjects) => _preselect = enable;
        public void DisablePreSelect() => _preselect = false;
        /// <summary>
        /// Empty in this stub; in RhinoCommon it controls whether the selection is cleared when the
        /// getter starts.
        /// </summary>
        public void EnableClearObjectsOnEntry(bool enable) { }
        /// <summary>
        /// Empty in this stub; in RhinoCommon it controls whether picked objects are unselected
        /// when the getter ends.
        /// </summary>
        public void EnableUnselectObjectsOnExit(bool enable) { }
        public virtual bool CustomGeometryFilter(RhinoObject rhObject, GeometryBase geometry, ComponentIndex componentIndex) => _filter?.Invoke(rhObject, geometry, componentIndex) ?? true;
        public ObjRef Object(int index) => index >= 0 && index < _picked.Count ? _picked[index] : null;
        public ObjRef[] Objects() => _picked.ToArray();

        bool Accepts(RhinoObject o) =>
            o != null && !o.IsDeleted && o.IsSelectable() && (GeometryFilter == ObjectType.AnyObject || (GeometryFilter & o.ObjectType) != 0 || (o.ObjectType == ObjectType.Brep && (GeometryFilter & ObjectType.Surface) != 0 && ((Brep)o.Geometry).FaceList.Count == 1)) &&
            CustomGeometryFilter(o, o.Geometry, ComponentIndex.Unset);

        public GetResult Get() => GetMultiple(1, 1);
        /// <summary>Pre-selected objects the filter accepts are taken first; otherwise one typed answer names the objects.</summary>
        public GetResult GetMultiple(int minimumNumber, int maximumNumber)
        {
            _picked.Clear();
            ObjectsWerePreselected = false;
            var doc = RhinoDoc.ActiveDoc;
            if (_preselect)
            {
                var pre = doc.Objects.GetSelectedObjects(false, false).Where(Accepts).ToList();
                if (pre.Count > 0 && pre.Count >= minimumNumber && (maximumNumber <= 0 || pre.Count <= maximumNumber))
                {
                    _picked.AddRange(pre.Select(o => new ObjRef(o)));
                    ObjectsWerePreselected = true;
                    SetResult(GetResult.Object);
                    return GetResult.Object;
                }
            }
            return Ask(s =>
            {
                List<RhinoObject> found;
                var edges = new Dictionary<RhinoObject, ComponentIndex>();
                if (s.Equals("All", StringComparison.OrdinalIgnoreCase)) found = doc.Objects.Where(Accepts).ToList();
                else if (s.Equals("Selected", StringComparison.OrdinalIgnoreCase) || s.Equals("Sel", StringComparison.OrdinalIgnoreCase)) found = doc.Objects.GetSelectedObjects(false, false).Where(Accepts).ToList();
                else
                {
                    var ids = s.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                    found = new List<RhinoObject>();
                    foreach (var id in ids)
                    {
                        var part = id.Split('#');
                        if (part.Length == 2 && GeometryFilter == ObjectType.MeshEdge && Guid.TryParse(part[0], out var m) && int.TryParse(part[1], out var n) &&
                            doc.Objects.FindId(m) is RhinoObject mo && mo.IsSelectable() && mo.Geometry is Mesh mesh && n >= 0 && n < mesh.TopologyEdges.Count &&
                            CustomGeometryFilter(mo, mesh, new ComponentIndex(ComponentIndexType.MeshTopologyEdge, n)))
                        { edges[mo] = new ComponentIndex(ComponentIndexType.MeshTopologyEdge, n); found.Add(mo); continue; }
                        if (!Guid.TryParse(id, out var g)) return null;
                        var o = doc.Objects.FindId(g);
                        if (!Accepts(o)) { RhinoApp.WriteLine($"Object {id} cannot be selected here."); return null; }
                        found.Add(o);
                    }
                }
                if (found.Count == 0 || found.Count < minimumNumber) { RhinoApp.WriteLine(found.Count == 0 ? "No objects selected." : $"Select at least {minimumNumber} objects."); return null; }
                if (maximumNumber > 0 && found.Count > maximumNumber) found = found.Take(maximumNumber).ToList();
                if (DeselectAllBeforePostSelect && !AlreadySelectedObjectSelect) doc.Objects.UnselectAll();
                doc.Objects.SetSelection(found, true);
                _picked.AddRange(found.Select(o => edges.TryGetValue(o, out var edge) ? new ObjRef(o, edge) : new ObjRef(o)));
                return GetResult.Object;
            });
        }
    }
}
