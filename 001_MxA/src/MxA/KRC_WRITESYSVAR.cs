/*
 * Passes an index, a continue flag and ten real values to the selected axis group as command id 28
 * through an owned MXA_EXECUTECOMMAND instance. On each OnCycle call the group index is checked,
 * and the inner instance is configured and cycled. The parameters are copied into the group's
 * bool, integer and real command arrays only in cycles where it reports WRITECMDPAR. BUSY, DONE,
 * ABORTED and ERRORID then mirror the inner instance.
 */
using System;
namespace MxA
{
    public class KRC_WRITESYSVAR
    {
        /// <summary>
        /// One inner instance per block, so its state persists across OnCycle calls.
        /// </summary>
        MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short INDEX;
        public float VALUE1;
        public float VALUE2;
        public float VALUE3;
        public float VALUE4;
        public float VALUE5;
        public float VALUE6;
        public float VALUE7;
        public float VALUE8;
        public float VALUE9;
        public float VALUE10;
        public bool BCONTINUE;
        public short BUFFERMODE;
        public bool BUSY { get; private set; }
        public bool DONE { get; private set; }
        public bool ABORTED { get; private set; }
        public bool ERROR { get; private set; }
        public Int32 ERRORID { get; private set; }
        public void OnCycle()
        {
            // Reset each cycle so that a 506 from an earlier out-of-range index clears once the
            // index is valid.
            ERRORID = 0;
            // The accepted range is 1 to 5 inclusive; outside it nothing is sent to the inner
            // instance and ERRORID becomes 506.
            if (AXISGROUPIDX >= 1)
            {
                if (AXISGROUPIDX <= 5)
                {
                    MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
                    MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
                    MXA_EXECUTECOMMAND_1.CMDID = 28;
                    MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
                    MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
                    MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
                    MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
                    MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
                    // Inputs must be set before this call and WRITECMDPAR read after it, so the
                    // parameters are written in the same cycle the inner instance asks for them.
                    MXA_EXECUTECOMMAND_1.OnCycle();
                    if (MXA_EXECUTECOMMAND_1.WRITECMDPAR)
                    {
                        // BCONTINUE and INDEX both take slot 1 of their arrays; INDEX passes
                        // through GLOBAL.INT_TO_DINT before it is stored.
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[1] = BCONTINUE;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(INDEX);
                        // VALUE1 to VALUE10 map one to one onto CMDPARREAL[1] to [10], so for
                        // example VALUE7 lands in slot 7.
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[1] = VALUE1;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[2] = VALUE2;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[3] = VALUE3;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[4] = VALUE4;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[5] = VALUE5;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[6] = VALUE6;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[7] = VALUE7;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[8] = VALUE8;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[9] = VALUE9;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[10] = VALUE10;
                    }
                    ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
                    BUSY = MXA_EXECUTECOMMAND_1.BUSY;
                    DONE = MXA_EXECUTECOMMAND_1.DONE;
                    ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
                    // A negative ERRORID from the inner instance leaves ERROR false.
                    ERROR = ERRORID > 0;
                }
                else
                {
                    // BUSY, DONE and ABORTED are left as they were on this path.
                    ERRORID = 506;
                    ERROR = true;
                }
            }
            else
            {
                ERRORID = 506;
                ERROR = true;
            }
        }
    }
}
