/*
 * Copies six flat input values onto an owned APO structure each time OnCycle runs. Callers can set
 * plain fields and then pass the filled APO on.
 */
namespace MxA
{
    // -------------------------------------------------
    // MXA_VALUESTOAPO
    // Allows input to the APO structure via a flattened form
    // -------------------------------------------------
    public class MXA_VALUESTOAPO
    {
        // DCL (these are inputs to the node)
        public short                PTP_MODE = 0;
        public short                CP_MODE = 0;
        public short                CPTP = 0;
        public float                CDIS = 0.0f;
        public float                CORI = 0.0f;
        public short                CVEL = 0;

        public APO                  _APO_1 = new APO();
        public APO APO_1
        {
            get
            {
                return _APO_1;
            }
            private set
            {
                _APO_1.CopyFrom(value);
            }
        }

        // CODE
        public void OnCycle()
        {
            // APO_1 returns the one object held in _APO_1, so these writes change it in place.
            // Every cycle overwrites all six fields, and inputs set between cycles only reach the
            // APO at the next OnCycle.
            APO_1.PTP_MODE  = PTP_MODE;
            APO_1.CP_MODE   = CP_MODE;
            APO_1.CPTP      = CPTP;
            APO_1.CDIS      = CDIS;
            APO_1.CORI      = CORI;
            APO_1.CVEL      = CVEL;
        }
    }
}
