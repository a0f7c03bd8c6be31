/*
 * Stores twelve float values for a box and copies them one by one from another instance.
 */
namespace CalriBex
{
    //ボックス
    public class BOX
    {
        //位置
        public float X;
        public float Y;
        public float Z;
        //姿勢
        public float A;
        public float B;
        public float C;
        //サイズ
        public float X1;
        public float X2;
        public float Y1;
        public float Y2;
        public float Z1;
        public float Z2;

        /// <summary>
        /// Copies every field from rhs; a null rhs throws on the first read, before any field
        /// changes.
        /// </summary>
        public void CopyFrom(BOX rhs)
        {
            X = rhs.X;
            Y = rhs.Y;
            Z = rhs.Z;
            A = rhs.A;
            B = rhs.B;
            C = rhs.C;
            X1 = rhs.X1;
            X2 = rhs.X2;
            Y1 = rhs.Y1;
            Y2 = rhs.Y2;
            Z1 = rhs.Z1;
            Z2 = rhs.Z2;
        }
    }
}
