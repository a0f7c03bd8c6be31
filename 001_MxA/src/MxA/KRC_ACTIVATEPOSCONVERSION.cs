/*
 * Queues a command that switches position conversion on or off for an axis group and sends the
 * coordinate system to display along with it. Each OnCycle checks the index and drives an
 * MXA_EXECUTECOMMAND instance in queued mode with buffer mode 2. It fills the parameter slots when
 * the executor asks for them and copies the executor's status to the outputs.
 */
using static MxA.GLOBAL;

namespace MxA
{
    public class KRC_ACTIVATEPOSCONVERSION
    {
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public bool ACTIVATECONVERSION;
        public COORDSYS COORDSYSTODISPLAY;

        MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        
        public bool BUSY { get; private set; }
        public bool DONE { get; private set; }
        public bool ABORTED { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }

        public void OnCycle()
        {
            ERRORID = 0;

            // ERRORID has already been cleared above but ERROR has not, so an out-of-range index
            // sets 506 and returns with BUSY, DONE and ABORTED unchanged.
            if (!(AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5))
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            //'InputValues
            MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            MXA_EXECUTECOMMAND_1.CMDID = 68; //'$ACTIVE_POSCONVERSION
            MXA_EXECUTECOMMAND_1.BUFFERMODE = 2;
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
                // Boolean slot 1 carries the on/off switch, and integer slots 3 to 5 carry TOOL,
                // BASE and IPO_MODE widened with INT_TO_DINT. They are written only in the cycle
                // where the executor reports WRITECMDPAR.
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[1] = ACTIVATECONVERSION;    //'KRC->KRL
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[3] = INT_TO_DINT(COORDSYSTODISPLAY.TOOL);    //'KRC->KRL
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[4] = INT_TO_DINT(COORDSYSTODISPLAY.BASE);    //'KRC->KRL
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[5] = INT_TO_DINT(COORDSYSTODISPLAY.IPO_MODE);    //'KRC->KRL
            }

            //'KRC->PLC
            BUSY = MXA_EXECUTECOMMAND_1.BUSY;
            DONE = MXA_EXECUTECOMMAND_1.DONE;
            // Unlike the abort block, ABORTED is reported on its own here and does not set DONE.
            ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
            ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
            ERROR = ERRORID > 0;
        }
    }
}
