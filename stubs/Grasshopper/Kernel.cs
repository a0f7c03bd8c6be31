// Stand-in for the host program (the Grasshopper kernel): the base classes and services that the
// plug-in (002) derives from or calls, written from its calls. GH_Document holds components, wires
// an output to an input (AddSource) and solves in dependency order: it collects each input's data
// (from its sources, else its persistent data), calls SolveInstance once per item or list as the
// access modes say, publishes the outputs and keeps the runtime messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;

namespace Grasshopper
{
    public static class Instances
    {
        public static Kernel.GH_ComponentServer ComponentServer { get; } = new Kernel.GH_ComponentServer();
        /// <summary>The canvas the user works on; the stand-in has one, showing the last document created.</summary>
        public static GH_Canvas ActiveCanvas { get; } = new GH_Canvas();
    }

    public static class CentralSettings
    {
        public static bool PreviewMeshEdges { get; set; } = true;
    }

    /// <summary>A tree of values by path.</summary>
    public class DataTree<T> : Kernel.Data.IGH_DataTree
    {
        readonly SortedDictionary<GH_Path, List<T>> branches = new SortedDictionary<GH_Path, List<T>>();
        public void Add(T item, GH_Path path) => Branch(path).Add(item);
        public void AddRange(IEnumerable<T> items, GH_Path path) => Branch(path).AddRange(items);
        List<T> Branch(GH_Path path)
        {
            if (!branches.TryGetValue(path, out var b)) branches[path] = b = new List<T>();
            return b;
        }
        public int BranchCount => branches.Count;
        public IList<GH_Path> Paths => branches.Keys.ToList();
        public List<T> Branch(int index) => branches.Values.ElementAt(index);
        public IEnumerable<(GH_Path path, IEnumerable items)> Items() => branches.Select(kv => (kv.Key, (IEnumerable)kv.Value));
    }
}

namespace Grasshopper.Kernel
{
    public enum GH_Exposure { hidden = -1, primary = 2, secondary = 4, tertiary = 8, quarternary = 16, quinary = 32, senary = 64, septenary = 128, obscure = 65536 }
    public enum GH_ParamAccess { item, list, tree }
    public enum GH_RuntimeMessageLevel { Blank, Remark, Warning, Error }
    public enum GH_GetterResult { success, cancel, accept }
    public enum GH_LoadingInstruction { Proceed, Abort }
    public enum GH_ParameterSide { Input, Output }
    public enum GH_ProcessStep { Process, PostProcess }

    public interface IGH_InstanceDescription
    {
        string Name { get; set; }
        string NickName { get; set; }
        string Description { get; set; }
        string Category { get; set; }
        string SubCategory { get; set; }
        Guid InstanceGuid { get; }
    }

    public abstract class GH_InstanceDescription : IGH_InstanceDescription
    {
        protected GH_InstanceDescription() { }
        protected GH_InstanceDescription(string name, string nickname, string description, string category, string subCategory)
        {
            Name = name; NickName = nickname; Description = description; Category = category; SubCategory = subCategory;
        }
        public string Name { get; set; }
        public string NickName { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public Guid InstanceGuid { get; } = Guid.NewGuid();
    }

    public interface IGH_DocumentObject : IGH_InstanceDescription
    {
        Guid ComponentGuid { get; }
        GH_Exposure Exposure { get; }
        IGH_Attributes Attributes { get; }
        Bitmap Icon_24x24 { get; }
        void ExpireSolution(bool recompute);
        GH_Document OnPingDocument();
        bool Write(GH_IWriter writer);
        bool Read(GH_IReader reader);
    }

    public interface IGH_ActiveObject : IGH_DocumentObject
    {
        bool Locked { get; set; }
        IList<string> RuntimeMessages(GH_RuntimeMessageLevel level);
    }

    public interface IGH_Attributes
    {
        RectangleF Bounds { get; set; }
        bool Selected { get; set; }
        IGH_DocumentObject DocObject { get; }
        void ExpireLayout();
    }

    public abstract class GH_DocumentObject : GH_InstanceDescription, IGH_DocumentObject
    {
        protected GH_DocumentObject(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory) { }

        public abstract Guid ComponentGuid { get; }
        public virtual GH_Exposure Exposure => GH_Exposure.primary;
        protected virtual Bitmap Icon => null;
        public Bitmap Icon_24x24 => Icon;

        protected IGH_Attributes m_attributes;
        public IGH_Attributes Attributes
        {
            get { if (m_attributes == null) CreateAttributes(); return m_attributes; }
            set { m_attributes = value; }
        }
        public abstract void CreateAttributes();

        internal GH_Document document;
        public GH_Document OnPingDocument() => document;

        /// <summary>Marks this object (and what depends on it) for the next solution, and runs it when recompute is set.</summary>
        public void ExpireSolution(bool recompute)
        {
            document?.Expire(this);
            if (recompute) document?.NewSolution(false);
        }

        public virtual bool Write(GH_IWriter writer) { writer.SetString("Name", Name); writer.SetString("NickName", NickName); return true; }
        public virtual bool Read(GH_IReader reader)
        {
            if (reader.ItemExists("NickName")) NickName = reader.GetString("NickName");
            return true;
        }

        public virtual void AppendAdditionalMenuItems(ToolStripDropDown menu) { }

        /// <summary>The object's context menu, as the canvas builds it.</summary>
        public bool AppendMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, Name);
            Menu_AppendSeparator(menu);
            AppendAdditionalMenuItems(menu);
            return true;
        }

        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text) => Menu_AppendItem(menu, text, null, null, true, false);
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click) => Menu_AppendItem(menu, text, click, null, true, false);
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, Image icon) => Menu_AppendItem(menu, text, click, icon, true, false);
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, Image icon, bool enabled, bool @checked)
        {
            var item = new ToolStripMenuItem(text, icon, click) { Enabled = enabled, Checked = @checked };
            menu.Items.Add(item);
            return item;
        }
        public static ToolStripSeparator Menu_AppendSeparator(ToolStrip menu)
        {
            var sep = new ToolStripSeparator();
            menu.Items.Add(sep);
            return sep;
        }
        public static GH_MenuTextBox Menu_AppendTextItem(ToolStrip menu, string text, GH_MenuTextBox.KeyDownEventHandler keydown, GH_MenuTextBox.TextChangedEventHandler textchanged, bool enabled)
        {
            var box = new GH_MenuTextBox(text, keydown, textchanged) { Enabled = enabled };
            menu.Items.Add(box.Host);
            return box;
        }
    }

    public abstract class GH_ActiveObject : GH_DocumentObject, IGH_ActiveObject
    {
        protected GH_ActiveObject(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory) { }

        public bool Locked { get; set; }
        readonly List<(GH_RuntimeMessageLevel level, string text)> messages = new List<(GH_RuntimeMessageLevel, string)>();
        public void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text) => messages.Add((level, text));
        public IList<string> RuntimeMessages(GH_RuntimeMessageLevel level) => messages.Where(m => m.level == level).Select(m => m.text).ToList();
        public GH_RuntimeMessageLevel RuntimeMessageLevel => messages.Count == 0 ? GH_RuntimeMessageLevel.Blank : messages.Max(m => m.level);
        public void ClearRuntimeMessages() => messages.Clear();
        public virtual void ClearData() => ClearRuntimeMessages();
        public virtual void AddedToDocument(GH_Document document) { }
        public virtual void RemovedFromDocument(GH_Document document) { }
    }

    public class GH_ComponentServer
    {
        public Dictionary<string, string> ShortNames { get; } = new Dictionary<string, string>();
        public Dictionary<string, char> SymbolNames { get; } = new Dictionary<string, char>();
        public Dictionary<string, Bitmap> Icons { get; } = new Dictionary<string, Bitmap>();
        public void AddCategoryShortName(string category, string shortname) => ShortNames[category] = shortname;
        public void AddCategorySymbolName(string category, char symbol) => SymbolNames[category] = symbol;
        public void AddCategoryIcon(string category, Bitmap icon) => Icons[category] = icon;
    }

    public abstract class GH_AssemblyInfo
    {
        public virtual string Name => "";
        public virtual Bitmap Icon => null;
        public virtual string Description => "";
        public virtual Guid Id => Guid.Empty;
        public virtual string AuthorName => "";
        public virtual string AuthorContact => "";
        public virtual string Version => "";
        public virtual string AssemblyVersion => "";
    }

    public abstract class GH_AssemblyPriority
    {
        public abstract GH_LoadingInstruction PriorityLoad();
    }

    public static class GH_Convert
    {
        public static Rectangle ToRectangle(RectangleF r) => Rectangle.Round(r);
    }

    public interface IGH_PreviewArgs
    {
        DisplayPipeline Display { get; }
        RhinoViewport Viewport { get; }
        int DefaultCurveThickness { get; }
        Color WireColour { get; }
        Color WireColour_Selected { get; }
        DisplayMaterial ShadeMaterial { get; }
        DisplayMaterial ShadeMaterial_Selected { get; }
        MeshingParameters MeshingParameters { get; }
    }

    /// <summary>The preview arguments the document hands to components when it draws.</summary>
    public class GH_PreviewArgs : IGH_PreviewArgs
    {
        public DisplayPipeline Display { get; } = new DisplayPipeline();
        public RhinoViewport Viewport { get; } = new RhinoViewport();
        public int DefaultCurveThickness => 2;
        public Color WireColour => Color.FromArgb(150, 0, 0);
        public Color WireColour_Selected => Color.FromArgb(0, 150, 0);
        public DisplayMaterial ShadeMaterial { get; } = new DisplayMaterial(Color.FromArgb(150, 0, 0));
        public DisplayMaterial ShadeMaterial_Selected { get; } = new DisplayMaterial(Color.FromArgb(0, 150, 0));
        public MeshingParameters MeshingParameters { get; } = new MeshingParameters();
    }

    public class GH_PreviewWireArgs
    {
        public GH_PreviewWireArgs(RhinoViewport viewport, DisplayPipeline pipeline, Color color, int thickness)
        {
            Viewport = viewport; Pipeline = pipeline; Color = color; Thickness = thickness;
        }
        public RhinoViewport Viewport { get; }
        public DisplayPipeline Pipeline { get; }
        public Color Color { get; }
        public int Thickness { get; }
    }

    public class GH_PreviewMeshArgs
    {
        public GH_PreviewMeshArgs(RhinoViewport viewport, DisplayPipeline pipeline, DisplayMaterial material, MeshingParameters meshing)
        {
            Viewport = viewport; Pipeline = pipeline; Material = material; MeshingParameters = meshing;
        }
        public RhinoViewport Viewport { get; }
        public DisplayPipeline Pipeline { get; }
        public DisplayMaterial Material { get; }
        public MeshingParameters MeshingParameters { get; }
    }

    public interface IGH_PreviewData
    {
        BoundingBox ClippingBox { get; }
        void DrawViewportWires(GH_PreviewWireArgs args);
        void DrawViewportMeshes(GH_PreviewMeshArgs args);
    }
}
