using System;
using System.Collections.Generic;

namespace LorvaLin.Geometry
{
    /// <summary>A point in space. A value type: copies are independent.</summary>
    public struct Point3d
    {
        public double X;
        public double Y;
        public double Z;

        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Point3d(Point3d p) { X = p.X; Y = p.Y; Z = p.Z; }

        public static Point3d Origin => new Point3d(0, 0, 0);
        /// <summary>
        /// Gives the same point as Origin.
        /// </summary>
        public static Point3d Zero => new Point3d(0, 0, 0);

        public static Point3d Add(Point3d a, Point3d b) => new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d Subtract(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        /// <summary>Returns the transformed point; this point is left as it is.</summary>
        public Point3d Transform(Transform xf)
        {
            // Affine transforms have bottom row 0,0,0,1, which gives w = 1.
            double w = xf.M30 * X + xf.M31 * Y + xf.M32 * Z + xf.M33;
            // A zero w is taken as 1, so the result is the undivided product rather than infinity
            // or NaN.
            if (w == 0) w = 1;
            return new Point3d((xf.M00 * X + xf.M01 * Y + xf.M02 * Z + xf.M03) / w,
                               (xf.M10 * X + xf.M11 * Y + xf.M12 * Z + xf.M13) / w,
                               (xf.M20 * X + xf.M21 * Y + xf.M22 * Z + xf.M23) / w);
        }

        public double DistanceTo(Point3d p) => (this - p).Length;

        /// <summary>Index of the nearest point in the list, -1 for an empty list.</summary>
        public int ClosestPoint(List<Point3d> points)
        {
            // On an empty list nothing beats bestd, so -1 is returned.
            int best = -1;
            double bestd = double.MaxValue;
            for (int i = 0; i < points.Count; i++)
            {
                double d = DistanceTo(points[i]);
                // Strict < keeps the earlier index on ties.
                if (d < bestd) { bestd = d; best = i; }
            }
            return best;
        }

        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        /// <summary>
        /// Adds coordinates component by component, e.g. (a + b) / 2 is the midpoint.
        /// </summary>
        public static Point3d operator +(Point3d p, Point3d q) => new Point3d(p.X + q.X, p.Y + q.Y, p.Z + q.Z);
        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3d operator -(Point3d p, Point3d q) => new Vector3d(p.X - q.X, p.Y - q.Y, p.Z - q.Z);
        public static Point3d operator *(Point3d p, double f) => new Point3d(p.X * f, p.Y * f, p.Z * f);
        public static Point3d operator *(double f, Point3d p) => p * f;
        public static Point3d operator /(Point3d p, double f) => new Point3d(p.X / f, p.Y / f, p.Z / f);
        public static bool operator ==(Point3d a, Point3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3d a, Point3d b) => !(a == b);
        /// <summary>
        /// Lets a point stand wherever a vector is expected, with the same coordinates.
        /// </summary>
        public static implicit operator Vector3d(Point3d p) => new Vector3d(p.X, p.Y, p.Z);

        public override bool Equals(object obj) => obj is Point3d p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() << 7) ^ (Z.GetHashCode() << 13);
        public override string ToString() => FormattableString.Invariant($"{X},{Y},{Z}");
    }
}
