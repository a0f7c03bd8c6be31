/*
 * Sends a single digital-output write command for one axis group through an MXA_EXECUTECOMMAND
 * instance on every OnCycle call. The output number, value, pulse length and continue flag are
 * written into the group's shared COMMAND arrays only when the inner command raises WRITECMDPAR.
 * Its status is then copied back.
 */
using static MxA.GLOBAL;
namespace MxA
{
    public class KRC_WRITEDIGITALOUTPUT
    {
        /// <summary>ID of the axis group</summary>
        public short AXISGROUPIDX;
        /// <summary>Execute command</summary>
        public bool EXECUTECMD;
        /// <summary>Output number</summary>
        public short NUMBER;
        /// <summary>Value</summary>
        public bool VALUE;
        /// <summary>Pulse length. 0 means forever</summary>
        public float PULSE;
        /// <summary>Dynamic behaviour</summary>
        public bool BCONTINUE;
        /// <summary>Buffer mode</summary>
        public short BUFFERMODE;
        /// <summary>Command is active</summary>
        public bool BUSY { get; private set; }
        /// <summary>Command is successfully executed</summary>
        public bool DONE { get; private set; }
        /// <summary>Command is aborted</summary>
        public bool ABORTED { get; private set; }
        /// <summary>Function error occurred (ErrorID valid)</summary>
        public bool ERROR { get; private set; }
        /// <summary>Error value</summary>
        public int ERRORID { get; private set; }
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        public void OnCycle()
        {
            ERRORID = 0;
            // Groups outside 1–5 get error 506, and the inner command is not run on that cycle.
            if (!(AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5))
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            // Execute command
            this.MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            this.MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            this.MXA_EXECUTECOMMAND_1.CMDID = 10; // PRC command id
            this.MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
            this.MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1; // Needed space in argument array
            this.MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            this.MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
            this.MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            // This call must run before the parameter block, because it sets WRITECMDPAR.
            this.MXA_EXECUTECOMMAND_1.OnCycle();
            if (this.MXA_EXECUTECOMMAND_1.WRITECMDPAR)
            {
                // Set command parameter
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = INT_TO_DINT(NUMBER);
                // The two booleans share CMDPARBOOL: VALUE goes to slot 2 and BCONTINUE to slot 1.
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[2] = VALUE;
                // PULSE is passed through unchanged, so a value of 0 keeps the meaning stated on
                // the field.
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[1] = PULSE;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[1] = BCONTINUE;
            }
            BUSY = this.MXA_EXECUTECOMMAND_1.BUSY;
            DONE = this.MXA_EXECUTECOMMAND_1.DONE;
            ABORTED = this.MXA_EXECUTECOMMAND_1.ABORTED;
            ERRORID = this.MXA_EXECUTECOMMAND_1.ERRORID;
            // ERROR is true only while the mirrored ERRORID is positive.
            ERROR = (ERRORID > 0);
        }
        #region Ctor
        #endregion Ctor
    }
}
