/*
 * Reads analog output NUMBER on axis group 1 to 5 through a private command executor, in the same
 * pattern as the analog input block but with its own command id. NUMBER is written to parameter
 * slot 1 when the executor asks for parameters, and VALUE is taken from return slot 1 when data
 * comes back. VALUE keeps its last value on other cycles. An index outside 1 to 5 sets error 506
 * and does not run the executor.
 */
namespace MxA
{
    public class KRC_READANALOGOUTPUT
    {
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short NUMBER;
        public bool DONE { get; private set; }
        public float VALUE { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }

        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();

        public void OnCycle()
        {
            bool LOC_WRITECMDPAR = false;

            ERRORID = 0;

                if ((AXISGROUPIDX >= 1) && (AXISGROUPIDX <= 5))
                {
                    MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
                    MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
                    // Apart from this command id, the executor is set up exactly as for reading an
                    // analog input.
                    MXA_EXECUTECOMMAND_1.CMDID = 12;
                    MXA_EXECUTECOMMAND_1.BUFFERMODE = 0;
                    MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
                    MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
                    MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = false;
                    MXA_EXECUTECOMMAND_1.IGNOREINIT = false;

                    MXA_EXECUTECOMMAND_1.OnCycle();

                    LOC_WRITECMDPAR = MXA_EXECUTECOMMAND_1.WRITECMDPAR;

                    // The parameter is written only on the cycle the executor asks for it, so
                    // NUMBER has to be set by then.
                    if (LOC_WRITECMDPAR)
                    {
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(NUMBER);
                    }

                    if (MXA_EXECUTECOMMAND_1.READCMDDATARET)
                    {
                        // VALUE changes only on a cycle with return data, so a caller should wait
                        // for DONE before trusting it.
                        VALUE = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1];
                    }

                    DONE = MXA_EXECUTECOMMAND_1.DONE;
                    ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
                    ERROR = ERRORID > 0;
                }
                else
                {
                    // DONE is not reset here and keeps whatever the last valid cycle left in it.
                    ERRORID = 506;
                    ERROR = true;
                }

            return;
        }
    }

}
