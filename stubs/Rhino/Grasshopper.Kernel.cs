// Stand-in for Grasshopper's Grasshopper.Kernel (the CAD host's plug-in SDK): only the members this plug-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    /// <summary>Where a component shows in the ribbon; combined as flags.</summary>
    [Flags]
    public enum GH_Exposure
    {
        primary = 1 << 1,
        secondary = 1 << 2,
        tertiary = 1 << 3,
        quarternary = 1 << 4,
        quinary = 1 << 5,
        senary = 1 << 6,
        septenary = 1 << 7,
        obscure = 1 << 16,
        hidden = 1 << 20,
    }

    public enum GH_ParamAccess { item, list, tree }

    public enum GH_RuntimeMessageLevel { Remark, Warning, Error }

    public enum GH_ObjectEventType { Options, DataMapping }

    public enum GH_DataMapping { None, Flatten }

    public enum GH_LoadingInstruction { Proceed, Abort }

    public enum GH_ParameterSide { Input, Output }

    /// <summary>Describes a plug-in assembly.</summary>
    public abstract class GH_AssemblyInfo
    {
        public virtual string Name => null;
        public virtual Bitmap Icon => null;
        public virtual string Description => null;
        public virtual Guid Id => Guid.Empty;
        public virtual string AuthorName => null;
        public virtual string AuthorContact => null;
        public virtual string Version => null;
    }

    /// <summary>Runs once when the plug-in is loaded, before its components are made.</summary>
    public abstract class GH_AssemblyPriority
    {
        public abstract GH_LoadingInstruction PriorityLoad();
    }

    public interface IGH_PreviewObject
    {
        bool Hidden { get; set; }
    }

    public interface IGH_PreviewData
    {
        BoundingBox ClippingBox { get; }
        void DrawViewportWires(GH_PreviewWireArgs args);
        void DrawViewportMeshes(GH_PreviewMeshArgs args);
    }

    public class GH_PreviewWireArgs
    {
        public GH_PreviewWireArgs(DisplayPipeline pipeline, Color color)
        {
            Pipeline = pipeline;
            Color = color;
        }

        public DisplayPipeline Pipeline { get; }
        public Color Color { get; }
    }

    public class GH_PreviewMeshArgs
    {
        public GH_PreviewMeshArgs(DisplayPipeline pipeline, DisplayMaterial material)
        {
            Pipeline = pipeline;
            Material = material;
        }

        public DisplayPipeline Pipeline { get; }
        public DisplayMaterial Material { get; }
    }

    /// <summary>A component whose parameters can be added and removed.</summary>
    public interface IGH_VariableParameterComponent
    {
        bool CanInsertParameter(GH_ParameterSide side, int index);
        bool CanRemoveParameter(GH_ParameterSide side, int index);
        IGH_Param CreateParameter(GH_ParameterSide side, int index);
        bool DestroyParameter(GH_ParameterSide side, int index);
        void VariableParameterMaintenance();
    }

    /// <summary>Anything that lives in a document: names, ribbon place, runtime messages, expiry.</summary>
    public abstract class GH_DocumentObject
    {
        private readonly List<(GH_RuntimeMessageLevel Level, string Text)> messages = new List<(GH_RuntimeMessageLevel, string)>();
        internal GH_Document Document;

        protected GH_DocumentObject() { }

        protected GH_DocumentObject(string name, string nickname, string description, string category, string subCategory)
        {
            Name = name;
            NickName = nickname;
            Description = description;
            Category = category;
            SubCategory = subCategory;
        }

        public string Name { get; set; }
        public string NickName { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }

        public abstract Guid ComponentGuid { get; }

        public virtual GH_Exposure Exposure => GH_Exposure.primary;

        protected virtual Bitmap Icon => null;

        /// <summary>The object the document solves: a parameter's component, or the object itself.</summary>
        internal virtual GH_DocumentObject TopLevelObject => this;

        public void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text)
        {
            lock (messages)
                messages.Add((level, text));
        }

        public IList<string> RuntimeMessages(GH_RuntimeMessageLevel level)
        {
            lock (messages)
                return messages.Where(m => m.Level == level).Select(m => m.Text).ToList();
        }

        internal void ClearRuntimeMessages()
        {
            lock (messages)
                messages.Clear();
        }

        public GH_Document OnPingDocument() => TopLevelObject.Document;

        /// <summary>Marks the object out of date; with recompute the document solves it (and what depends on it) again.</summary>
        public virtual void ExpireSolution(bool recompute)
        {
            OnPingDocument()?.Expire(TopLevelObject, recompute);
        }

        /// <summary>Reports a change of the object; nothing listens here.</summary>
        public void OnObjectChanged(GH_ObjectEventType eventType) { }

        public virtual void AppendAdditionalMenuItems(ToolStripDropDown menu) { }

        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text)
        {
            var item = new ToolStripMenuItem(text);
            menu.Items.Add(item);
            return item;
        }

        /// <summary>
        /// This stub stores only Name and NickName and reads back only NickName, whereas
        /// Grasshopper's objects also archive more, such as their instance id.
        /// </summary>
        public virtual bool Write(GH_IWriter writer)
        {
            writer.SetString("Name", Name);
            writer.SetString("NickName", NickName);
            return true;
        }

        public virtual bool Read(GH_IReader reader)
        {
            NickName = reader.GetString("NickName") ?? NickName;
            return true;
        }

        internal abstract void Solve();
    }

    /// <summary>An input or output of a component (or a free parameter on the canvas).</summary>
    public interface IGH_Param
    {
        string Name { get; set; }
        string NickName { get; set; }
        string Description { get; set; }
        GH_ParamAccess Access { get; set; }
        bool Optional { get; set; }
        GH_DataMapping DataMapping { get; set; }
        /// <summary>The parameters wired into this one.</summary>
        IList<IGH_Param> Sources { get; }
        /// <summary>The parameters this one is wired into.</summary>
        IList<IGH_Param> Recipients { get; }
        void AddSource(IGH_Param source);
        /// <summary>The data of the last solution.</summary>
        IGH_Structure VolatileData { get; }
        void ClearData();
    }

    /// <summary>A parameter whose value can also be set by hand (persistent data).</summary>
    public interface IGH_PersistentParam
    {
        /// <summary>Replaces the persistent data by the values (each value, or each item of a list value, one item).</summary>
        bool SetPersistentData(params object[] values);
    }

    /// <summary>Gives a component's SolveInstance its inputs and takes its outputs.</summary>
    public interface IGH_DataAccess
    {
        /// <summary>Counts the SolveInstance calls of the current solution, from 0.</summary>
        int Iteration { get; }
        bool GetData<T>(int index, ref T destination);
        bool GetData<T>(string name, ref T destination);
        bool GetDataList<T>(int index, List<T> list);
        bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo;
        bool SetData(int paramIndex, object data);
        bool SetData(string paramName, object data);
        bool SetDataList(int paramIndex, IEnumerable data);
        bool SetDataList(string paramName, IEnumerable data);
        bool SetDataTree(int paramIndex, IGH_Structure tree);
        GH_Path ParameterTargetPath(int paramIndex);
    }

    /// <summary>The inputs and outputs of a component.</summary>
    public class GH_ComponentParamServer
    {
        private readonly GH_Component owner;

        internal GH_ComponentParamServer(GH_Component owner)
        {
            this.owner = owner;
        }

        public List<IGH_Param> Input { get; } = new List<IGH_Param>();
        public List<IGH_Param> Output { get; } = new List<IGH_Param>();

        public bool RegisterInputParam(IGH_Param param, int index) => Register(Input, param, index);

        public bool RegisterOutputParam(IGH_Param param, int index) => Register(Output, param, index);

        private bool Register(List<IGH_Param> list, IGH_Param param, int index)
        {
            if (param == null)
                return false;
            if (param is IGH_OwnedParam owned)
                owned.Owner = owner;
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), param);
            return true;
        }

        /// <summary>Tells the document the layout changed; the document reads the lists directly, so nothing is cached.</summary>
        public void OnParametersChanged() { }
    }

    internal interface IGH_OwnedParam
    {
        GH_Component Owner { get; set; }
        void CollectData(Action<string> reportError);
        void AppendVolatile(GH_Path path, object data, Action<string> reportError);
        GH_Structure<IGH_Goo> CollectedData { get; }
    }

    /// <summary>A component: registers its parameters and is solved by its SolveInstance, once per iteration of its inputs.</summary>
    public abstract class GH_Component : GH_DocumentObject
    {
        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory)
        {
            Params = new GH_ComponentParamServer(this);
            RegisterInputParams(new GH_InputParamManager(this));
            RegisterOutputParams(new GH_OutputParamManager(this));
        }

        public GH_ComponentParamServer Params { get; }

        /// <summary>The short text shown under the component.</summary>
        public string Message { get; set; }

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);

        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);

        protected abstract void SolveInstance(IGH_DataAccess DA);

        protected virtual void AfterSolveInstance() { }

        /// <summary>
        /// Collects the inputs, then calls SolveInstance once per branch and, within a branch, once per item of the
        /// longest item-access input (shorter ones repeat their last item). A required input without data stops the
        /// solution with a warning.
        /// </summary>
        internal override void Solve()
        {
            ClearRuntimeMessages();
            foreach (var output in Params.Output)
                output.ClearData();
            // Every input must be one of this stub's own parameter types (IGH_OwnedParam); any
            // other IGH_Param registered as an input throws InvalidCastException here, whereas
            // Grasshopper accepts any parameter implementation.
            var inputs = Params.Input.Cast<IGH_OwnedParam>().ToList();
            foreach (var input in inputs)
                input.CollectData(e => AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e));

            bool missing = false;
            for (int i = 0; i < inputs.Count; i++)
            {
                if (!Params.Input[i].Optional && !inputs[i].CollectedData.AllData(true).Any())
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Input parameter {Params.Input[i].NickName} failed to collect data");
                    missing = true;
                }
            }
            if (missing)
                return;

            var nonTree = Enumerable.Range(0, inputs.Count).Where(i => Params.Input[i].Access != GH_ParamAccess.tree).ToList();
            int branchCount = Math.Max(1, nonTree.Select(i => inputs[i].CollectedData.PathCount).DefaultIfEmpty(0).Max());
            int lead = nonTree.FirstOrDefault(i => inputs[i].CollectedData.PathCount == branchCount && branchCount > 0 && inputs[i].CollectedData.PathCount > 0);
            bool hasLead = nonTree.Any(i => inputs[i].CollectedData.PathCount == branchCount);
            int iteration = 0;
            for (int b = 0; b < branchCount; b++)
            {
                var branches = inputs.Select(input =>
                {
                    var paths = input.CollectedData.Paths;
                    return paths.Count == 0 ? new List<IGH_Goo>() : input.CollectedData[paths[Math.Min(b, paths.Count - 1)]];
                }).ToList();
                GH_Path target = hasLead ? inputs[lead].CollectedData.Paths[b] : new GH_Path(0);
                int itemCount = Math.Max(1, nonTree.Where(i => Params.Input[i].Access == GH_ParamAccess.item).Select(i => branches[i].Count).DefaultIfEmpty(0).Max());
                for (int item = 0; item < itemCount; item++)
                {
                    var access = new GH_DataAccess(this, inputs, branches, item, iteration++, target, itemCount > 1 ? target.AppendElement(item) : target);
                    try
                    {
                        SolveInstance(access);
                    }
                    catch (Exception ex)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + ex.Message);
                    }
                }
            }
            AfterSolveInstance();
        }

        /// <summary>Declares the inputs of a component.</summary>
        public class GH_InputParamManager
        {
            private readonly GH_Component owner;

            internal GH_InputParamManager(GH_Component owner)
            {
                this.owner = owner;
            }

            public int ParamCount => owner.Params.Input.Count;

            public IGH_Param this[int index] => owner.Params.Input[index];

            public IGH_Param Param(int index) => owner.Params.Input[index];

            private int Add<P>(P param, string name, string nickname, string description, GH_ParamAccess access, object defaultValue = null) where P : IGH_Param, IGH_PersistentParam
            {
                param.Name = name;
                param.NickName = nickname;
                param.Description = description;
                param.Access = access;
                if (defaultValue != null)
                    param.SetPersistentData(defaultValue);
                owner.Params.RegisterInputParam(param, ParamCount);
                return owner.Params.Input.Count - 1;
            }

            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_GenericObject(), name, nickname, description, access);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_String(), name, nickname, description, access);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access, string @default) => Add(new Param_String(), name, nickname, description, access, @default);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Integer(), name, nickname, description, access);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, int @default) => Add(new Param_Integer(), name, nickname, description, access, @default);
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Number(), name, nickname, description, access);
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, double @default) => Add(new Param_Number(), name, nickname, description, access, @default);
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, bool @default) => Add(new Param_Boolean(), name, nickname, description, access, @default);
            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Curve(), name, nickname, description, access);
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Point(), name, nickname, description, access);
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Plane(), name, nickname, description, access);
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access, Plane @default) => Add(new Param_Plane(), name, nickname, description, access, @default);
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Vector(), name, nickname, description, access);
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access, Vector3d @default) => Add(new Param_Vector(), name, nickname, description, access, @default);
        }

        /// <summary>Declares the outputs of a component.</summary>
        public class GH_OutputParamManager
        {
            private readonly GH_Component owner;

            internal GH_OutputParamManager(GH_Component owner)
            {
                this.owner = owner;
            }

            public int ParamCount => owner.Params.Output.Count;

            public IGH_Param this[int index] => owner.Params.Output[index];

            private int Add(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
            {
                param.Name = name;
                param.NickName = nickname;
                param.Description = description;
                param.Access = access;
                owner.Params.RegisterOutputParam(param, ParamCount);
                return owner.Params.Output.Count - 1;
            }

            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_GenericObject(), name, nickname, description, access);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_String(), name, nickname, description, access);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Integer(), name, nickname, description, access);
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Number(), name, nickname, description, access);
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Boolean(), name, nickname, description, access);
            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Curve(), name, nickname, description, access);
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Point(), name, nickname, description, access);
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Plane(), name, nickname, description, access);
            public int AddBrepParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Brep(), name, nickname, description, access);
            public int AddCircleParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Circle(), name, nickname, description, access);

            /// <summary>The older form: a generic item output.</summary>
            public void Register_GenericParam(string name, string nickname, string description) => AddGenericParameter(name, nickname, description, GH_ParamAccess.item);
        }
    }

    /// <summary>
    /// The data access of one SolveInstance call: one item (or branch) of each input, the outputs' target path. When a
    /// branch is solved more than once, each iteration's lists go to a branch of their own, {p;i}.
    /// </summary>
    internal class GH_DataAccess : IGH_DataAccess
    {
        private readonly GH_Component component;
        private readonly List<IGH_OwnedParam> inputs;
        private readonly List<List<IGH_Goo>> branches;
        private readonly int item;
        private readonly GH_Path target;
        private readonly GH_Path listTarget;

        internal GH_DataAccess(GH_Component component, List<IGH_OwnedParam> inputs, List<List<IGH_Goo>> branches, int item, int iteration, GH_Path target, GH_Path listTarget)
        {
            this.listTarget = listTarget;
            this.component = component;
            this.inputs = inputs;
            this.branches = branches;
            this.item = item;
            this.target = target;
            Iteration = iteration;
        }

        public int Iteration { get; }

        private int InputIndex(string name)
        {
            var list = component.Params.Input;
            int index = list.FindIndex(p => p.Name == name);
            return index >= 0 ? index : list.FindIndex(p => p.NickName == name);
        }

        private int OutputIndex(string name)
        {
            var list = component.Params.Output;
            int index = list.FindIndex(p => p.Name == name);
            return index >= 0 ? index : list.FindIndex(p => p.NickName == name);
        }

        private bool Cast<T>(IGH_Goo goo, out T value)
        {
            if (GooCast.FromGoo(goo, out value))
                return true;
            component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Data conversion failed from {goo.TypeName} to {typeof(T).Name}");
            return false;
        }

        public bool GetData<T>(int index, ref T destination)
        {
            if (index < 0 || index >= branches.Count)
                return false;
            var branch = branches[index];
            if (branch.Count == 0)
                return false;
            IGH_Goo goo = branch[component.Params.Input[index].Access == GH_ParamAccess.item ? Math.Min(item, branch.Count - 1) : 0];
            if (goo == null || !Cast(goo, out T value))
                return false;
            destination = value;
            return true;
        }

        public bool GetData<T>(string name, ref T destination) => GetData(InputIndex(name), ref destination);

        /// <summary>Fills the list (cleared first) with the input's branch; false when the branch is empty.</summary>
        public bool GetDataList<T>(int index, List<T> list)
        {
            if (index < 0 || index >= branches.Count || list == null)
                return false;
            list.Clear();
            var branch = branches[index];
            foreach (var goo in branch)
            {
                if (goo != null && Cast(goo, out T value))
                    list.Add(value);
            }
            return branch.Count > 0;
        }

        public bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo
        {
            tree = new GH_Structure<T>();
            if (index < 0 || index >= inputs.Count)
                return false;
            var data = inputs[index].CollectedData;
            foreach (var path in data.Paths)
            {
                var branch = tree.EnsurePath(path);
                foreach (var goo in data[path])
                {
                    if (goo == null)
                        branch.Add(default);
                    else if (Cast(goo, out T value))
                        branch.Add(value);
                }
            }
            return true;
        }

        private IGH_OwnedParam Output(int index) =>
            index >= 0 && index < component.Params.Output.Count ? component.Params.Output[index] as IGH_OwnedParam : null;

        public bool SetData(int paramIndex, object data)
        {
            var output = Output(paramIndex);
            if (output == null)
                return false;
            bool ok = true;
            output.AppendVolatile(target, data, e => { ok = false; component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e); });
            return ok;
        }

        public bool SetData(string paramName, object data) => SetData(OutputIndex(paramName), data);

        public bool SetDataList(int paramIndex, IEnumerable data)
        {
            var output = Output(paramIndex);
            if (output == null || data == null)
                return false;
            output.CollectedData.EnsurePath(listTarget);
            bool ok = true;
            foreach (var value in data)
                output.AppendVolatile(listTarget, value, e => { ok = false; component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e); });
            return ok;
        }

        public bool SetDataList(string paramName, IEnumerable data) => SetDataList(OutputIndex(paramName), data);

        public bool SetDataTree(int paramIndex, IGH_Structure tree)
        {
            var output = Output(paramIndex);
            if (output == null || tree == null)
                return false;
            bool ok = true;
            foreach (var path in tree.Paths)
            {
                output.CollectedData.EnsurePath(path);
                foreach (var value in tree.get_Branch(path))
                    output.AppendVolatile(path, value, e => { ok = false; component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e); });
            }
            return ok;
        }

        public GH_Path ParameterTargetPath(int paramIndex) => new GH_Path((Output(paramIndex) as IGH_Param)?.Access == GH_ParamAccess.list ? listTarget : target);
    }

    /// <summary>Grasshopper's casting between goo and values.</summary>
    internal static class GooCast
    {
        /// <summary>Plain values as their goo; anything else wrapped.</summary>
        internal static IGH_Goo Wrap(object data)
        {
            switch (data)
            {
                case null: return null;
                case IGH_Goo goo: return goo;
                case double d: return new GH_Number(d);
                case int i: return new GH_Integer(i);
                case string s: return new GH_String(s);
                case bool b: return new GH_Boolean(b);
                case Point3d p: return new GH_Point(p);
                case Vector3d v: return new GH_Vector(v);
                case Plane pl: return new GH_Plane(pl);
                case Circle c: return new GH_Circle(c);
                case Curve crv: return new GH_Curve(crv);
                case Brep brep: return new GH_Brep(brep);
                default: return new GH_ObjectWrapper(data);
            }
        }

        /// <summary>
        /// Data as goo of type T: the data itself, its CastTo, or T's CastFrom (of the goo, then of its value).
        /// </summary>
        internal static bool ToGoo<T>(object data, out T goo) where T : class, IGH_Goo
        {
            goo = null;
            if (data == null)
                return true;
            if (data is T same)
            {
                goo = same;
                return true;
            }
            if (typeof(T) == typeof(IGH_Goo))
            {
                goo = (T)Wrap(data);
                return true;
            }
            if (data is IGH_Goo source && source.CastTo(out T cast) && cast != null)
            {
                goo = cast;
                return true;
            }
            var target = (T)Activator.CreateInstance(typeof(T));
            if (target.CastFrom(data) || data is IGH_Goo wrapped && target.CastFrom(wrapped.ScriptVariable()))
            {
                goo = target;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Goo as a value of type T: the goo itself, its CastTo, T's CastFrom when T is a goo type, or the goo's value.
        /// </summary>
        internal static bool FromGoo<T>(IGH_Goo goo, out T value)
        {
            value = default;
            if (goo is T same)
            {
                value = same;
                return true;
            }
            if (goo.CastTo(out T cast))
            {
                value = cast;
                return true;
            }
            Type type = typeof(T);
            if (typeof(IGH_Goo).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var target = (IGH_Goo)Activator.CreateInstance(type);
                if (target.CastFrom(goo))
                {
                    value = (T)target;
                    return true;
                }
            }
            if (goo.ScriptVariable() is T raw)
            {
                value = raw;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// A document: components and their wires. A solution solves the out-of-date objects in wire order, on a
    /// context that runs posted callbacks until no asynchronous operation is outstanding and nothing is out of date;
    /// an object that expires itself meanwhile is solved again together with what depends on it.
    /// </summary>
    public class GH_Document
    {
        /// <summary>The longest a solution may keep waiting for asynchronous work.</summary>
        private static readonly TimeSpan SolutionTimeout = TimeSpan.FromSeconds(120);
        private const int MaxPasses = 1000;

        private readonly List<GH_DocumentObject> objects = new List<GH_DocumentObject>();
        private readonly HashSet<GH_DocumentObject> expired = new HashSet<GH_DocumentObject>();
        private SolutionContext context;

        public string FilePath { get; set; }

        public bool AddObject(GH_DocumentObject docObject, bool update)
        {
            if (docObject == null || objects.Contains(docObject))
                return false;
            objects.Add(docObject);
            docObject.Document = this;
            lock (expired)
                expired.Add(docObject);
            if (update)
                NewSolution(false);
            return true;
        }

        internal void Expire(GH_DocumentObject docObject, bool recompute)
        {
            lock (expired)
                expired.Add(docObject);
            if (!recompute)
                return;
            if (context != null)
                context.Wake();
            else
                NewSolution(false);
        }

        /// <summary>Solves every out-of-date object (all of them with expireAllObjects) and waits for their asynchronous work.</summary>
        public void NewSolution(bool expireAllObjects)
        {
            if (context != null)
                return;
            if (expireAllObjects)
            {
                lock (expired)
                    expired.UnionWith(objects);
            }
            // Unlike Grasshopper, whose NewSolution returns once the objects are solved and leaves
            // async continuations to the UI thread's context, this stub swaps in its own
            // SynchronizationContext. It keeps running posted callbacks and re-solving expired
            // objects until no operation is outstanding. It stops sooner only after 1000 solve
            // passes or when 120 s have passed, and then writes a line to standard error. The
            // previous context comes back in the finally block.
            var previous = SynchronizationContext.Current;
            context = new SolutionContext();
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                var deadline = DateTime.UtcNow + SolutionTimeout;
                int passes = 0;
                while (true)
                {
                    if (HasExpired())
                    {
                        if (++passes > MaxPasses)
                        {
                            Console.Error.WriteLine("Solution stopped: objects keep expiring themselves.");
                            break;
                        }
                        SolvePass();
                        continue;
                    }
                    if (context.RunPosted())
                        continue;
                    if (context.Outstanding == 0)
                        break;
                    if (DateTime.UtcNow > deadline)
                    {
                        Console.Error.WriteLine($"Solution stopped: asynchronous work still running after {SolutionTimeout.TotalSeconds} s.");
                        break;
                    }
                    context.Wait(TimeSpan.FromMilliseconds(100));
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                context = null;
            }
        }

        private bool HasExpired()
        {
            lock (expired)
                return expired.Count > 0;
        }

        /// <summary>Solves the expired objects and everything downstream of them, each after its sources.</summary>
        private void SolvePass()
        {
            HashSet<GH_DocumentObject> dirty;
            lock (expired)
                dirty = new HashSet<GH_DocumentObject>(expired);
            foreach (var docObject in WireOrder())
            {
                if (!dirty.Contains(docObject) && !Upstream(docObject).Any(dirty.Contains))
                    continue;
                dirty.Add(docObject);
                lock (expired)
                    expired.Remove(docObject);
                docObject.Solve();
            }
        }

        private static IEnumerable<IGH_Param> InputsOf(GH_DocumentObject docObject) =>
            docObject is GH_Component component ? component.Params.Input : docObject is IGH_Param param ? new[] { param } : Enumerable.Empty<IGH_Param>();

        /// <summary>The objects that feed this one directly.</summary>
        private IEnumerable<GH_DocumentObject> Upstream(GH_DocumentObject docObject) =>
            InputsOf(docObject).SelectMany(p => p.Sources).Select(s => ((GH_DocumentObject)s).TopLevelObject).Where(o => o != docObject && objects.Contains(o)).Distinct();

        /// <summary>The objects in an order where each comes after the objects wired into it (insertion order otherwise).</summary>
        private List<GH_DocumentObject> WireOrder()
        {
            var order = new List<GH_DocumentObject>();
            var placed = new HashSet<GH_DocumentObject>();
            var remaining = new List<GH_DocumentObject>(objects);
            while (remaining.Count > 0)
            {
                var next = remaining.FirstOrDefault(o => Upstream(o).All(placed.Contains)) ?? remaining[0];
                remaining.Remove(next);
                placed.Add(next);
                order.Add(next);
            }
            return order;
        }
    }

    /// <summary>
    /// The synchronization context of a solution: posted callbacks queue up and run on the solving thread; it counts
    /// the asynchronous operations started on it (async void methods report theirs).
    /// </summary>
    internal sealed class SolutionContext : System.Threading.SynchronizationContext
    {
        private readonly Queue<(System.Threading.SendOrPostCallback Callback, object State)> queue = new Queue<(System.Threading.SendOrPostCallback, object)>();
        private readonly object gate = new object();
        private readonly System.Threading.Thread thread = System.Threading.Thread.CurrentThread;
        private int outstanding;

        internal int Outstanding => System.Threading.Volatile.Read(ref outstanding);

        public override void Post(System.Threading.SendOrPostCallback d, object state)
        {
            lock (gate)
            {
                queue.Enqueue((d, state));
                System.Threading.Monitor.PulseAll(gate);
            }
        }

        public override void Send(System.Threading.SendOrPostCallback d, object state)
        {
            if (System.Threading.Thread.CurrentThread == thread)
            {
                d(state);
                return;
            }
            using (var done = new System.Threading.ManualResetEventSlim())
            {
                Exception error = null;
                Post(s =>
                {
                    try { d(s); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                }, state);
                done.Wait();
                if (error != null)
                    throw new System.Reflection.TargetInvocationException(error);
            }
        }

        public override void OperationStarted() => System.Threading.Interlocked.Increment(ref outstanding);

        public override void OperationCompleted()
        {
            System.Threading.Interlocked.Decrement(ref outstanding);
            Wake();
        }

        public override System.Threading.SynchronizationContext CreateCopy() => this;

        internal void Wake()
        {
            lock (gate)
                System.Threading.Monitor.PulseAll(gate);
        }

        internal void Wait(TimeSpan timeout)
        {
            lock (gate)
            {
                if (queue.Count == 0)
                    System.Threading.Monitor.Wait(gate, timeout);
            }
        }

        /// <summary>Runs one queued callback; false when none is queued.</summary>
        internal bool RunPosted()
        {
            (System.Threading.SendOrPostCallback Callback, object State) work;
            lock (gate)
            {
                if (queue.Count == 0)
                    return false;
                work = queue.Dequeue();
            }
            try
            {
                work.Callback(work.State);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Unhandled exception in a posted callback: " + ex);
            }
            return true;
        }
    }
}

// Namespaces the plug-in imports without using a type from them.
namespace Grasshopper.GUI { public static class GuiNamespace { } }
namespace Grasshopper.GUI.Base { public static class GuiBaseNamespace { } }
namespace Grasshopper.GUI.Canvas { public static class CanvasNamespace { } }
namespace Grasshopper.Kernel.Special { public static class SpecialNamespace { } }
namespace Grasshopper.Kernel.Exceptions { public static class ExceptionsNamespace { } }
namespace Grasshopper.Kernel.Geometry { public static class GeometryNamespace { } }
