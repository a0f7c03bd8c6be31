/*
 * Holds twelve float values, A1 to A6 and E1 to E6, and copies them field by field from another
 * instance.
 */
namespace CalriBex
{
    //6軸
    public class E6AXIS
    {
        public float A1;
        public float A2;
        public float A3;
        public float A4;
        public float A5;
        public float A6;
        public float E1;
        public float E2;
        public float E3;
        public float E4;
        public float E5;
        public float E6;

        /// <summary>
        /// Copies every field from rhs; a null rhs throws NullReferenceException before any field
        /// changes.
        /// </summary>
        public void CopyFrom(E6AXIS rhs)
        {
            A1 = rhs.A1;
            A2 = rhs.A2;
            A3 = rhs.A3;
            A4 = rhs.A4;
            A5 = rhs.A5;
            A6 = rhs.A6;
            E1 = rhs.E1;
            E2 = rhs.E2;
            E3 = rhs.E3;
            E4 = rhs.E4;
            E5 = rhs.E5;
            E6 = rhs.E6;
        }
    }

}
