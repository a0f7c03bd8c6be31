
namespace MxA
{
    /// <summary>
    /// Queues command 3 for one axis group on each OnCycle call. EXECUTECMD becomes the command's
    /// EXECUTE input, and the status outputs mirror the inner command block.
    /// </summary>
    public class KRC_SETDISTANCETRIGGER
    {
        /// <summary>Command PATH
        /// </summary>
        public short AXISGROUPIDX;

        /// <summary>Command Distance (on/off)
        /// </summary>
        public bool EXECUTECMD;

        /// <summary>Command Distance
        /// </summary>
        public short DISTANCE;

        /// <summary>Command Delay
        /// </summary>
        public short DELAY;

        /// <summary>Command output
        /// </summary>
        public short OUTPUT;

        /// <summary>Command state
        /// </summary>
        public bool VALUE;

        /// <summary>Command pulse time
        /// </summary>
        public float PULSE;

        /// <summary>
        ///  0: Blending not permitted
        /// +1: Blending with previous motion permitted
        /// -1: Blending with subsequent motion permitted
        ///  3: Blending with previous and subsequent motion permitted
        ///  4: Blending not permitted and SYNC task active
        ///  Default value (1)
        /// </summary>
        public short BUFFERMODE;

        /// <summary>TRUE: function has been activated and not finished yet
        /// </summary>
        public bool BUSY { get; private set; }

        /// <summary>TRUE: function has been finished successfully
        /// </summary>
        public bool DONE { get; private set; }

        /// <summary>TRUE: function has been aborted other reason
        /// </summary>
        public bool ABORTED { get; private set; }

        /// <summary>TRUE: function has aborted with an error
        /// </summary>
        public bool ERROR { get; private set; }

        /// <summary>
        /// 1816 | Command interrupted by error stop.
        /// 1817 | Command interrupted by emergency stop.
        /// 1826 | Timeout, Response from controller (KRC) was not received in the expected time. 
        /// 1843 | Command was rejected by the controller (KRC).
        /// 506  | The axis group index is not legal - set an index greater than 0 and smaller than 6.
        /// </summary>
        public int ERRORID { get; private set; }

        /// <summary>OnCycle
        /// </summary>
        public void OnCycle()
        {
            // Cleared on every call so that an old code does not linger once the inputs become
            // valid.
            ERRORID = 0;

            // This is the same 1 to 5 range that the 506 text gives. All
            // GLOBAL.KRC_AXISGROUPREFARR access below stays inside it.
            if (AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5)
            {
                MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
                MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
                MXA_EXECUTECOMMAND_1.CMDID = 3;
                MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
                MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
                MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = false;
                MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
                MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
                MXA_EXECUTECOMMAND_1.OnCycle();

                // The command block must run first. Parameters are copied only on a call where it
                // raises WRITECMDPAR, so this flag is read after its OnCycle.
                if (MXA_EXECUTECOMMAND_1.WRITECMDPAR)
                {
                    // Slot layout for command 3: DISTANCE, DELAY and OUTPUT go in INT slots 1 to
                    // 3, VALUE in BOOL slot 1, and PULSE in REAL slot 1.
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(DISTANCE);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2] = GLOBAL.INT_TO_DINT(DELAY);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[3] = GLOBAL.INT_TO_DINT(OUTPUT);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[1] = VALUE;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[1] = PULSE;
                }

                BUSY = MXA_EXECUTECOMMAND_1.BUSY;
                DONE = MXA_EXECUTECOMMAND_1.DONE;
                ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
                ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
                // Any positive code counts as an error, and 0 means none.
                ERROR = ERRORID > 0;
            }
            else
            {
                // The command block is not cycled here. BUSY, DONE and ABORTED keep their values
                // from the last call with a valid index.
                ERRORID = 506;
                ERROR = true;
            }

        }

        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
    }

}
