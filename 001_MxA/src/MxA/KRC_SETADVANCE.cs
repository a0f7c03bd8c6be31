/*
 * Sends command ID 36 to an axis group through MXA_EXECUTECOMMAND, with both direct and queued
 * execution enabled and the caller's BUFFERMODE passed through. COUNT, MAXWAITTIME and MODE go out
 * as its integer parameters. BUSY, DONE, ABORTED and ERRORID are copied from the sub-command on
 * every cycle.
 */
namespace MxA
{
    public class KRC_SETADVANCE
    {
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short COUNT;
        public short MAXWAITTIME;
        public short MODE;
        public short BUFFERMODE;

        public bool BUSY { get; private set; }
        public bool DONE { get; private set; }
        public bool ABORTED { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }

        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();

        public void OnCycle()
        {
            ERRORID = 0;
            // An out-of-range index returns before the sub-command is cycled. BUSY, DONE and
            // ABORTED keep their last values, and error 506 is reported.
            if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            MXA_EXECUTECOMMAND_1.CMDID = 36;
            MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
            MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
            MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
            MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            MXA_EXECUTECOMMAND_1.OnCycle();

            // The parameters are written into slots 1 to 3, each widened with INT_TO_DINT, only
            // while WRITECMDPAR is set.
            if (MXA_EXECUTECOMMAND_1.WRITECMDPAR)
            {
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(COUNT);
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2] = GLOBAL.INT_TO_DINT(MAXWAITTIME);
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[3] = GLOBAL.INT_TO_DINT(MODE);
            }

            BUSY = MXA_EXECUTECOMMAND_1.BUSY;
            DONE = MXA_EXECUTECOMMAND_1.DONE;
            ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
            ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
            ERROR = ERRORID > 0;
        }
    }
}
