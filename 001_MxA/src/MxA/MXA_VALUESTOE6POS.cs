/*
 * Gathers fourteen flat inputs into an owned E6POS structure on every OnCycle call: X, Y, Z, A, B,
 * C, the STATUS and TURN values, and E1 to E6.
 */
namespace MxA
{
    // -------------------------------------------------
    // MXA_VALUESTOE6POS
    // Allows input to the E6POS structure via a flattened form
    // -------------------------------------------------
    public class MXA_VALUESTOE6POS
    {
        // DCL (these are inputs to the node)
        public float                X = 0.0f;
        public float                Y = 0.0f;
        public float                Z = 0.0f;
        public float                A = 0.0f;
        public float                B = 0.0f;
        public float                C = 0.0f;
        public short                STATUS = 0;
        public short                TURN = 0;
        public float                E1 = 0.0f;
        public float                E2 = 0.0f;
        public float                E3 = 0.0f;
        public float                E4 = 0.0f;
        public float                E5 = 0.0f;
        public float                E6 = 0.0f;

        /// <summary>
        /// Allocated once here. The private setter copies into this object instead of swapping the
        /// reference, so holders of E6POS_1 keep seeing updates.
        /// </summary>
        public E6POS                _E6POS_1 = new E6POS();
        public E6POS E6POS_1
        {
            get
            {
                return _E6POS_1;
            }
            private set
            {
                _E6POS_1.CopyFrom(value);
            }
        }

        // CODE
        public void OnCycle()
        {
            // Each cycle overwrites all fourteen fields through the getter, so values set between
            // cycles take effect only at the next OnCycle. STATUS and TURN are copied as shorts.
            E6POS_1.X = X;
            E6POS_1.Y = Y;
            E6POS_1.Z = Z;
            E6POS_1.A = A;
            E6POS_1.B = B;
            E6POS_1.C = C;
            E6POS_1.STATUS = STATUS;
            E6POS_1.TURN = TURN;
            E6POS_1.E1 = E1;
            E6POS_1.E2 = E2;
            E6POS_1.E3 = E3;
            E6POS_1.E4 = E4;
            E6POS_1.E5 = E5;
            E6POS_1.E6 = E6;
        }
    }
}
