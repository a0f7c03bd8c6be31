/*
 * Forwards six pairs of minimum and maximum limits, for E1 to E6, to the selected axis group
 * through an owned MXA_EXECUTECOMMAND instance. Each OnCycle call first checks AXISGROUPIDX. It
 * then feeds the inputs and fixed settings (command id 19, size 2) to that instance and runs its
 * cycle. The twelve limits are copied into the group's CMDPARREAL slots only in cycles where the
 * instance raises WRITECMDPAR. BUSY, DONE, ABORTED and ERRORID mirror the inner instance and
 * change only when OnCycle runs.
 */
using System;
namespace MxA
{
    public class KRC_WRITESOFTENDEXT
    {
        /// <summary>
        /// Kept as a field so the inner command's state carries over from one OnCycle call to the
        /// next.
        /// </summary>
        MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public float E1_MIN;
        public float E1_MAX;
        public float E2_MIN;
        public float E2_MAX;
        public float E3_MIN;
        public float E3_MAX;
        public float E4_MIN;
        public float E4_MAX;
        public float E5_MIN;
        public float E5_MAX;
        public float E6_MIN;
        public float E6_MAX;
        public short BUFFERMODE;
        public bool BUSY { get; private set; }
        public bool DONE { get; private set; }
        public bool ABORTED { get; private set; }
        public bool ERROR { get; private set; }
        public Int32 ERRORID { get; private set; }
        public void OnCycle()
        {
            // Starts false and is set only from the inner instance after its cycle has run.
            bool writeCmdPar = default(System.Boolean);
            // Cleared first so that a 506 from an earlier bad index does not stick once a valid
            // index is given.
            ERRORID = 0;
            // The index must be 1 to 5 before it selects an entry of GLOBAL.KRC_AXISGROUPREFARR;
            // for example, 0 or 6 skips the command and reports 506.
            if (AXISGROUPIDX >= 1)
            {
                if (AXISGROUPIDX <= 5)
                {
                    MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
                    MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
                    MXA_EXECUTECOMMAND_1.CMDID = 19;
                    MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
                    MXA_EXECUTECOMMAND_1.COMMANDSIZE = 2;
                    MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
                    MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
                    MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
                    // All inputs above must be set before this call, and WRITECMDPAR read after
                    // it, so that the inner cycle sees this cycle's values.
                    MXA_EXECUTECOMMAND_1.OnCycle();
                    writeCmdPar = MXA_EXECUTECOMMAND_1.WRITECMDPAR;
                    if (writeCmdPar)
                    {
                        // Limits go in pairs from slot 13: axis Ek's minimum goes in 11+2k and its
                        // maximum in 12+2k, so E3 uses slots 17 and 18 and E6 uses 23 and 24.
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[13] = E1_MIN;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[14] = E1_MAX;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[15] = E2_MIN;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[16] = E2_MAX;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[17] = E3_MIN;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[18] = E3_MAX;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[19] = E4_MIN;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[20] = E4_MAX;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[21] = E5_MIN;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[22] = E5_MAX;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[23] = E6_MIN;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[24] = E6_MAX;
                    }
                    ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
                    BUSY = MXA_EXECUTECOMMAND_1.BUSY;
                    DONE = MXA_EXECUTECOMMAND_1.DONE;
                    ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
                    // Only a positive error id counts as an error; zero or a negative id leaves
                    // ERROR false.
                    ERROR = ERRORID > 0;
                }
                else
                {
                    // BUSY, DONE and ABORTED are not touched on this path and keep whatever the
                    // last valid cycle left.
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
