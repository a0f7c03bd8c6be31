using System;
using static MxA.GLOBAL;
namespace MxA
{
    /// <summary>
    /// Sends command 15 with the tool number in integer slot 1 and ten reals: M in slot 1, X, Y, Z
    /// in 2 to 4, A, B, C in 5 to 7, and JX, JY, JZ in 8 to 10.
    /// </summary>
    public class KRC_WRITELOADDATA
    {
        /// <summary>ID of the axis group</summary>
        public short AXISGROUPIDX;
        /// <summary>Execute command</summary>
        public bool EXECUTECMD;
        /// <summary>Tool number</summary>
        public short TOOL;
        /// <summary>Load mass</summary>
        public float M;
        /// <summary>X position of the center of gravity</summary>
        public float X;
        /// <summary>Y position of the center of gravity</summary>
        public float Y;
        /// <summary>Z position of the center of gravity</summary>
        public float Z;
        /// <summary>Moment of inertia ratio around the A axis</summary>
        public float A;
        /// <summary>Moment of inertia ratio around the B axis</summary>
        public float B;
        /// <summary>Moment of inertia ratio around the C axis</summary>
        public float C;
        /// <summary>Mass moment of inertia with respect to the X axis</summary>
        public float JX;
        /// <summary>Mass moment of inertia with respect to the Y axis</summary>
        public float JY;
        /// <summary>Mass moment of inertia with respect to the Z axis</summary>
        public float JZ;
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
        /// <summary>
        /// Kept across cycles so the executor's state carries over from one OnCycle call to the
        /// next.
        /// </summary>
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        public void OnCycle()
        {
            ERRORID = 0;
            // ERRORID is cleared first, so a cycle with a valid group starts from zero. An index
            // outside 1 to 5 sets 506 and returns before the executor runs.
            if (!(AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5))
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            // Execute command
            this.MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            this.MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            this.MXA_EXECUTECOMMAND_1.CMDID = 15; // PRC command id
            this.MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
            this.MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1; // Needed space in argument array
            this.MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            this.MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
            this.MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            this.MXA_EXECUTECOMMAND_1.OnCycle();
            // The slots belong to the axis group in GLOBAL and are shared with the other command
            // blocks of that group. They are filled only on cycles where the executor, already run
            // above, raises WRITECMDPAR.
            if (this.MXA_EXECUTECOMMAND_1.WRITECMDPAR)
            {
                // Set command parameter
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = INT_TO_DINT(TOOL);
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[1] = M;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[2] = X;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[3] = Y;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[4] = Z;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[5] = A;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[6] = B;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[7] = C;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[8] = JX;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[9] = JY;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[10] = JZ;
            }
            BUSY = this.MXA_EXECUTECOMMAND_1.BUSY;
            DONE = this.MXA_EXECUTECOMMAND_1.DONE;
            ABORTED = this.MXA_EXECUTECOMMAND_1.ABORTED;
            ERRORID = this.MXA_EXECUTECOMMAND_1.ERRORID;
            // Only a positive ERRORID sets ERROR.
            ERROR = (ERRORID > 0);
        }

        #region Ctor
        #endregion Ctor
    }
}
