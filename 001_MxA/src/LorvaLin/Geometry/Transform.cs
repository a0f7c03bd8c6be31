using System;

namespace LorvaLin.Geometry
{
    /// <summary>
    /// A 4x4 matrix acting on column vectors (Mrc: row r, column c). A reference type; a new
    /// Transform is all zero.
    /// </summary>
    public class Transform
    {
        public double M00, M01, M02, M03;
        public double M10, M11, M12, M13;
        public double M20, M21, M22, M23;
        public double M30, M31, M32, M33;

        public double this[int row, int col]
        {
            get
            {
                switch (row * 4 + col)
                {
                    case 0: return M00; case 1: return M01; case 2: return M02; case 3: return M03;
                    case 4: return M10; case 5: return M11; case 6: return M12; case 7: return M13;
                    case 8: return M20; case 9: return M21; case 10: return M22; case 11: return M23;
                    case 12: return M30; case 13: return M31; case 14: return M32; default: return M33;
                }
            }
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

        /// <summary>The matrix whose columns are the plane's axes and origin (plane coordinates to world).</summary>
        static Transform Frame(Plane p) => new Transform
        {
            M00 = p.XAxis.X, M01 = p.YAxis.X, M02 = p.ZAxis.X, M03 = p.Origin.X,
            M10 = p.XAxis.Y, M11 = p.YAxis.Y, M12 = p.ZAxis.Y, M13 = p.Origin.Y,
            M20 = p.XAxis.Z, M21 = p.YAxis.Z, M22 = p.ZAxis.Z, M23 = p.Origin.Z,
            M33 = 1
        };

        /// <summary>Inverse of a rigid transform (rotation and translation).</summary>
        static Transform RigidInverse(Transform t) => new Transform
        {
            M00 = t.M00, M01 = t.M10, M02 = t.M20, M03 = -(t.M00 * t.M03 + t.M10 * t.M13 + t.M20 * t.M23),
            M10 = t.M01, M11 = t.M11, M12 = t.M21, M13 = -(t.M01 * t.M03 + t.M11 * t.M13 + t.M21 * t.M23),
            M20 = t.M02, M21 = t.M12, M22 = t.M22, M23 = -(t.M02 * t.M03 + t.M12 * t.M13 + t.M22 * t.M23),
            M33 = 1
        };

        /// <summary>General inverse (Gauss-Jordan); a singular matrix gives an all-zero transform.</summary>
        public Transform Inverse()
        {
            var a = new double[4, 8];
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++) { a[r, c] = this[r, c]; a[r, c + 4] = r == c ? 1 : 0; }
            for (int c = 0; c < 4; c++)
            {
                int piv = c;
                for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[piv, c])) piv = r;
                if (Math.Abs(a[piv, c]) < 1e-15) return new Transform();
                for (int k = 0; k < 8; k++) { double t = a[c, k]; a[c, k] = a[piv, k]; a[piv, k] = t; }
                double d = a[c, c];
                for (int k = 0; k < 8; k++) a[c, k] /= d;
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    double f = a[r, c];
                    for (int k = 0; k < 8; k++) a[r, k] -= f * a[c, k];
                }
            }
            var inv = new Transform();
            for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) inv[r, c] = a[r, c + 4];
            return inv;
        }

        /// <summary>Moves geometry so that plane0 lands on plane1.</summary>
        public static Transform PlaneToPlane(Plane plane0, Plane plane1) => Frame(plane1) * RigidInverse(Frame(plane0));

        /// <summary>
        /// Change of basis: the coordinates of a point with respect to plane0 become its coordinates
        /// with respect to plane1.
        /// </summary>
        public static Transform ChangeBasis(Plane plane0, Plane plane1) => RigidInverse(Frame(plane1)) * Frame(plane0);

        /// <summary>Rotation by angle (radians) about axis through center, right-handed.</summary>
        public static Transform Rotation(double angle, Vector3d axis, Point3d center)
        {
            Vector3d u = axis.Unitize();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            var r = new Transform
            {
                M00 = t * u.X * u.X + c, M01 = t * u.X * u.Y - s * u.Z, M02 = t * u.X * u.Z + s * u.Y,
                M10 = t * u.X * u.Y + s * u.Z, M11 = t * u.Y * u.Y + c, M12 = t * u.Y * u.Z - s * u.X,
                M20 = t * u.X * u.Z - s * u.Y, M21 = t * u.Y * u.Z + s * u.X, M22 = t * u.Z * u.Z + c,
                M33 = 1
            };
            // p' = R (p - c) + c
            r.M03 = center.X - (r.M00 * center.X + r.M01 * center.Y + r.M02 * center.Z);
            r.M13 = center.Y - (r.M10 * center.X + r.M11 * center.Y + r.M12 * center.Z);
            r.M23 = center.Z - (r.M20 * center.X + r.M21 * center.Y + r.M22 * center.Z);
            return r;
        }

        /// <summary>Rotation about the world Z axis through center.</summary>
        public static Transform Rotation(double angle, Point3d center) => Rotation(angle, Vector3d.ZAxis, center);

        public static Transform Translation(Vector3d v) => new Transform { M00 = 1, M11 = 1, M22 = 1, M33 = 1, M03 = v.X, M13 = v.Y, M23 = v.Z };
        public static Transform Translation(double x, double y, double z) => Translation(new Vector3d(x, y, z));

        /// <summary>Non-uniform scale about the world origin.</summary>
        public static Transform Scale(Vector3d factors) => new Transform { M00 = factors.X, M11 = factors.Y, M22 = factors.Z, M33 = 1 };

        /// <summary>a * b applies b first, then a.</summary>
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
}
