// Stand-in for the host program (the Grasshopper kernel): parameters, components, the data access
// handed to SolveInstance, and the document that wires and solves them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public interface IGH_Param : IGH_ActiveObject
    {
        GH_ParamAccess Access { get; set; }
        bool Optional { get; set; }
        bool MutableNickName { get; set; }
        int SourceCount { get; }
        IList<IGH_Param> Sources { get; }
        IList<IGH_Param> Recipients { get; }
        Type Type { get; }
        IGH_Structure VolatileData { get; }
        IGH_DocumentObject Owner { get; set; }
        void AddSource(IGH_Param source);
        void RemoveAllSources();
        /// <summary>The data the parameter hands on: its sources' data, else its persistent data.</summary>
        void CollectData();
        void ClearVolatile();
        void AddVolatile(GH_Path path, object value);
    }

    public abstract class GH_Param<T> : GH_ActiveObject, IGH_Param where T : class, IGH_Goo
    {
        protected GH_Param(string name, string nickname, string description, string category, string subCategory, GH_ParamAccess access = GH_ParamAccess.item)
            : base(name, nickname, description, category, subCategory) { Access = access; }

        public GH_ParamAccess Access { get; set; }
        public bool Optional { get; set; }
        public bool MutableNickName { get; set; } = true;
        public IList<IGH_Param> Sources { get; } = new List<IGH_Param>();
        public IList<IGH_Param> Recipients { get; } = new List<IGH_Param>();
        public int SourceCount => Sources.Count;
        public Type Type => typeof(T);
        public IGH_DocumentObject Owner { get; set; }
        protected GH_Structure<T> m_data = new GH_Structure<T>();
        public IGH_Structure VolatileData => m_data;
        public override void CreateAttributes() => m_attributes = new GH_DefaultAttributes(this);

        public void AddSource(IGH_Param source)
        {
            Sources.Add(source);
            source.Recipients.Add(this);
            (Owner as GH_Component)?.Params.OnSourcesChanged(this);
        }

        public void RemoveAllSources()
        {
            foreach (var s in Sources) s.Recipients.Remove(this);
            Sources.Clear();
        }

        public void ClearVolatile() => m_data = new GH_Structure<T>();

        public void AddVolatile(GH_Path path, object value)
        {
            if (value == null) { m_data.Append(null, path); return; }
            T goo = GH_GooConvert.To<T>(value);
            if (goo == null) throw new InvalidCastException($"{value.GetType().Name} cannot go into {Name} ({typeof(T).Name})");
            m_data.Append(goo, path);
        }

        public virtual void CollectData()
        {
            if (Sources.Count == 0) return;
            ClearVolatile();
            foreach (var s in Sources)
                foreach (var (path, item) in s.VolatileData.AllItems())
                    AddVolatile(path, item);
        }
    }

    interface IGH_PersistentData
    {
        void SetPersistentData(params object[] values);
    }

    public abstract class GH_PersistentParam<T> : GH_Param<T>, IGH_PersistentData where T : class, IGH_Goo
    {
        protected GH_PersistentParam(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory) { }

        public GH_Structure<T> PersistentData { get; } = new GH_Structure<T>();

        public void SetPersistentData(params object[] values)
        {
            PersistentData.Clear();
            foreach (var v in values)
            {
                if (v is IEnumerable list && !(v is string) && !(v is IGH_Goo))
                    foreach (var o in list) PersistentData.Append(GH_GooConvert.To<T>(o), new GH_Path(0));
                else PersistentData.Append(GH_GooConvert.To<T>(v), new GH_Path(0));
            }
        }

        public override void CollectData()
        {
            if (Sources.Count > 0) { base.CollectData(); return; }
            ClearVolatile();
            foreach (var (path, item) in PersistentData.AllItems()) AddVolatile(path, item);
        }

        protected abstract GH_GetterResult Prompt_Singular(ref T value);
        protected abstract GH_GetterResult Prompt_Plural(ref List<T> values);
    }

    public class GH_ParamServerEventArgs : EventArgs
    {
        public GH_ParamServerEventArgs(IGH_Param parameter, int index, GH_ParameterSide side) { Parameter = parameter; ParameterIndex = index; ParameterSide = side; }
        public IGH_Param Parameter { get; }
        public int ParameterIndex { get; }
        public GH_ParameterSide ParameterSide { get; }
    }

    /// <summary>The inputs and outputs of a component; enumerating gives the inputs, then the outputs.</summary>
    public class GH_ComponentParamServer : IEnumerable<IGH_Param>
    {
        readonly GH_Component owner;
        internal GH_ComponentParamServer(GH_Component owner) { this.owner = owner; }
        public List<IGH_Param> Input { get; } = new List<IGH_Param>();
        public List<IGH_Param> Output { get; } = new List<IGH_Param>();
        public event EventHandler<GH_ParamServerEventArgs> ParameterSourcesChanged;

        public bool RegisterInputParam(IGH_Param param) => RegisterInputParam(param, Input.Count);
        public bool RegisterInputParam(IGH_Param param, int index)
        {
            param.Owner = owner;
            Input.Insert(Math.Min(index, Input.Count), param);
            return true;
        }
        public bool RegisterOutputParam(IGH_Param param) => RegisterOutputParam(param, Output.Count);
        public bool RegisterOutputParam(IGH_Param param, int index)
        {
            param.Owner = owner;
            Output.Insert(Math.Min(index, Output.Count), param);
            return true;
        }
        public bool UnregisterInputParameter(IGH_Param param) => UnregisterInputParameter(param, true);
        public bool UnregisterInputParameter(IGH_Param param, bool isolate)
        {
            if (isolate) param.RemoveAllSources();
            return Input.Remove(param);
        }
        public bool UnregisterOutputParameter(IGH_Param param) => Output.Remove(param);
        public void OnParametersChanged() { }
        public void Clear() { Input.Clear(); Output.Clear(); }
        public IEnumerator<IGH_Param> GetEnumerator() => Input.Concat(Output).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        internal void OnSourcesChanged(IGH_Param param) =>
            ParameterSourcesChanged?.Invoke(owner, new GH_ParamServerEventArgs(param, Input.IndexOf(param), GH_ParameterSide.Input));
    }

    public interface IGH_Component : IGH_ActiveObject
    {
        GH_ComponentParamServer Params { get; }
        string Message { get; set; }
    }

    public interface IGH_VariableParameterComponent
    {
        bool CanInsertParameter(GH_ParameterSide side, int index);
        bool CanRemoveParameter(GH_ParameterSide side, int index);
        IGH_Param CreateParameter(GH_ParameterSide side, int index);
        bool DestroyParameter(GH_ParameterSide side, int index);
        void VariableParameterMaintenance();
    }

    public abstract class GH_Component : GH_ActiveObject, IGH_Component
    {
        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory)
        {
            Params = new GH_ComponentParamServer(this);
            RegisterInputParams(new GH_InputParamManager(this));
            RegisterOutputParams(new GH_OutputParamManager(this));
        }

        public GH_ComponentParamServer Params { get; }
        public string Message { get; set; }

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);

        public override void CreateAttributes() => m_attributes = new GH_ComponentAttributes(this);
        public virtual void DrawViewportWires(IGH_PreviewArgs args) { }
        public virtual void DrawViewportMeshes(IGH_PreviewArgs args) { }
        public virtual BoundingBox ClippingBox => BoundingBox.Empty;
        protected virtual void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) { }
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu) => AppendAdditionalComponentMenuItems(menu);

        /// <summary>
        /// One solution: inputs collect their data; an input without data that is not optional gives
        /// the missing-input warning and no iteration. Item inputs are matched longest list first,
        /// list inputs are handed whole (flattened), tree inputs as they are.
        /// </summary>
        internal void Solve()
        {
            ClearData();
            foreach (var o in Params.Output) o.ClearVolatile();
            foreach (var p in Params.Input) p.CollectData();
            foreach (var p in Params.Input)
                if (!p.Optional && p.VolatileData.DataCount == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Input parameter {p.NickName} failed to collect data");
                    return;
                }
            int iterations = 1;
            foreach (var p in Params.Input)
                if (p.Access == GH_ParamAccess.item) iterations = Math.Max(iterations, p.VolatileData.DataCount);
            for (int i = 0; i < iterations; i++)
            {
                try { SolveInstance(new GH_DataAccess(this, i)); }
                catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + e.Message); }
            }
        }

        public class GH_InputParamManager
        {
            readonly GH_Component owner;
            internal GH_InputParamManager(GH_Component owner) { this.owner = owner; }
            public IGH_Param this[int index] => owner.Params.Input[index];
            public int ParamCount => owner.Params.Input.Count;

            public int AddParameter(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
            {
                param.Name = name; param.NickName = nickname; param.Description = description; param.Access = access;
                owner.Params.RegisterInputParam(param);
                return owner.Params.Input.Count - 1;
            }
            int Add<TP>(TP param, string name, string nickname, string description, GH_ParamAccess access, object[] defaults) where TP : IGH_Param
            {
                int i = AddParameter(param, name, nickname, description, access);
                if (defaults != null) ((IGH_PersistentData)param).SetPersistentData(defaults);
                return i;
            }
            public int AddBooleanParameter(string n, string nn, string d, GH_ParamAccess a) => Add(new Param_Boolean(), n, nn, d, a, null);
            public int AddBooleanParameter(string n, string nn, string d, GH_ParamAccess a, bool v) => Add(new Param_Boolean(), n, nn, d, a, new object[] { v });
            public int AddIntegerParameter(string n, string nn, string d, GH_ParamAccess a) => Add(new Param_Integer(), n, nn, d, a, null);
            public int AddIntegerParameter(string n, string nn, string d, GH_ParamAccess a, int v) => Add(new Param_Integer(), n, nn, d, a, new object[] { v });
            public int AddNumberParameter(string n, string nn, string d, GH_ParamAccess a) => Add(new Param_Number(), n, nn, d, a, null);
            public int AddNumberParameter(string n, string nn, string d, GH_ParamAccess a, double v) => Add(new Param_Number(), n, nn, d, a, new object[] { v });
            public int AddTextParameter(string n, string nn, string d, GH_ParamAccess a) => Add(new Param_String(), n, nn, d, a, null);
            public int AddTextParameter(string n, string nn, string d, GH_ParamAccess a, string v) => Add(new Param_String(), n, nn, d, a, new object[] { v });
            public int AddPlaneParameter(string n, string nn, string d, GH_ParamAccess a) => Add(new Param_Plane(), n, nn, d, a, null);
            public int AddPlaneParameter(string n, string nn, string d, GH_ParamAccess a, Plane v) => Add(new Param_Plane(), n, nn, d, a, new object[] { v });
            public int AddPointParameter(string n, string nn, string d, GH_ParamAccess a) => Add(new Param_Point(), n, nn, d, a, null);
            public int AddVectorParameter(string n, string nn, string d, GH_ParamAccess a, Vector3d v) => Add(new Param_Vector(), n, nn, d, a, new object[] { v });
            public int AddMeshParameter(string n, string nn, string d, GH_ParamAccess a) => Add(new Param_Mesh(), n, nn, d, a, null);
            public int AddTransformParameter(string n, string nn, string d, GH_ParamAccess a) => Add(new Param_Transform(), n, nn, d, a, null);
            public int AddGenericParameter(string n, string nn, string d, GH_ParamAccess a) => Add(new Param_GenericObject(), n, nn, d, a, null);
            public int AddGroupParameter(string n, string nn, string d, GH_ParamAccess a) => Add(new Param_Group(), n, nn, d, a, null);
        }

        public class GH_OutputParamManager
        {
            readonly GH_Component owner;
            internal GH_OutputParamManager(GH_Component owner) { this.owner = owner; }
            public IGH_Param this[int index] => owner.Params.Output[index];
            public int ParamCount => owner.Params.Output.Count;
            public int AddParameter(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
            {
                param.Name = name; param.NickName = nickname; param.Description = description; param.Access = access;
                owner.Params.RegisterOutputParam(param);
                return owner.Params.Output.Count - 1;
            }
            public int AddNumberParameter(string n, string nn, string d, GH_ParamAccess a) => AddParameter(new Param_Number(), n, nn, d, a);
            public int AddIntegerParameter(string n, string nn, string d, GH_ParamAccess a) => AddParameter(new Param_Integer(), n, nn, d, a);
            public int AddTextParameter(string n, string nn, string d, GH_ParamAccess a) => AddParameter(new Param_String(), n, nn, d, a);
            public int AddPlaneParameter(string n, string nn, string d, GH_ParamAccess a) => AddParameter(new Param_Plane(), n, nn, d, a);
            public int AddCurveParameter(string n, string nn, string d, GH_ParamAccess a) => AddParameter(new Param_Curve(), n, nn, d, a);
            public int AddGeometryParameter(string n, string nn, string d, GH_ParamAccess a) => AddParameter(new Param_Geometry(), n, nn, d, a);
            public int AddGenericParameter(string n, string nn, string d, GH_ParamAccess a) => AddParameter(new Param_GenericObject(), n, nn, d, a);
        }
    }

    public interface IGH_DataAccess
    {
        int Iteration { get; }
        bool GetData<T>(int index, ref T destination);
        bool GetData<T>(string name, ref T destination);
        bool GetDataList<T>(int index, List<T> list);
        bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo;
        bool SetData(int index, object data);
        bool SetDataList(int index, IEnumerable data);
        bool SetDataTree(int index, IGH_DataTree tree);
        bool SetDataTree(int index, IGH_Structure tree);
        int ParameterTargetIndex(int index);
        GH_Path ParameterTargetPath(int index);
    }

    /// <summary>One iteration of a solution: item inputs give the item of this iteration (the last one when a list is shorter).</summary>
    class GH_DataAccess : IGH_DataAccess
    {
        readonly GH_Component owner;
        public GH_DataAccess(GH_Component owner, int iteration) { this.owner = owner; Iteration = iteration; }
        public int Iteration { get; }

        List<(GH_Path path, object item)> Items(int index) => owner.Params.Input[index].VolatileData.AllItems().ToList();

        public bool GetData<T>(int index, ref T destination)
        {
            if (index < 0 || index >= owner.Params.Input.Count) return false;
            var items = Items(index);
            if (items.Count == 0) return false;
            var item = items[Math.Min(Iteration, items.Count - 1)].item;
            if (!GH_GooConvert.TryCast(item, out T value)) return false;
            destination = value;
            return true;
        }

        public bool GetData<T>(string name, ref T destination) =>
            GetData(owner.Params.Input.FindIndex(p => p.Name == name || p.NickName == name), ref destination);

        public bool GetDataList<T>(int index, List<T> list)
        {
            if (index < 0 || index >= owner.Params.Input.Count) return false;
            var items = Items(index);
            if (items.Count == 0) return false;
            foreach (var (_, item) in items)
                if (GH_GooConvert.TryCast(item, out T value)) list.Add(value);
            return true;
        }

        public bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo
        {
            tree = new GH_Structure<T>();
            foreach (var (path, item) in Items(index))
                if (GH_GooConvert.TryCast(item, out T value)) tree.Append(value, path);
            return true;
        }

        public bool SetData(int index, object data)
        {
            owner.Params.Output[index].AddVolatile(new GH_Path(0), data);
            return true;
        }

        public bool SetDataList(int index, IEnumerable data)
        {
            var path = new GH_Path(Iteration);
            if (data == null) return false;
            foreach (var o in data) owner.Params.Output[index].AddVolatile(path, o);
            return true;
        }

        public bool SetDataTree(int index, IGH_DataTree tree)
        {
            foreach (var (path, items) in tree.Items())
                foreach (var o in items) owner.Params.Output[index].AddVolatile(path, o);
            return true;
        }

        public bool SetDataTree(int index, IGH_Structure tree)
        {
            foreach (var (path, item) in tree.AllItems()) owner.Params.Output[index].AddVolatile(path, item);
            return true;
        }

        public int ParameterTargetIndex(int index) => Iteration;
        /// <summary>
        /// This stub always returns path {0}. Grasshopper gives the path the current iteration
        /// writes to.
        /// </summary>
        public GH_Path ParameterTargetPath(int index) => new GH_Path(0);
    }

    /// <summary>
    /// The document: it holds the objects, knows which are expired, and solves the expired ones in
    /// dependency order (an object after the owners of its inputs' sources).
    /// </summary>
    public delegate void GH_ScheduleDelegate(GH_Document doc);

    public class GH_Document
    {
        readonly List<IGH_DocumentObject> objects = new List<IGH_DocumentObject>();
        readonly HashSet<IGH_DocumentObject> expired = new HashSet<IGH_DocumentObject>();
        bool solving;

        /// <summary>
        /// Each new document becomes the document of Instances.ActiveCanvas in this stub. In
        /// Grasshopper, creating a document leaves the canvas as it is.
        /// </summary>
        public GH_Document() { Instances.ActiveCanvas.Document = this; }

        public IList<IGH_DocumentObject> Objects => objects.AsReadOnly();
        public GH_ProcessStep SolutionState { get; private set; } = GH_ProcessStep.PostProcess;

        public bool AddObject(IGH_DocumentObject obj, bool update)
        {
            objects.Add(obj);
            if (obj is GH_DocumentObject d) d.document = this;
            if (obj is IGH_Component c) foreach (var p in c.Params.Input.Concat(c.Params.Output)) ((GH_DocumentObject)p).document = this;
            (obj as GH_ActiveObject)?.AddedToDocument(this);
            expired.Add(obj);
            if (update) NewSolution(false);
            return true;
        }

        /// <summary>
        /// The update argument is ignored in this stub. In Grasshopper, true starts a new solution
        /// after the removal.
        /// </summary>
        public bool RemoveObject(IGH_DocumentObject obj, bool update)
        {
            if (!objects.Remove(obj)) return false;
            (obj as GH_ActiveObject)?.RemovedFromDocument(this);
            if (obj is GH_DocumentObject d) d.document = null;
            return true;
        }

        public IGH_Component FindComponent(Guid id) => objects.OfType<IGH_Component>().FirstOrDefault(c => c.InstanceGuid == id);

        /// <summary>Expires obj and everything downstream of it.</summary>
        internal void Expire(IGH_DocumentObject obj)
        {
            var owner = (obj as IGH_Param)?.Owner ?? obj;
            if (!expired.Add(owner)) return;
            if (owner is IGH_Component c)
                foreach (var r in c.Params.Output.SelectMany(o => o.Recipients)) Expire(r.Owner ?? r);
        }

        public void NewSolution(bool expireAllObjects)
        {
            if (solving) return;
            if (expireAllObjects) foreach (var o in objects) expired.Add(o);
            solving = true;
            SolutionState = GH_ProcessStep.Process;
            try
            {
                var done = new HashSet<IGH_DocumentObject>(objects.Where(o => !expired.Contains(o)));
                while (done.Count < objects.Count)
                {
                    var ready = objects.Where(o => !done.Contains(o) && Upstream(o).All(u => done.Contains(u) || !objects.Contains(u))).ToList();
                    if (ready.Count == 0) throw new InvalidOperationException("The document has a wiring loop.");
                    foreach (var o in ready)
                    {
                        if (o is GH_Component comp) comp.Solve();
                        else if (o is IGH_Param p) p.CollectData();
                        expired.Remove(o);
                        done.Add(o);
                    }
                }
            }
            finally
            {
                solving = false;
                SolutionState = GH_ProcessStep.PostProcess;
            }
            var due = scheduled;
            scheduled = null;
            if (due == null) return;
            due(this);
            NewSolution(false);
        }

        GH_ScheduleDelegate scheduled;

        /// <summary>Runs the callback once the current solution is over (the delay is not waited), then solves again.</summary>
        public void ScheduleSolution(int delay, GH_ScheduleDelegate callback)
        {
            // Grasshopper waits the delay in milliseconds before running the callback; this stub
            // does not.
            scheduled += callback;
            if (!solving) NewSolution(false);
        }

        static IEnumerable<IGH_DocumentObject> Upstream(IGH_DocumentObject o)
        {
            var inputs = o is IGH_Component c ? c.Params.Input : o is IGH_Param p ? new List<IGH_Param> { p } : new List<IGH_Param>();
            return inputs.SelectMany(i => i.Sources).Select(s => s.Owner ?? s);
        }
    }
}
