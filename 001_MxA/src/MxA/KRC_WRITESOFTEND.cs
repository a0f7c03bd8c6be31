using System;
using static MxA.GLOBAL;
namespace MxA
{
    /// <summary>
    /// Sends command 17 with lower and upper limits for axes 1 to 6 only. Unlike the other command
    /// blocks, it writes no integer parameter.
    /// </summary>
    public class KRC_WRITESOFTEND
    {
        /// <summary>Id of the axis group</summary>
        public short AXISGROUPIDX;
        /// <summary>Execute the command</summary>
        public bool EXECUTECMD;
        /// <summary>Lower limit for axis 1</summary>
        public float A1_MIN;
        /// <summary>Upper limit for axis 1</summary>
        public float A1_MAX;
        /// <summary>Lower limit for axis 2</summary>
        public float A2_MIN;
        /// <summary>Upper limit for axis 2</summary>
        public float A2_MAX;
        /// <summary>Lower limit for axis 3</summary>
        public float A3_MIN;
        /// <summary>Upper limit for axis 3</summary>
        public float A3_MAX;
        /// <summary>Lower limit for axis 4</summary>
        public float A4_MIN;
        /// <summary>Upper limit for axis 4</summary>
        public float A4_MAX;
        /// <summary>Lower limit for axis 5</summary>
        public float A5_MIN;
        /// <summary>Upper limit for axis 5</summary>
        public float A5_MAX;
        /// <summary>Lower limit for axis 6</summary>
        public float A6_MIN;
        /// <summary>Upper limit for axis 6</summary>
        public float A6_MAX;
        /// <summary>Buffer mode</summary>
        public short BUFFERMODE;
        /// <summary>Command is active</summary>
        public bool BUSY { get; private set; }
        /// <summary>Command is successfully executed</summary>
        public bool DONE { get; private set; }
        /// <summary>Command is aborted</summary>
        public bool ABORTED { get; private set; }
        /// <summary>Function error occured (ErrorID valid)</summary>
        public bool ERROR { get; private set; }
        /// <summary>Error value</summary>
        public int ERRORID { get; private set; }
        /// <summary>
        /// Kept across cycles so the executor's state carries over between OnCycle calls.
        /// </summary>
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        public void OnCycle()
        {
            ERRORID = 0;
            // Only groups 1 to 5 are accepted. Any other index sets error 506 and returns before
            // the executor runs, leaving BUSY, DONE and ABORTED at their last values.
            if (!(AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5))
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            // Execute command
            this.MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            this.MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            this.MXA_EXECUTECOMMAND_1.CMDID = 17;// PRC command ID
            this.MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
            this.MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1; // Needed space in argument array
            this.MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            this.MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
            this.MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            this.MXA_EXECUTECOMMAND_1.OnCycle();
            // Filled only on cycles where the executor raises WRITECMDPAR. Axis k uses real slot
            // 2k-1 for its minimum and 2k for its maximum, so A4_MIN goes to slot 7, A4_MAX to
            // slot 8, and A6_MAX ends at slot 12.
            if (this.MXA_EXECUTECOMMAND_1.WRITECMDPAR)
            {
                // Set command parameter
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[1] = A1_MIN;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[2] = A1_MAX;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[3] = A2_MIN;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[4] = A2_MAX;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[5] = A3_MIN;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[6] = A3_MAX;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[7] = A4_MIN;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[8] = A4_MAX;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[9] = A5_MIN;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[10] = A5_MAX;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[11] = A6_MIN;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[12] = A6_MAX;
            }
            BUSY = this.MXA_EXECUTECOMMAND_1.BUSY;
            DONE = this.MXA_EXECUTECOMMAND_1.DONE;
            ABORTED = this.MXA_EXECUTECOMMAND_1.ABORTED;
            ERRORID = this.MXA_EXECUTECOMMAND_1.ERRORID;
            // Only a positive ERRORID sets ERROR.
            ERROR = (ERRORID > 0);
        }

        #region Ctor
        public KRC_WRITESOFTEND()
        {
        }
        #endregion Ctor
    }
}
