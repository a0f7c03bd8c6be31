/*
 * Runs a fixed command on axis group 1 to 5 through a private command executor, one step per
 * OnCycle call, and turns the twelve values it returns into short outputs. The caller sets
 * AXISGROUPIDX and EXECUTECMD before each call and reads DONE, ERROR, ERRORID and A1 to E6 after
 * it. The outputs are written only on a cycle where the executor flags return data, and otherwise
 * keep their last values. An index outside 1 to 5 sets error 506 without running the executor, and
 * leaves DONE as it was.
 */
namespace MxA
{
    public class KRC_READACTUALAXISVELOCITY
    {
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public bool DONE { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        public short A1 { get; private set; }
        public short A2 { get; private set; }
        public short A3 { get; private set; }
        public short A4 { get; private set; }
        public short A5 { get; private set; }
        public short A6 { get; private set; }
        public short E1 { get; private set; }
        public short E2 { get; private set; }
        public short E3 { get; private set; }
        public short E4 { get; private set; }
        public short E5 { get; private set; }
        public short E6 { get; private set; }

        /// <summary>
        /// One executor instance is kept for the block's whole life, so whatever state it holds
        /// carries over from one OnCycle call to the next.
        /// </summary>
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();

        public void OnCycle()
        {
            bool LOC_RETVAL = false;

            // ERRORID is cleared first so an id from an earlier cycle never survives; each path
            // below then sets it again.
            ERRORID = 0;

                // Only indices 1 to 5 reach the global axis group array, so 0 or 6 falls to the
                // error branch.
                if ((AXISGROUPIDX >= 1) && (AXISGROUPIDX <= 5))
                {
                    MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
                    MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
                    // The command is fixed: one slot, buffer mode 0, direct execution only with
                    // queueing off, and initialisation not ignored.
                    MXA_EXECUTECOMMAND_1.CMDID = 25;
                    MXA_EXECUTECOMMAND_1.BUFFERMODE = 0;
                    MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
                    MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
                    MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = false;
                    MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
                    // All executor inputs must be set before this call, and its outputs are read
                    // only after it.
                    MXA_EXECUTECOMMAND_1.OnCycle();
                    LOC_RETVAL = MXA_EXECUTECOMMAND_1.READCMDDATARET;

                    if (LOC_RETVAL)
                    {
                        // Return slots 1 to 6 feed A1 to A6 and slots 7 to 12 feed E1 to E6, so
                        // slot 8 ends up in E2; each value passes through REAL_TO_INT.
                        A1 = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1]);
                        A2 = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[2]);
                        A3 = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[3]);
                        A4 = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[4]);
                        A5 = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[5]);
                        A6 = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[6]);
                        E1 = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[7]);
                        E2 = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[8]);
                        E3 = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[9]);
                        E4 = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[10]);
                        E5 = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[11]);
                        E6 = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[12]);
                    }

                    DONE = MXA_EXECUTECOMMAND_1.DONE;
                    ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
                    // ERROR follows the id, so any positive ERRORID sets it and zero clears it.
                    ERROR = ERRORID > 0;
                }
                else
                {
                    ERRORID = 506;
                    ERROR = true;
                }

            return;
        }
    }

}
