/*
 * Holds six float pose values, the STATUS and TURN shorts and six E floats, with a field-by-field
 * copy from another instance.
 */
namespace CalriBex
{
    //6軸位置
    public class E6POS
    {
        public float X;
        public float Y;
        public float Z;
        public float A;
        public float B;
        public float C;
        public short STATUS;
        public short TURN;
        public float E1;
        public float E2;
        public float E3;
        public float E4;
        public float E5;
        public float E6;

        /// <summary>
        /// Copies all fourteen fields, the two shorts included; a null rhs throws on the first
        /// read, leaving this instance unchanged.
        /// </summary>
        public void CopyFrom(E6POS rhs)
        {
            X = rhs.X;
            Y = rhs.Y;
            Z = rhs.Z;
            A = rhs.A;
            B = rhs.B;
            C = rhs.C;
            STATUS = rhs.STATUS;
            TURN = rhs.TURN;
            E1 = rhs.E1;
            E2 = rhs.E2;
            E3 = rhs.E3;
            E4 = rhs.E4;
            E5 = rhs.E5;
            E6 = rhs.E6;
        }
    }
}
