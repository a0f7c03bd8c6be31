using LorvaLin.Geometry;

namespace LorvaLin.PRC_MathSharpDX
{
    /// <summary>
    /// A 4x4 matrix in row-vector form (M11..M44; the translation is in M41..M43). A plane converts
    /// to the matrix whose rows are its axes and origin, a point to its translation matrix, a
    /// Transform to its transpose; the conversion to Transform transposes back.
    /// </summary>
    public class Matrix
    {
        public double M11, M12, M13, M14;
        public double M21, M22, M23, M24;
        public double M31, M32, M33, M34;
        public double M41, M42, M43, M44;

        public static explicit operator Matrix(Plane p) => new Matrix
        {
            M11 = p.XAxis.X, M12 = p.XAxis.Y, M13 = p.XAxis.Z,
            M21 = p.YAxis.X, M22 = p.YAxis.Y, M23 = p.YAxis.Z,
            M31 = p.ZAxis.X, M32 = p.ZAxis.Y, M33 = p.ZAxis.Z,
            M41 = p.Origin.X, M42 = p.Origin.Y, M43 = p.Origin.Z, M44 = 1
        };

        public static explicit operator Matrix(Point3d p) => new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1, M41 = p.X, M42 = p.Y, M43 = p.Z };

        public static explicit operator Matrix(Transform t) => new Matrix
        {
            M11 = t.M00, M12 = t.M10, M13 = t.M20, M14 = t.M30,
            M21 = t.M01, M22 = t.M11, M23 = t.M21, M24 = t.M31,
            M31 = t.M02, M32 = t.M12, M33 = t.M22, M34 = t.M32,
            M41 = t.M03, M42 = t.M13, M43 = t.M23, M44 = t.M33
        };

        public static implicit operator Transform(Matrix m) => new Transform
        {
            M00 = m.M11, M10 = m.M12, M20 = m.M13, M30 = m.M14,
            M01 = m.M21, M11 = m.M22, M21 = m.M23, M31 = m.M24,
            M02 = m.M31, M12 = m.M32, M22 = m.M33, M32 = m.M34,
            M03 = m.M41, M13 = m.M42, M23 = m.M43, M33 = m.M44
        };
    }
}
