/*
 * Holds six floats, X, Y, Z and A, B, C, and copies them from another FRAME.
 */
namespace CalriBex
{
    //座標系
    public class FRAME
    {
        public float X;
        public float Y;
        public float Z;
        public float A;
        public float B;
        public float C;

        public void CopyFrom(FRAME rhs)
        {
            X = rhs.X;
            Y = rhs.Y;
            Z = rhs.Z;
            A = rhs.A;
            B = rhs.B;
            C = rhs.C;
        }
    }

}
