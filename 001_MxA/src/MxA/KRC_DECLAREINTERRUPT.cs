/*
 * Builds command ID 5 for one axis group and hands it to a private MXA_EXECUTECOMMAND for queued
 * execution, with four parameters: interrupt number, reaction, input number and input value. Each
 * OnCycle validates the index and drives the inner block. Only in the cycle the block raises
 * WRITECMDPAR does it fill the group's global command record. Last, it copies the inner block's
 * status to the outputs, so the result is a single request whose progress is reported through
 * BUSY, DONE, ABORTED and the error outputs.
 */
namespace MxA
{
    public class KRC_DECLAREINTERRUPT
    {
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        #region input
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short INTERRUPT;
        public short INPUT;
        public bool INPUTVALUE;
        public short REACTION;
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
            // Indices outside 1 to 5 set ERRORID 506 and skip the inner block and the global array
            // entirely, leaving the other outputs unchanged.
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
                MXA_EXECUTECOMMAND_1.CMDID = 5;
                MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
                MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
                MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = false;
                MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
                MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
                MXA_EXECUTECOMMAND_1.OnCycle();
                if (MXA_EXECUTECOMMAND_1.WRITECMDPAR)
                { //only write cmdpar when active writing
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[1] = INPUTVALUE;
                    // The three shorts are widened with INT_TO_DINT into integer slots 1 to 3, in
                    // the order interrupt, reaction, input. The boolean goes into its own slot 1.
                    // Reordering these assignments changes which value is sent as which parameter.
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(INTERRUPT);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2] = GLOBAL.INT_TO_DINT(REACTION);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[3] = GLOBAL.INT_TO_DINT(INPUT);

                }
                BUSY = MXA_EXECUTECOMMAND_1.BUSY;
                DONE = MXA_EXECUTECOMMAND_1.DONE;
                ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
                ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
                ERROR = ERRORID > 0;
            }
        }
    }
}
