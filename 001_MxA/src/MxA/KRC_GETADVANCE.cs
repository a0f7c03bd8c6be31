/*
 * Each cycle, KRC_GETADVANCE runs command 37 for the axis group chosen by AXISGROUPIDX through its
 * own MXA_EXECUTECOMMAND instance, with EXECUTECMD driving that command's EXECUTE input. When the
 * command reports returned data, three values from the group's shared CMDDATARETURN array become
 * COUNT, MAXWAITTIME and MODE. DONE and ERRORID mirror the inner command, while an index outside 1
 * to 5 skips the command and reports 506.
 */
namespace MxA
{
    public class KRC_GETADVANCE
    {
        public short AXISGROUPIDX;
        public bool DONE { get; private set; }
        public short COUNT { get; private set; }
        public short MAXWAITTIME { get; private set; }
        public short MODE { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        public bool EXECUTECMD;


        MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        public KRC_GETADVANCE() { }

        public void OnCycle()
        {
            // Only indices 1 through 5 are used to address GLOBAL.KRC_AXISGROUPREFARR; any other
            // value leaves DONE and the three outputs unchanged.
            if (AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5)
            {
                MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
                MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
                MXA_EXECUTECOMMAND_1.CMDID = 37;
                MXA_EXECUTECOMMAND_1.BUFFERMODE = 0;
                MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
                MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
                MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = false;
                MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
                MXA_EXECUTECOMMAND_1.OnCycle();
                if (MXA_EXECUTECOMMAND_1.READCMDDATARET == true)
                {
                    // Return slots 1 to 3 are converted with REAL_TO_INT, and on cycles without
                    // returned data the outputs keep their previous values.
                    COUNT = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1]);
                    MAXWAITTIME = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[2]);
                    MODE = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[3]);
                }
                DONE = MXA_EXECUTECOMMAND_1.DONE;
                ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
                // ERROR is true only for a positive ERRORID, so 0 means no error.
                ERROR = ERRORID > 0;
            }
            else
            {
                ERRORID = 506;
                ERROR = true;
            }
        }

    }
}
