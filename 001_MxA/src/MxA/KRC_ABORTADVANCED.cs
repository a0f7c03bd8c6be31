/*
 * Queues one abort command for an axis group through an MXA_EXECUTECOMMAND instance and passes
 * BRAKEREACTION to the controller as its parameter. Each OnCycle checks the index and drives the
 * executor. It writes the parameter when the executor asks for it, then mirrors the executor and
 * group state into the outputs.
 */
using static MxA.GLOBAL;

namespace MxA
{
    public class KRC_ABORTADVANCED
    {
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public int BRAKEREACTION;

        MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();

        public bool BUSY { get; private set; }
        public bool DONE { get; private set; }
        public bool ERROR { get; private set; }
        public bool ACTIVE { get; private set; }
        public int ERRORID { get; private set; }

        public void OnCycle()
        {
            // The index is checked before ERRORID and ERROR are cleared, so an out-of-range index
            // keeps ERROR true and leaves the other outputs at their last values.
            if (!(AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5))
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            ERRORID = 0;
            ERROR = false;

            //'InputValues
            MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            MXA_EXECUTECOMMAND_1.CMDID = 58;// '$ABORT_ADVANCED
            MXA_EXECUTECOMMAND_1.BUFFERMODE = 1;
            MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;

            //'Call the CMD EXECUTOR
            MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = false;
            MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
            MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            MXA_EXECUTECOMMAND_1.OnCycle();

            bool CMDOKAY = MXA_EXECUTECOMMAND_1.WRITECMDPAR;

            //'Additional INPUTS
            if (CMDOKAY)
            {
                // Written only in the cycle where the executor reports WRITECMDPAR, into integer
                // parameter slot 1.
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = BRAKEREACTION;
            }

            //'KRC->PLC
            BUSY = MXA_EXECUTECOMMAND_1.BUSY;
            ACTIVE = KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.ABORTACTIVE;
            // An aborted command also counts as done.
            DONE = MXA_EXECUTECOMMAND_1.DONE || MXA_EXECUTECOMMAND_1.ABORTED;

            ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
            ERROR = ERRORID > 0;
        }
    }
}
