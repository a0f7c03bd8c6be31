namespace MxA
{
    // -------------------------------------------------
    // MXA_VALUESTOCOORDSYS
    // Allows input to the COORDSYS structure via a flattened form
    // -------------------------------------------------
    public class MXA_VALUESTOCOORDSYS
    {
        // DCL (these are inputs to the node)
        public short                TOOL = 0;
        public short                BASE = 0;
        public short                IPO_MODE = 0;

        /// <summary>
        /// Same instance as COORDSYS_1. It is updated only when OnCycle runs.
        /// </summary>
        public COORDSYS             _COORDSYS_1 = new COORDSYS();
        public COORDSYS COORDSYS_1
        {
            get
            {
                return _COORDSYS_1;
            }
            // Copies values into the existing instance instead of replacing it.
            private set
            {
                _COORDSYS_1.CopyFrom(value);
            }
        }

        // CODE
        public void OnCycle()
        {
            // Inputs reach COORDSYS_1 only here. Changes made between cycles show after the next
            // call.
            COORDSYS_1.TOOL = TOOL;
            COORDSYS_1.BASE = BASE;
            COORDSYS_1.IPO_MODE = IPO_MODE;
        }
    }
}
