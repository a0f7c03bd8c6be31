using System;
using LorvaLin.PRC_MathSharpDX;

namespace LorvaLin.Geometry
{
    /// <summary>A direction in space. A value type; its methods return new vectors.</summary>
    public struct Vector3d
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Vector3d(Vector3d v) { X = v.X; Y = v.Y; Z = v.Z; }
        /// <summary>The translation part of a matrix.</summary>
        public Vector3d(Matrix m) { X = m.M41; Y = m.M42; Z = m.M43; }

        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public static Vector3d Zero => new Vector3d(0, 0, 0);

        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

        public static Vector3d CrossProduct(Vector3d a, Vector3d b) =>
            new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        public double Dot(Vector3d b) => X * b.X + Y * b.Y + Z * b.Z;
        public static Vector3d Subtract(Vector3d a, Vector3d b) => a - b;

        /// <summary>Unsigned angle in radians, 0..pi.</summary>
        public static double VectorAngle(Vector3d a, Vector3d b)
        {
            double la = a.Length, lb = b.Length;
            // A zero-length vector has no direction, so 0 is returned instead of the NaN the
            // division would give.
            if (la == 0 || lb == 0) return 0;
            double c = a.Dot(b) / (la * lb);
            // Rounding can push c just past 1 or -1, where Math.Acos returns NaN. The clamp keeps,
            // e.g., 1.0000000000000002 at 1, which gives 0.
            return Math.Acos(Math.Max(-1, Math.Min(1, c)));
        }

        /// <summary>
        /// Angle in radians from a to b, both projected into the plane, counter-clockwise about the
        /// plane's normal, in 0..2pi.
        /// </summary>
        public static double VectorAngle(Vector3d a, Vector3d b, Plane plane)
        {
            Vector3d n = plane.ZAxis.Unitize();
            // Subtracting the part along n projects each vector into the plane. A vector along n
            // projects to zero.
            Vector3d pa = a - n * a.Dot(n), pb = b - n * b.Dot(n);
            // Atan2 of the sine-like and cosine-like terms gives the signed angle in -pi..pi. It
            // is positive when b lies counter-clockwise of a, seen from n.
            double angle = Math.Atan2(CrossProduct(pa, pb).Dot(n), pa.Dot(pb));
            // Negative angles are shifted into 0..2pi, e.g. -pi/2 becomes 3pi/2.
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        public Vector3d Unitize()
        {
            double l = Length;
            // A zero vector is returned as it is, so callers get zeros rather than NaN components.
            return l > 0 ? new Vector3d(X / l, Y / l, Z / l) : this;
        }

        public Vector3d Reverse() => new Vector3d(-X, -Y, -Z);

        /// <summary>Components within 1e-10 of zero become exactly zero.</summary>
        public Vector3d RoundZero()
        {
            const double eps = 1e-10;
            return new Vector3d(Math.Abs(X) < eps ? 0 : X, Math.Abs(Y) < eps ? 0 : Y, Math.Abs(Z) < eps ? 0 : Z);
        }

        /// <summary>Rotates and scales the vector; translation does not act on it.</summary>
        public Vector3d Transform(Transform xf) =>
            new Vector3d(xf.M00 * X + xf.M01 * Y + xf.M02 * Z, xf.M10 * X + xf.M11 * Y + xf.M12 * Z, xf.M20 * X + xf.M21 * Y + xf.M22 * Z);

        /// <summary>1 when parallel, -1 when anti-parallel, 0 otherwise (1 degree tolerance).</summary>
        public int IsParallelTo(Vector3d other) => IsParallelToTolerance(other, Math.PI / 180);

        public int IsParallelToTolerance(Vector3d other, double angleTolerance)
        {
            double la = Length, lb = other.Length;
            // A zero-length vector counts as neither parallel nor anti-parallel.
            if (la == 0 || lb == 0) return 0;
            double c = Dot(other) / (la * lb);
            double cosTol = Math.Cos(angleTolerance);
            // With the default 1 degree, cosTol is about 0.99985. Any c strictly between -cosTol
            // and cosTol gives 0.
            return c >= cosTol ? 1 : c <= -cosTol ? -1 : 0;
        }

        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point3d operator +(Vector3d a, Point3d b) => new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d a) => new Vector3d(-a.X, -a.Y, -a.Z);
        public static Vector3d operator *(Vector3d a, double f) => new Vector3d(a.X * f, a.Y * f, a.Z * f);
        public static Vector3d operator *(double f, Vector3d a) => a * f;
        public static Vector3d operator /(Vector3d a, double f) => new Vector3d(a.X / f, a.Y / f, a.Z / f);
        /// <summary>Dot product.</summary>
        public static double operator *(Vector3d a, Vector3d b) => a.Dot(b);
        public static bool operator ==(Vector3d a, Vector3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3d a, Vector3d b) => !(a == b);
        public static implicit operator Point3d(Vector3d v) => new Point3d(v.X, v.Y, v.Z);

        public override bool Equals(object obj) => obj is Vector3d v && v == this;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() << 7) ^ (Z.GetHashCode() << 13);
        public override string ToString() => FormattableString.Invariant($"{X},{Y},{Z}");
    }
}
