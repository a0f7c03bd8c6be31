/*
 * Each cycle checks the axis group index and, while MESSAGERESET is true, writes the reset flag
 * into that group's global control data and clears both of its stored error ids. When the stored
 * error id is 565, it first zeroes command parameters 1 to 100.
 */
namespace MxA
{
    public class KRC_MESSAGERESET
    {

        public short AXISGROUPIDX;
        public bool MESSAGERESET;
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        private short I;
        public void OnCycle()
        {
            // ERRORID is cleared only after this check, so 506 stays set until a valid index
            // arrives.
            if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }
            ERRORID = 0;
            ERROR = false;
            // While the input is false, no global state is written.
            if (!MESSAGERESET)
            {
                return;
            }
            if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTERRORID == 565)
            {
                I = 1;
                // The loop covers indices 1 through 100 inclusive and leaves element 0 unchanged.
                while (!(I > 100))
                {
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[I] = 0f;
                    I++;
                }
            }
            GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.MESSAGERESET = MESSAGERESET;
            GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTERRORID = 0;
            GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = 0;
        }
        public KRC_MESSAGERESET()
        {

        }
    }
}
