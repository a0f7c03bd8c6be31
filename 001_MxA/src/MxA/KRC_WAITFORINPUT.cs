using static MxA.GLOBAL;
namespace MxA
{
    /// <summary>
    /// Sends command 32: the queue waits until digital input NUMBER equals VALUE. The number goes in
    /// integer slot 1, BCONTINUE in bool slot 1 and VALUE in bool slot 2, as KRC_WRITEDIGITALOUTPUT.
    /// </summary>
    public class KRC_WAITFORINPUT
    {
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short NUMBER;
        public bool VALUE;
        public bool BCONTINUE;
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
            if (!(AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5))
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }
            this.MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            // EXECUTE follows EXECUTECMD, which the caller keeps set until DONE.
            this.MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            this.MXA_EXECUTECOMMAND_1.CMDID = 32;
            this.MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
            this.MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
            this.MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            this.MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
            this.MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            this.MXA_EXECUTECOMMAND_1.OnCycle();
            // The parameters are written only in the cycle in which the command block asks for
            // them.
            if (this.MXA_EXECUTECOMMAND_1.WRITECMDPAR)
            {
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = INT_TO_DINT(NUMBER);
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[2] = VALUE;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[1] = BCONTINUE;
            }
            BUSY = this.MXA_EXECUTECOMMAND_1.BUSY;
            DONE = this.MXA_EXECUTECOMMAND_1.DONE;
            ABORTED = this.MXA_EXECUTECOMMAND_1.ABORTED;
            ERRORID = this.MXA_EXECUTECOMMAND_1.ERRORID;
            // ERROR is derived from ERRORID, so any positive id marks an error.
            ERROR = (ERRORID > 0);
        }
    }
}
