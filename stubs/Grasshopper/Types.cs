// Stand-in for the host program's data types (Grasshopper.Kernel.Types, .Parameters, .Data): the
// goo wrappers, the parameter kinds and the data structures the plug-in (002) uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;
using Rhino.Display;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public interface IGH_Goo
    {
        bool IsValid { get; }
        string TypeName { get; }
        string TypeDescription { get; }
        IGH_Goo Duplicate();
        object ScriptVariable();
        bool Write(GH_IWriter writer);
        bool Read(GH_IReader reader);
    }

    public abstract class GH_Goo<T> : IGH_Goo
    {
        protected T m_value;
        protected GH_Goo() { }
        protected GH_Goo(T value) { m_value = value; }
        public virtual T Value { get => m_value; set => m_value = value; }
        public abstract bool IsValid { get; }
        public abstract string TypeName { get; }
        public abstract string TypeDescription { get; }
        public abstract IGH_Goo Duplicate();
        public abstract override string ToString();
        public virtual object ScriptVariable() => Value;
        public virtual bool Write(GH_IWriter writer) => true;
        public virtual bool Read(GH_IReader reader) => true;
    }

    public interface IGH_GeometricGoo : IGH_Goo
    {
        BoundingBox Boundingbox { get; }
    }

    public abstract class GH_GeometricGoo<T> : GH_Goo<T>, IGH_GeometricGoo
    {
        protected GH_GeometricGoo() { }
        protected GH_GeometricGoo(T value) : base(value) { }
        public abstract BoundingBox Boundingbox { get; }
    }

    /// <summary>Simple goo for the primitive types.</summary>
    public abstract class GH_Simple<T> : GH_Goo<T>
    {
        protected GH_Simple() { }
        protected GH_Simple(T value) : base(value) { }
        public override bool IsValid => true;
        /// <summary>
        /// Type names here are the .NET names, so GH_Number reports "Double" and GH_Integer
        /// "Int32". Grasshopper's own goo report names such as "Number" and "Integer".
        /// </summary>
        public override string TypeName => typeof(T).Name;
        public override string TypeDescription => typeof(T).Name;
        public override string ToString() => Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    public class GH_Number : GH_Simple<double>
    {
        public GH_Number() { }
        public GH_Number(double value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Number(Value);
    }
    public class GH_Integer : GH_Simple<int>
    {
        public GH_Integer() { }
        public GH_Integer(int value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Integer(Value);
    }
    public class GH_Boolean : GH_Simple<bool>
    {
        public GH_Boolean() { }
        public GH_Boolean(bool value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Boolean(Value);
    }
    public class GH_String : GH_Simple<string>
    {
        public GH_String() { }
        public GH_String(string value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_String(Value);
    }
    public class GH_Colour : GH_Simple<Color>
    {
        public GH_Colour() { }
        public GH_Colour(Color value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Colour(Value);
    }
    public class GH_Transform : GH_Simple<Transform>
    {
        public GH_Transform() { }
        public GH_Transform(Transform value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Transform(Value);
    }
    public class GH_Vector : GH_Simple<Vector3d>
    {
        public GH_Vector() { }
        public GH_Vector(Vector3d value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_Vector(Value);
    }
    /// <summary>Any other object.</summary>
    public class GH_ObjectWrapper : GH_Simple<object>
    {
        public GH_ObjectWrapper() { }
        public GH_ObjectWrapper(object value) : base(value) { }
        public override IGH_Goo Duplicate() => new GH_ObjectWrapper(Value);
    }

    public class GH_Plane : GH_GeometricGoo<Plane>, IGH_PreviewData
    {
        public GH_Plane() { }
        public GH_Plane(Plane value) : base(value) { }
        public override bool IsValid => Value.IsValid;
        public override string TypeName => "Plane";
        public override string TypeDescription => "A plane";
        public override IGH_Goo Duplicate() => new GH_Plane(Value);
        public override string ToString() => $"O({Value.Origin}) Z({Value.ZAxis})";
        public override BoundingBox Boundingbox => new BoundingBox(new[] { Value.Origin });
        public BoundingBox ClippingBox => Boundingbox;
        public void DrawViewportWires(GH_PreviewWireArgs args) =>
            args.Pipeline.DrawPolyline(new[] { Value.Origin, Value.Origin + Value.XAxis, Value.Origin, Value.Origin + Value.YAxis }, args.Color);
        public void DrawViewportMeshes(GH_PreviewMeshArgs args) { }
    }

    public class GH_Point : GH_GeometricGoo<Point3d>, IGH_PreviewData
    {
        public GH_Point() { }
        public GH_Point(Point3d value) : base(value) { }
        public override bool IsValid => true;
        public override string TypeName => "Point";
        public override string TypeDescription => "A point";
        public override IGH_Goo Duplicate() => new GH_Point(Value);
        public override string ToString() => Value.ToString();
        public override BoundingBox Boundingbox => new BoundingBox(new[] { Value });
        public BoundingBox ClippingBox => Boundingbox;
        public void DrawViewportWires(GH_PreviewWireArgs args) => args.Pipeline.DrawPolyline(new[] { Value }, args.Color);
        public void DrawViewportMeshes(GH_PreviewMeshArgs args) { }
    }

    public class GH_Line : GH_GeometricGoo<Line>, IGH_PreviewData
    {
        public GH_Line() { }
        public GH_Line(Line value) : base(value) { }
        public override bool IsValid => Value.Length > 0;
        public override string TypeName => "Line";
        public override string TypeDescription => "A line";
        public override IGH_Goo Duplicate() => new GH_Line(Value);
        public override string ToString() => $"{Value.From} - {Value.To}";
        public override BoundingBox Boundingbox => new BoundingBox(new[] { Value.From, Value.To });
        public BoundingBox ClippingBox => Boundingbox;
        public void DrawViewportWires(GH_PreviewWireArgs args) => args.Pipeline.DrawPolyline(new[] { Value.From, Value.To }, args.Color, args.Thickness);
        public void DrawViewportMeshes(GH_PreviewMeshArgs args) { }
    }

    public class GH_Curve : GH_GeometricGoo<Curve>, IGH_PreviewData
    {
        public GH_Curve() { }
        public GH_Curve(Curve value) : base(value) { }
        public override bool IsValid => Value != null;
        public override string TypeName => "Curve";
        public override string TypeDescription => "A curve";
        public override IGH_Goo Duplicate() => new GH_Curve(Value);
        public override string ToString() => "Curve";
        public override BoundingBox Boundingbox => Value?.GetBoundingBox(true) ?? BoundingBox.Empty;
        public BoundingBox ClippingBox => Boundingbox;
        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            // Only PolylineCurve values are drawn in this stub, and other curves draw nothing.
            // Grasshopper's curve goo draws any curve in the viewport.
            if (Value is PolylineCurve p) args.Pipeline.DrawPolyline(p.Points, args.Color, args.Thickness);
        }
        public void DrawViewportMeshes(GH_PreviewMeshArgs args) { }
    }

    public class GH_Mesh : GH_GeometricGoo<Mesh>, IGH_PreviewData
    {
        public GH_Mesh() { }
        public GH_Mesh(Mesh value) : base(value) { }
        public override bool IsValid => Value != null;
        public override string TypeName => "Mesh";
        public override string TypeDescription => "A mesh";
        public override IGH_Goo Duplicate() => new GH_Mesh(Value?.DuplicateMesh());
        public override string ToString() => $"Mesh (V:{Value?.Vertices.Count} F:{Value?.Faces.Count})";
        public override BoundingBox Boundingbox => Value?.GetBoundingBox(true) ?? BoundingBox.Empty;
        public BoundingBox ClippingBox => Boundingbox;
        public void DrawViewportWires(GH_PreviewWireArgs args) { }
        public void DrawViewportMeshes(GH_PreviewMeshArgs args) => args.Pipeline.DrawMeshShaded(Value, args.Material);
    }

    /// <summary>Several geometries handled as one.</summary>
    public class GH_GeometryGroup : GH_GeometricGoo<object>
    {
        public List<IGH_GeometricGoo> Objects { get; } = new List<IGH_GeometricGoo>();
        public override bool IsValid => Objects.Count > 0;
        public override string TypeName => "Group";
        public override string TypeDescription => "A group of geometry";
        public override IGH_Goo Duplicate() { var g = new GH_GeometryGroup(); g.Objects.AddRange(Objects); return g; }
        public override string ToString() => $"Group ({Objects.Count})";
        public override BoundingBox Boundingbox
        {
            get { var b = BoundingBox.Empty; foreach (var o in Objects) b.Union(o.Boundingbox); return b; }
        }
    }

    public static class GH_Material
    {
        public static DisplayMaterial CreateStandardMaterial(Color colour) => new DisplayMaterial(colour) { Transparency = 1 - colour.A / 255.0 };
    }
}

namespace Grasshopper.Kernel
{
    using Grasshopper.Kernel.Types;

    /// <summary>Wrapping plain values into goo and reading goo back into the types components ask for.</summary>
    public static class GH_GooConvert
    {
        public static IGH_Goo Wrap(object value)
        {
            switch (value)
            {
                case null: return null;
                case IGH_Goo g: return g;
                case double d: return new GH_Number(d);
                case float f: return new GH_Number(f);
                case int i: return new GH_Integer(i);
                case bool b: return new GH_Boolean(b);
                case string s: return new GH_String(s);
                case Plane p: return new GH_Plane(p);
                case Point3d p: return new GH_Point(p);
                case Vector3d v: return new GH_Vector(v);
                case Line l: return new GH_Line(l);
                case Mesh m: return new GH_Mesh(m);
                case Curve c: return new GH_Curve(c);
                case Color c: return new GH_Colour(c);
                case Transform t: return new GH_Transform(t);
                default: return new GH_ObjectWrapper(value);
            }
        }

        /// <summary>value as goo of type T (plain values are wrapped, numbers converted); null when it does not fit.</summary>
        public static T To<T>(object value) where T : class, IGH_Goo
        {
            var goo = Wrap(value);
            if (goo is T t) return t;
            if (typeof(T) == typeof(IGH_Goo)) return (T)goo;
            object inner = goo?.ScriptVariable();
            if (typeof(T) == typeof(GH_Number) && TryCast(inner, out double d)) return (T)(IGH_Goo)new GH_Number(d);
            if (typeof(T) == typeof(GH_Integer) && TryCast(inner, out int i)) return (T)(IGH_Goo)new GH_Integer(i);
            if (typeof(T) == typeof(GH_String) && inner != null) return (T)(IGH_Goo)new GH_String(Convert.ToString(inner, CultureInfo.InvariantCulture));
            if (typeof(T) == typeof(GH_Boolean) && TryCast(inner, out bool b)) return (T)(IGH_Goo)new GH_Boolean(b);
            // a goo whose value type has a constructor T(value), e.g. GH_PRCNumber from a number
            var ctor = typeof(T).GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsInstanceOfType(goo));
            if (ctor != null) return (T)ctor.Invoke(new object[] { goo });
            return null;
        }

        /// <summary>Reads an item as T: the goo itself, its value, or a numeric/text conversion of it.</summary>
        public static bool TryCast<T>(object item, out T value)
        {
            value = default(T);
            if (item == null) return false;
            if (item is T direct) { value = direct; return true; }
            object inner = item is IGH_Goo g ? g.ScriptVariable() : item;
            if (inner is T v) { value = v; return true; }
            try
            {
                if (typeof(IGH_Goo).IsAssignableFrom(typeof(T)))
                {
                    var ctor = typeof(T).GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsInstanceOfType(item));
                    if (ctor != null) { value = (T)ctor.Invoke(new[] { item }); return true; }
                    return false;
                }
                if (inner is IConvertible && (typeof(T) == typeof(double) || typeof(T) == typeof(int) || typeof(T) == typeof(bool) || typeof(T) == typeof(string) || typeof(T) == typeof(float)))
                {
                    if (typeof(T) == typeof(int) && inner is double dd) { value = (T)(object)(int)Math.Round(dd); return true; }
                    value = (T)Convert.ChangeType(inner, typeof(T), CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception) { }
            return false;
        }
    }
}

namespace Grasshopper.Kernel.Parameters
{
    using Grasshopper.Kernel.Types;

    public abstract class Param_Simple<T> : GH_PersistentParam<T> where T : class, IGH_Goo
    {
        protected Param_Simple(string name) : base(name, name, name, "Params", "Primitive") { }
        /// <summary>
        /// In this stub both prompts cancel at once. In Grasshopper, a persistent parameter's
        /// set-one and set-multiple menu items ask the user for values.
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref T value) => GH_GetterResult.cancel;
        protected override GH_GetterResult Prompt_Plural(ref List<T> values) => GH_GetterResult.cancel;
    }

    public class Param_Number : Param_Simple<GH_Number> { public Param_Number() : base("Number") { } public override Guid ComponentGuid => new Guid("3e8ca6be-fda8-4aaf-b5c0-3c54c8bb7312"); }
    public class Param_Integer : Param_Simple<GH_Integer> { public Param_Integer() : base("Integer") { } public override Guid ComponentGuid => new Guid("2e3ab970-8545-46bb-836c-1c11e5610bce"); }
    public class Param_Boolean : Param_Simple<GH_Boolean> { public Param_Boolean() : base("Boolean") { } public override Guid ComponentGuid => new Guid("cb95db89-6165-43b6-9c41-5702bc5bf137"); }
    public class Param_String : Param_Simple<GH_String> { public Param_String() : base("Text") { } public override Guid ComponentGuid => new Guid("3581f42a-9592-4549-bd6b-1c0fc39d067b"); }
    public class Param_Plane : Param_Simple<GH_Plane> { public Param_Plane() : base("Plane") { } public override Guid ComponentGuid => new Guid("4f8984c4-7c7a-4d69-b0a2-183cbb330d20"); }
    public class Param_Point : Param_Simple<GH_Point> { public Param_Point() : base("Point") { } public override Guid ComponentGuid => new Guid("fbac3e32-f100-4292-8692-77240a42fd1a"); }
    public class Param_Vector : Param_Simple<GH_Vector> { public Param_Vector() : base("Vector") { } public override Guid ComponentGuid => new Guid("16ef3e75-e315-4899-b531-d3166b42dac9"); }
    public class Param_Mesh : Param_Simple<GH_Mesh> { public Param_Mesh() : base("Mesh") { } public override Guid ComponentGuid => new Guid("1e936df3-0eea-4246-8549-514cb8862b7a"); }
    public class Param_Curve : Param_Simple<GH_Curve> { public Param_Curve() : base("Curve") { } public override Guid ComponentGuid => new Guid("d5967b9f-e8ee-436b-a8ad-29fdcecf32d5"); }
    public class Param_Transform : Param_Simple<GH_Transform> { public Param_Transform() : base("Transform") { } public override Guid ComponentGuid => new Guid("ca9f5f7c-6a55-4c16-b2e4-0a0cbab8ee39"); }
    public class Param_Geometry : Param_Simple<IGH_GeometricGoo> { public Param_Geometry() : base("Geometry") { } public override Guid ComponentGuid => new Guid("ac2bc2cb-70fb-4dd5-9c78-7e1ea97fe278"); }
    public class Param_Group : Param_Simple<GH_GeometryGroup> { public Param_Group() : base("Group") { } public override Guid ComponentGuid => new Guid("b0851fc0-ab55-4d4b-8b2b-e8d6c2f6c8a1"); }
    public class Param_GenericObject : Param_Simple<IGH_Goo> { public Param_GenericObject() : base("Data") { } public override Guid ComponentGuid => new Guid("8ec86459-bf01-4409-baee-174d0d2b13d0"); }
}

namespace Grasshopper.Kernel.Data
{
    using Grasshopper.Kernel.Types;

    /// <summary>The address of a branch, e.g. {0;2}.</summary>
    public class GH_Path : IComparable<GH_Path>
    {
        public GH_Path(params int[] indices) { Indices = indices.Length == 0 ? new[] { 0 } : indices.ToArray(); }
        public GH_Path(GH_Path other) { Indices = other.Indices.ToArray(); }
        public int[] Indices { get; }
        public GH_Path AppendElement(int index) => new GH_Path(Indices.Concat(new[] { index }).ToArray());
        public int CompareTo(GH_Path other)
        {
            for (int i = 0; i < Math.Min(Indices.Length, other.Indices.Length); i++)
                if (Indices[i] != other.Indices[i]) return Indices[i].CompareTo(other.Indices[i]);
            return Indices.Length.CompareTo(other.Indices.Length);
        }
        public override bool Equals(object obj) => obj is GH_Path p && CompareTo(p) == 0;
        public override int GetHashCode() => Indices.Aggregate(17, (h, i) => h * 31 + i);
        public override string ToString() => "{" + string.Join(";", Indices) + "}";
    }

    public interface IGH_Structure
    {
        int DataCount { get; }
        IEnumerable<(GH_Path path, object item)> AllItems();
    }

    public interface IGH_DataTree
    {
        IEnumerable<(GH_Path path, IEnumerable items)> Items();
    }

    public class GH_Structure<T> : IGH_Structure where T : IGH_Goo
    {
        readonly SortedDictionary<GH_Path, List<T>> branches = new SortedDictionary<GH_Path, List<T>>();
        public void Append(T item, GH_Path path) => Branch(path).Add(item);
        public void AppendRange(IEnumerable<T> items, GH_Path path) => Branch(path).AddRange(items);
        List<T> Branch(GH_Path path)
        {
            if (!branches.TryGetValue(path, out var b)) branches[path] = b = new List<T>();
            return b;
        }
        public IList<List<T>> Branches => branches.Values.ToList();
        public IList<GH_Path> Paths => branches.Keys.ToList();
        public int DataCount => branches.Values.Sum(b => b.Count);
        public void Clear() => branches.Clear();
        public List<T> FlattenData() => branches.Values.SelectMany(b => b).ToList();
        public IEnumerable<(GH_Path path, object item)> AllItems() => branches.SelectMany(kv => kv.Value.Select(v => (kv.Key, (object)v)));
    }
}
