/*
 * Each OnCycle checks the axis-group index, drives a private MXA_EXECUTECOMMAND with command ID 47
 * for queued execution, and copies that block's status back to the outputs. The conveyor number is
 * written into the group's global command record only in the cycle the inner block raises
 * WRITECMDPAR, so OnCycle has to be called every cycle for the request to progress.
 */
namespace MxA
{
    public class KRC_DEACTIVATECONVINTERRUPT
    {
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        #region input
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short CONVEYORNUMBER;
        public short BUFFERMODE;
        #endregion
        #region output
        public bool BUSY { get; private set; }
        public bool ACTIVE { get; private set; }
        public bool DONE { get; private set; }
        public bool ABORTED { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        #endregion
        public void OnCycle()
        {
            // Only indices 1 to 5 reach the global array. Outside that range ERRORID 506 is set,
            // the inner block is not cycled, and BUSY, ACTIVE, DONE and ABORTED keep their
            // previous values.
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
                MXA_EXECUTECOMMAND_1.CMDID = 47;
                MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
                MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
                MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = false;
                MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
                MXA_EXECUTECOMMAND_1.OnCycle();
                // The parameter is written after the inner OnCycle, so it lands in the same cycle
                // the block asks for it.
                if (MXA_EXECUTECOMMAND_1.WRITECMDPAR)
                {
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(CONVEYORNUMBER);
                }

                BUSY = MXA_EXECUTECOMMAND_1.BUSY;
                ACTIVE = MXA_EXECUTECOMMAND_1.ACTIVE;
                DONE = MXA_EXECUTECOMMAND_1.DONE;
                ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
                ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
                // A nonzero ID from the inner block replaces the zero set above, and only positive
                // IDs raise ERROR.
                ERROR = ERRORID > 0;
            }
        }
    }
}
