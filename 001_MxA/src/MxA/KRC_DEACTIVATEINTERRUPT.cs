/*
 * Queues command ID 7 for one axis group through a private MXA_EXECUTECOMMAND, with the interrupt
 * number as its only parameter, and mirrors the inner block's BUSY, DONE, ABORTED and error
 * status. OnCycle has to run every cycle: the inner block sees EXECUTECMD each time, and the
 * interrupt number is copied into the group's global command record only in the cycle WRITECMDPAR
 * is set.
 */
namespace MxA
{
    public class KRC_DEACTIVATEINTERRUPT
    {
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        #region input
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short INTERRUPT;
        public short BUFFERMODE;
        #endregion
        #region output
        public bool BUSY { get; private set; }
        public bool DONE { get; private set; }
        public bool ABORTED { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        #endregion
        public void OnCycle()
        {
            // An index outside 1 to 5 yields ERRORID 506 without cycling the inner block or
            // touching the global array, and the other outputs stay as they were.
            if ((AXISGROUPIDX < 1) || (AXISGROUPIDX > 5))
            {
                ERRORID = 506;
                ERROR = true;
            }
            else
            {
                ERRORID = 0;
                ERROR = false;
                MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
                MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
                MXA_EXECUTECOMMAND_1.CMDID = 7;
                MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
                MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
                MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = false;
                MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
                MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
                MXA_EXECUTECOMMAND_1.OnCycle();
                if (MXA_EXECUTECOMMAND_1.WRITECMDPAR)
                {
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(INTERRUPT);
                }

                BUSY = MXA_EXECUTECOMMAND_1.BUSY;
                DONE = MXA_EXECUTECOMMAND_1.DONE;
                ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
                // ERRORID is taken from the inner block on every valid cycle, so a zero there
                // clears an earlier error here.
                ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
                ERROR = ERRORID > 0;
            }
        }
    }
}
