// Stand-in for the CAD host's geometry API (RhinoCommon's Rhino.Geometry), which cannot be had
// here: only the types and members the plug-in (002) uses, written from its calls. Points, vectors,
// planes and transforms do real maths; meshes and curves hold their data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino
{
    public static class RhinoMath
    {
        public static double ToRadians(double degrees) => degrees * Math.PI / 180;
        public static double ToDegrees(double radians) => radians * 180 / Math.PI;
    }
}


namespace Rhino.Geometry
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public static Point3d Origin => new Point3d(0, 0, 0);
        public static Vector3d Subtract(Point3d a, Point3d b) => a - b;
        public double DistanceTo(Point3d p) => (this - p).Length;
        public void Transform(Transform xf) => this = xf * this;
        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator *(Point3d p, double f) => new Point3d(p.X * f, p.Y * f, p.Z * f);
        public static implicit operator Point3d(Point3f p) => new Point3d(p.X, p.Y, p.Z);
        public override string ToString() => FormattableString.Invariant($"{X},{Y},{Z}");
    }

    public struct Point3f
    {
        public Point3f(float x, float y, float z) { X = x; Y = y; Z = z; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Vector3d(Vector3d v) { X = v.X; Y = v.Y; Z = v.Z; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public static Vector3d Zero => new Vector3d(0, 0, 0);
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public bool Unitize()
        {
            double l = Length;
            if (l == 0) return false;
            X /= l; Y /= l; Z /= l;
            return true;
        }
        public bool Reverse() { X = -X; Y = -Y; Z = -Z; return true; }
        public static Vector3d CrossProduct(Vector3d a, Vector3d b) => new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        /// <summary>Angle from a to b projected into the plane, counter-clockwise about its normal, 0..2pi.</summary>
        public static double VectorAngle(Vector3d a, Vector3d b, Plane plane)
        {
            Vector3d n = plane.ZAxis;
            Vector3d pa = a - n * (a * n), pb = b - n * (b * n);
            double angle = Math.Atan2(CrossProduct(pa, pb) * n, pa * pb);
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }
        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d a) => new Vector3d(-a.X, -a.Y, -a.Z);
        public static Vector3d operator *(Vector3d a, double f) => new Vector3d(a.X * f, a.Y * f, a.Z * f);
        public static Vector3d operator *(double f, Vector3d a) => a * f;
        public static double operator *(Vector3d a, Vector3d b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3d operator /(Vector3d a, double f) => new Vector3d(a.X / f, a.Y / f, a.Z / f);
        public override string ToString() => FormattableString.Invariant($"{X},{Y},{Z}");
    }

    public struct Plane
    {
        public Point3d Origin { get; set; }
        public Vector3d XAxis { get; set; }
        public Vector3d YAxis { get; set; }
        public Vector3d ZAxis { get; set; }

        /// <summary>X unitized, Y made perpendicular within the X,Y plane.</summary>
        public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
        {
            Vector3d x = xDirection; x.Unitize();
            Vector3d z = Vector3d.CrossProduct(x, yDirection); z.Unitize();
            Origin = origin; XAxis = x; ZAxis = z; YAxis = Vector3d.CrossProduct(z, x);
        }

        /// <summary>A plane with the given normal; X is chosen perpendicular to it.</summary>
        public Plane(Point3d origin, Vector3d normal)
        {
            Vector3d z = normal; z.Unitize();
            Vector3d helper = Math.Abs(z.X) < 0.9 ? Vector3d.XAxis : Vector3d.YAxis;
            Vector3d x = helper - z * (helper * z); x.Unitize();
            Origin = origin; XAxis = x; ZAxis = z; YAxis = Vector3d.CrossProduct(z, x);
        }

        public static Plane WorldXY => new Plane(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis);
        public double OriginX { get => Origin.X; set => Origin = new Point3d(value, Origin.Y, Origin.Z); }
        public double OriginY { get => Origin.Y; set => Origin = new Point3d(Origin.X, value, Origin.Z); }
        public double OriginZ { get => Origin.Z; set => Origin = new Point3d(Origin.X, Origin.Y, value); }
        public Vector3d Normal => ZAxis;
        /// <summary>
        /// This checks only axis lengths over 0.5 and a non-NaN origin; RhinoCommon also requires
        /// unit, mutually perpendicular axes.
        /// </summary>
        public bool IsValid => XAxis.Length > 0.5 && YAxis.Length > 0.5 && !double.IsNaN(Origin.X + Origin.Y + Origin.Z);

        /// <summary>Rotates the plane about an axis through its origin.</summary>
        public bool Rotate(double angle, Vector3d axis)
        {
            var r = Geometry.Transform.Rotation(angle, axis, Origin);
            XAxis = r.TransformVector(XAxis); YAxis = r.TransformVector(YAxis); ZAxis = r.TransformVector(ZAxis);
            return true;
        }

        public bool Transform(Transform xf)
        {
            Point3d o = xf * Origin;
            var p = new Plane(o, (xf * (Origin + XAxis)) - o, (xf * (Origin + YAxis)) - o);
            this = p;
            return true;
        }
    }

    /// <summary>A 4x4 matrix acting on column vectors.</summary>
    public struct Transform
    {
        public double M00 { get; set; } public double M01 { get; set; } public double M02 { get; set; } public double M03 { get; set; }
        public double M10 { get; set; } public double M11 { get; set; } public double M12 { get; set; } public double M13 { get; set; }
        public double M20 { get; set; } public double M21 { get; set; } public double M22 { get; set; } public double M23 { get; set; }
        public double M30 { get; set; } public double M31 { get; set; } public double M32 { get; set; } public double M33 { get; set; }

        public static Transform Identity => new Transform { M00 = 1, M11 = 1, M22 = 1, M33 = 1 };

        public double this[int row, int col]
        {
            get => new[] { M00, M01, M02, M03, M10, M11, M12, M13, M20, M21, M22, M23, M30, M31, M32, M33 }[row * 4 + col];
            // An out-of-range row or column still writes some entry here, M33 for any sum past 14,
            // where RhinoCommon throws.
            set
            {
                switch (row * 4 + col)
                {
                    case 0: M00 = value; break; case 1: M01 = value; break; case 2: M02 = value; break; case 3: M03 = value; break;
                    case 4: M10 = value; break; case 5: M11 = value; break; case 6: M12 = value; break; case 7: M13 = value; break;
                    case 8: M20 = value; break; case 9: M21 = value; break; case 10: M22 = value; break; case 11: M23 = value; break;
                    case 12: M30 = value; break; case 13: M31 = value; break; case 14: M32 = value; break; default: M33 = value; break;
                }
            }
        }

        static Transform Frame(Plane p) => new Transform
        {
            M00 = p.XAxis.X, M01 = p.YAxis.X, M02 = p.ZAxis.X, M03 = p.Origin.X,
            M10 = p.XAxis.Y, M11 = p.YAxis.Y, M12 = p.ZAxis.Y, M13 = p.Origin.Y,
            M20 = p.XAxis.Z, M21 = p.YAxis.Z, M22 = p.ZAxis.Z, M23 = p.Origin.Z,
            M33 = 1
        };

        /// <summary>Moves geometry so that plane0 lands on plane1.</summary>
        public static Transform PlaneToPlane(Plane plane0, Plane plane1)
        {
            Transform f0 = Frame(plane0);
            var inv = new Transform
            {
                M00 = f0.M00, M01 = f0.M10, M02 = f0.M20, M10 = f0.M01, M11 = f0.M11, M12 = f0.M21, M20 = f0.M02, M21 = f0.M12, M22 = f0.M22, M33 = 1
            };
            inv.M03 = -(inv.M00 * f0.M03 + inv.M01 * f0.M13 + inv.M02 * f0.M23);
            inv.M13 = -(inv.M10 * f0.M03 + inv.M11 * f0.M13 + inv.M12 * f0.M23);
            inv.M23 = -(inv.M20 * f0.M03 + inv.M21 * f0.M13 + inv.M22 * f0.M23);
            return Frame(plane1) * inv;
        }

        public static Transform Rotation(double angle, Vector3d axis, Point3d center)
        {
            axis.Unitize();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            var r = new Transform
            {
                M00 = t * axis.X * axis.X + c, M01 = t * axis.X * axis.Y - s * axis.Z, M02 = t * axis.X * axis.Z + s * axis.Y,
                M10 = t * axis.X * axis.Y + s * axis.Z, M11 = t * axis.Y * axis.Y + c, M12 = t * axis.Y * axis.Z - s * axis.X,
                M20 = t * axis.X * axis.Z - s * axis.Y, M21 = t * axis.Y * axis.Z + s * axis.X, M22 = t * axis.Z * axis.Z + c,
                M33 = 1
            };
            Point3d moved = r * center;
            r.M03 = center.X - moved.X; r.M13 = center.Y - moved.Y; r.M23 = center.Z - moved.Z;
            return r;
        }

        public static Transform Translation(Vector3d v) => new Transform { M00 = 1, M11 = 1, M22 = 1, M33 = 1, M03 = v.X, M13 = v.Y, M23 = v.Z };

        public Vector3d TransformVector(Vector3d v) => new Vector3d(M00 * v.X + M01 * v.Y + M02 * v.Z, M10 * v.X + M11 * v.Y + M12 * v.Z, M20 * v.X + M21 * v.Y + M22 * v.Z);

        public static Point3d operator *(Transform m, Point3d p)
        {
            double w = m.M30 * p.X + m.M31 * p.Y + m.M32 * p.Z + m.M33;
            if (w == 0) w = 1;
            return new Point3d((m.M00 * p.X + m.M01 * p.Y + m.M02 * p.Z + m.M03) / w,
                               (m.M10 * p.X + m.M11 * p.Y + m.M12 * p.Z + m.M13) / w,
                               (m.M20 * p.X + m.M21 * p.Y + m.M22 * p.Z + m.M23) / w);
        }

        public static Transform operator *(Transform a, Transform b)
        {
            var r = new Transform();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += a[i, k] * b[k, j];
                    r[i, j] = s;
                }
            return r;
        }
    }

    public struct Line
    {
        public Line(Point3d from, Point3d to) { From = from; To = to; }
        public Point3d From { get; set; }
        public Point3d To { get; set; }
        public double Length => From.DistanceTo(To);
    }

    public struct BoundingBox
    {
        public BoundingBox(Point3d min, Point3d max) { Min = min; Max = max; }
        public BoundingBox(IEnumerable<Point3d> points)
        {
            var pts = points.ToList();
            if (pts.Count == 0) { this = Empty; return; }
            Min = new Point3d(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Min(p => p.Z));
            Max = new Point3d(pts.Max(p => p.X), pts.Max(p => p.Y), pts.Max(p => p.Z));
        }
        public Point3d Min { get; set; }
        public Point3d Max { get; set; }
        public static BoundingBox Empty => new BoundingBox(new Point3d(1, 1, 1), new Point3d(-1, -1, -1));
        public bool IsValid => Min.X <= Max.X && Min.Y <= Max.Y && Min.Z <= Max.Z;
        public void Union(BoundingBox other)
        {
            if (!other.IsValid) return;
            if (!IsValid) { this = other; return; }
            Min = new Point3d(Math.Min(Min.X, other.Min.X), Math.Min(Min.Y, other.Min.Y), Math.Min(Min.Z, other.Min.Z));
            Max = new Point3d(Math.Max(Max.X, other.Max.X), Math.Max(Max.Y, other.Max.Y), Math.Max(Max.Z, other.Max.Z));
        }
    }

    public abstract class GeometryBase
    {
        protected abstract IEnumerable<Point3d> ControlPoints();
        protected abstract void Map(Func<Point3d, Point3d> f);
        public BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(ControlPoints());
        public bool Transform(Transform xf) { Map(p => xf * p); return true; }
    }

    /// <summary>
    /// CreateInterpolatedCurve ignores degree and keeps the polyline through the points;
    /// RhinoCommon fits a smooth curve of that degree through them.
    /// </summary>
    public abstract class Curve : GeometryBase
    {
        /// <summary>A curve through the points (kept as the polyline through them).</summary>
        public static Curve CreateInterpolatedCurve(IEnumerable<Point3d> points, int degree) => new PolylineCurve(points);
    }

    /// <summary>A curve along the straight segments between its points.</summary>
    public class PolylineCurve : Curve
    {
        public List<Point3d> Points;
        public PolylineCurve(IEnumerable<Point3d> points) { Points = points.ToList(); }
        protected override IEnumerable<Point3d> ControlPoints() => Points;
        protected override void Map(Func<Point3d, Point3d> f) { Points = Points.Select(f).ToList(); }
    }

    public class Polyline : List<Point3d>
    {
        public Polyline() { }
        public Polyline(IEnumerable<Point3d> points) : base(points) { }
        /// <summary>
        /// This gives a PolylineCurve here; RhinoCommon returns a NurbsCurve.
        /// </summary>
        public Curve ToNurbsCurve() => new PolylineCurve(this);
    }

    public class MeshingParameters { }

    public struct MeshFace
    {
        public MeshFace(int a, int b, int c) { A = a; B = b; C = c; D = c; }
        public MeshFace(int a, int b, int c, int d) { A = a; B = b; C = c; D = d; }
        public int A { get; set; }
        public int B { get; set; }
        public int C { get; set; }
        public int D { get; set; }
        public bool IsQuad => C != D;
    }

    public class Mesh : GeometryBase
    {
        public Collections.MeshVertexList Vertices { get; } = new Collections.MeshVertexList();
        public Collections.MeshFaceList Faces { get; } = new Collections.MeshFaceList();
        public Collections.MeshVertexColorList VertexColors { get; }

        public Mesh() { VertexColors = new Collections.MeshVertexColorList(this); }

        public void Append(Mesh other)
        {
            int offset = Vertices.Count;
            foreach (var v in other.Vertices) Vertices.Add(v);
            foreach (var f in other.Faces) Faces.AddFace(f.A + offset, f.B + offset, f.C + offset, f.D + offset);
            for (int i = 0; i < other.VertexColors.Count; i++) VertexColors.Add(other.VertexColors[i]);
        }

        public Mesh DuplicateMesh()
        {
            var m = new Mesh();
            m.Append(this);
            return m;
        }

        protected override IEnumerable<Point3d> ControlPoints() => Vertices.Select(v => (Point3d)v);
        protected override void Map(Func<Point3d, Point3d> f)
        {
            for (int i = 0; i < Vertices.Count; i++)
            {
                Point3d p = f(Vertices[i]);
                Vertices[i] = new Point3f((float)p.X, (float)p.Y, (float)p.Z);
            }
        }
    }
}

namespace Rhino.Geometry.Collections
{
    public class MeshVertexList : IEnumerable<Point3f>
    {
        readonly List<Point3f> items = new List<Point3f>();
        public int Count => items.Count;
        public Point3f this[int i] { get => items[i]; set => items[i] = value; }
        public int Add(Point3f p) { items.Add(p); return items.Count - 1; }
        public int Add(double x, double y, double z) => Add(new Point3f((float)x, (float)y, (float)z));
        public IEnumerator<Point3f> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class MeshFaceList : IEnumerable<MeshFace>
    {
        readonly List<MeshFace> items = new List<MeshFace>();
        public int Count => items.Count;
        public MeshFace this[int i] => items[i];
        public int AddFace(int a, int b, int c) { items.Add(new MeshFace(a, b, c)); return items.Count - 1; }
        public int AddFace(int a, int b, int c, int d) { items.Add(new MeshFace(a, b, c, d)); return items.Count - 1; }
        public IEnumerator<MeshFace> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class MeshVertexColorList
    {
        readonly Mesh owner;
        readonly List<System.Drawing.Color> items = new List<System.Drawing.Color>();
        internal MeshVertexColorList(Mesh owner) { this.owner = owner; }
        public int Count => items.Count;
        public System.Drawing.Color this[int i] { get => items[i]; set => items[i] = value; }
        public int Add(System.Drawing.Color c) { items.Add(c); return items.Count - 1; }
        /// <summary>One colour for every vertex.</summary>
        public bool CreateMonotoneMesh(System.Drawing.Color c)
        {
            items.Clear();
            for (int i = 0; i < owner.Vertices.Count; i++) items.Add(c);
            return true;
        }
    }
}
