namespace MxA
{
    // -------------------------------------------------
    // R_TRIG
    // Detects edge FALSE -> TRUE
    // -------------------------------------------------
    public class R_TRIG
    {
        // DCL (these are inputs to the node)
        public bool                 CLK { private get; set; }

        // DCL (these are outputs from the node) 
        public bool                 Q { get; private set; }


        // DCL Local Variable
        private bool                M = false;

        /// <summary>
        /// Q is true for exactly one cycle after CLK changes from false to true. M starts false, so
        /// CLK already true on the first call counts as an edge.
        /// </summary>
        public void OnCycle()
        {
            Q = ( CLK == true ) && ( M == false );

            M = CLK;
        }
    }
}
