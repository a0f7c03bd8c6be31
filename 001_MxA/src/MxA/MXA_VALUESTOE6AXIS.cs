/*
 * Collects the twelve flat values A1 to A6 and E1 to E6 into an owned E6AXIS structure whenever
 * OnCycle runs, so callers can set plain fields and hand on the filled structure.
 */
namespace MxA
{
    // -------------------------------------------------
    // MXA_VALUESTOE6AXIS
    // Allows input to the E6AXIS structure via a flattened form
    // -------------------------------------------------
    public class MXA_VALUESTOE6AXIS
    {
        // DCL (these are inputs to the node)
        public float                A1 = 0.0f;
        public float                A2 = 0.0f;
        public float                A3 = 0.0f;
        public float                A4 = 0.0f;
        public float                A5 = 0.0f;
        public float                A6 = 0.0f;
        public float                E1 = 0.0f;
        public float                E2 = 0.0f;
        public float                E3 = 0.0f;
        public float                E4 = 0.0f;
        public float                E5 = 0.0f;
        public float                E6 = 0.0f;

        /// <summary>
        /// The private setter copies into this object rather than replacing the reference. Code
        /// that keeps the result of E6AXIS_1 therefore goes on seeing each cycle's values.
        /// </summary>
        public E6AXIS               _E6AXIS_1 = new E6AXIS();
        public E6AXIS E6AXIS_1
        {
            get
            {
                return _E6AXIS_1;
            }
            private set
            {
                _E6AXIS_1.CopyFrom(value);
            }
        }

        // CODE
        public void OnCycle()
        {
            // All twelve fields are rewritten each cycle, so the structure mirrors the inputs as
            // they stood at the last OnCycle call. If nothing was set, every field is zero.
            E6AXIS_1.A1       = A1      ;
            E6AXIS_1.A2       = A2      ;
            E6AXIS_1.A3       = A3      ;
            E6AXIS_1.A4       = A4      ;
            E6AXIS_1.A5       = A5      ;
            E6AXIS_1.A6       = A6      ;
            E6AXIS_1.E1       = E1      ;
            E6AXIS_1.E2       = E2      ;
            E6AXIS_1.E3       = E3      ;
            E6AXIS_1.E4       = E4      ;
            E6AXIS_1.E5       = E5      ;
            E6AXIS_1.E6       = E6      ;
        }
    }
}
