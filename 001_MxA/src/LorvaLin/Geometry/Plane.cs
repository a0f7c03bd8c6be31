using System;
using LorvaLin.PRC_MathSharpDX;
using Newtonsoft.Json;

namespace LorvaLin.Geometry
{
    /// <summary>
    /// An oriented frame: origin and three orthonormal axes. A reference type (it may be null);
    /// WorldXY, WorldZX and Unset give a new instance on every read.
    /// </summary>
    public class Plane
    {
        public Point3d Origin;
        public Vector3d XAxis;
        public Vector3d YAxis;
        public Vector3d ZAxis;

        public Plane() : this(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis) { }

        public Plane(Plane other) { Origin = other.Origin; XAxis = other.XAxis; YAxis = other.YAxis; ZAxis = other.ZAxis; }

        /// <summary>X is unitized, Y is made perpendicular to it inside the X,Y plane.</summary>
        public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
        {
            Origin = origin;
            XAxis = xDirection.Unitize();
            ZAxis = Vector3d.CrossProduct(XAxis, yDirection).Unitize();
            YAxis = Vector3d.CrossProduct(ZAxis, XAxis);
        }

        /// <summary>A plane through origin with the given normal and an X axis chosen perpendicular to it.</summary>
        public Plane(Point3d origin, Vector3d normal)
        {
            Vector3d z = normal.Unitize();
            Vector3d helper = Math.Abs(z.X) < 0.9 ? Vector3d.XAxis : Vector3d.YAxis;
            Vector3d x = (helper - z * helper.Dot(z)).Unitize();
            Origin = origin; XAxis = x; ZAxis = z; YAxis = Vector3d.CrossProduct(z, x);
        }

        /// <summary>Origin, a point on the X axis and a point in the plane's positive Y side.</summary>
        public Plane(Point3d origin, Point3d xPoint, Point3d yPoint) : this(origin, xPoint - origin, yPoint - origin) { }

        /// <summary>Origin, X direction and a point on the positive Y side.</summary>
        public Plane(Point3d origin, Vector3d xDirection, Point3d yPoint) : this(origin, xDirection, yPoint - origin) { }

        /// <summary>The frame of a row-vector matrix: rows 1-3 are the axes, row 4 the origin.</summary>
        public Plane(Matrix m) : this(new Point3d(m.M41, m.M42, m.M43), new Vector3d(m.M11, m.M12, m.M13), new Vector3d(m.M21, m.M22, m.M23)) { }

        public static Plane WorldXY => new Plane();
        public static Plane WorldZX => new Plane(Point3d.Origin, Vector3d.ZAxis, Vector3d.XAxis);
        public static Plane Unset
        {
            get
            {
                var u = new Point3d(-1.23432101234321e+308, -1.23432101234321e+308, -1.23432101234321e+308);
                return new Plane { Origin = u, XAxis = u, YAxis = u, ZAxis = u };
            }
        }

        [JsonIgnore] public Vector3d Normal => ZAxis;
        [JsonIgnore] public double OriginX { get => Origin.X; set => Origin.X = value; }
        [JsonIgnore] public double OriginY { get => Origin.Y; set => Origin.Y = value; }
        [JsonIgnore] public double OriginZ { get => Origin.Z; set => Origin.Z = value; }

        /// <summary>Moves the origin and turns the axes; the axes are made orthonormal again.</summary>
        public bool Transform(Transform xf)
        {
            Point3d o = Origin.Transform(xf);
            Vector3d x = (Origin + XAxis).Transform(xf) - o;
            Vector3d y = (Origin + YAxis).Transform(xf) - o;
            var p = new Plane(o, x, y);
            Origin = p.Origin; XAxis = p.XAxis; YAxis = p.YAxis; ZAxis = p.ZAxis;
            return true;
        }

        public bool Rotate(double angle, Vector3d axis, Point3d center) => Transform(Geometry.Transform.Rotation(angle, axis, center));
        public bool Translate(Vector3d delta) { Origin = Origin + delta; return true; }

        /// <summary>Signed distance of p above (positive Z side) or below the plane.</summary>
        public double DistanceTo(Point3d p) => (p - Origin).Dot(ZAxis);

        public Point3d ClosestPoint(Point3d p) => p - ZAxis * DistanceTo(p);

        /// <summary>A copy with origin and axes rounded to the given number of decimals.</summary>
        public Plane Round(int decimals)
        {
            Func<Vector3d, Vector3d> r = v => new Vector3d(Math.Round(v.X, decimals), Math.Round(v.Y, decimals), Math.Round(v.Z, decimals));
            return new Plane { Origin = r(Origin), XAxis = r(XAxis), YAxis = r(YAxis), ZAxis = r(ZAxis) };
        }

        /// <summary>Unit quaternion of the plane's rotation.</summary>
        public Quaternion ToQuaternion()
        {
            double m00 = XAxis.X, m11 = YAxis.Y, m22 = ZAxis.Z, tr = m00 + m11 + m22;
            double w, x, y, z;
            if (tr > 0)
            {
                double s = Math.Sqrt(tr + 1) * 2;
                w = s / 4; x = (YAxis.Z - ZAxis.Y) / s; y = (ZAxis.X - XAxis.Z) / s; z = (XAxis.Y - YAxis.X) / s;
            }
            else if (m00 > m11 && m00 > m22)
            {
                double s = Math.Sqrt(1 + m00 - m11 - m22) * 2;
                w = (YAxis.Z - ZAxis.Y) / s; x = s / 4; y = (YAxis.X + XAxis.Y) / s; z = (ZAxis.X + XAxis.Z) / s;
            }
            else if (m11 > m22)
            {
                double s = Math.Sqrt(1 + m11 - m00 - m22) * 2;
                w = (ZAxis.X - XAxis.Z) / s; x = (YAxis.X + XAxis.Y) / s; y = s / 4; z = (ZAxis.Y + YAxis.Z) / s;
            }
            else
            {
                double s = Math.Sqrt(1 + m22 - m00 - m11) * 2;
                w = (XAxis.Y - YAxis.X) / s; x = (ZAxis.X + XAxis.Z) / s; y = (ZAxis.Y + YAxis.Z) / s; z = s / 4;
            }
            return new Quaternion { W = w, X = x, Y = y, Z = z };
        }

        public bool Equals(Plane other) => !ReferenceEquals(other, null) && Origin == other.Origin && XAxis == other.XAxis && YAxis == other.YAxis && ZAxis == other.ZAxis;
        public override bool Equals(object obj) => obj is Plane p && Equals(p);
        public override int GetHashCode() => Origin.GetHashCode() ^ XAxis.GetHashCode() ^ YAxis.GetHashCode();
        public static bool operator ==(Plane a, Plane b) => ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        public static bool operator !=(Plane a, Plane b) => !(a == b);
        public override string ToString() => $"O({Origin}) X({XAxis}) Y({YAxis})";
    }

    /// <summary>A rotation as unit quaternion W + Xi + Yj + Zk.</summary>
    public struct Quaternion
    {
        public double W, X, Y, Z;
    }
}
