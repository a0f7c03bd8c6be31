/*
 * Copies the actual velocity of axis group 1 to 5 from the global state on each call. VALID needs
 * the group to be initialised and online, and a bad index clears VALID but leaves VALUE unchanged.
 */
namespace MxA
{
    public class KRC_READACTUALVELOCITY
    {
        public short AXISGROUPIDX;
        public bool VALID { get; private set; }
        public float VALUE { get; private set; }
        public void OnCycle()
        {
            if ((AXISGROUPIDX >= 1) && (AXISGROUPIDX <= 5))
            {
                VALID = (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED) && (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE);
                VALUE = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.VELACT;
            }
            else
            {
                VALID = false;
            }

            return;
        }
    }

}
