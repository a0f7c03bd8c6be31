/*
 * Builds an owned FRAME from the six flat inputs X, Y, Z, A, B and C, refreshed whenever OnCycle
 * runs.
 */
using CalriBex;
namespace MxA
{
    // -------------------------------------------------
    // MXA_VALUESTOFRAME
    // Allows input to the FRAME structure via a flattened form
    // -------------------------------------------------
    public class MXA_VALUESTOFRAME
    {
        // DCL (these are inputs to the node)
        public float               X = 0.0f;
        public float               Y = 0.0f;
        public float               Z = 0.0f;
        public float               A = 0.0f;
        public float               B = 0.0f;
        public float               C = 0.0f;

        public FRAME               _FRAME_1 = new FRAME();
        public FRAME FRAME_1
        {
            get
            {
                return _FRAME_1;
            }
            private set
            {
                _FRAME_1.CopyFrom(value);
            }
        }

        // CODE
        public void OnCycle()
        {
            // The writes go through the getter into the single _FRAME_1 object, so readers of
            // FRAME_1 or _FRAME_1 see the new values in place. Before the first cycle, the frame
            // keeps its default contents.
            FRAME_1.X = X;
            FRAME_1.Y = Y;
            FRAME_1.Z = Z;
            FRAME_1.A = A;
            FRAME_1.B = B;
            FRAME_1.C = C;
        }
    }
}
