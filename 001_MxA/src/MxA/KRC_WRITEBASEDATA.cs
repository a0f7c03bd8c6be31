/*
 * Sends a base-frame write command for one axis group through an MXA_EXECUTECOMMAND instance that
 * is driven on every OnCycle call. The base number and the six frame values are copied into the
 * group's shared COMMAND arrays only on the cycle in which the inner command asks for parameters.
 * Its status is then mirrored to the outputs.
 */
using CalriBex;
using static MxA.GLOBAL;
namespace MxA
{
    public class KRC_WRITEBASEDATA
    {
        /// <summary>ID of the axis group</summary>
        public short AXISGROUPIDX;
        /// <summary>Execute command</summary>
        public bool EXECUTECMD;
        /// <summary>Base number</summary>
        public short BASENO;
        /// <summary>Base data</summary>
        public FRAME BASEDATA
        {
            get
                => _BASEDATA;
            // Values are copied into the existing _BASEDATA instance, so the reference the getter
            // returns never changes.
            set
                => _BASEDATA.CopyFrom(value);
        }
        public FRAME _BASEDATA = new FRAME();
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
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        public void OnCycle()
        {
            ERRORID = 0;
            // An index outside 1–5 reports error 506 and skips the inner command. BUSY, DONE and
            // ABORTED are left as they were.
            if (!(AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5))
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            // Execute command
            this.MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            this.MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            this.MXA_EXECUTECOMMAND_1.CMDID = 23; // PRC command id
            this.MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
            this.MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1; // Needed space in argument array
            this.MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            this.MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
            this.MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            // WRITECMDPAR is read right after this call, so the parameter block has to follow it.
            this.MXA_EXECUTECOMMAND_1.OnCycle();
            if (this.MXA_EXECUTECOMMAND_1.WRITECMDPAR)
            {
                // Set command parameter
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = INT_TO_DINT(BASENO);
                // X, Y and Z fill real slots 1–3 and A, B and C fill slots 4–6. BASENO is widened
                // with INT_TO_DINT into integer slot 1.
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[1] = BASEDATA.X;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[2] = BASEDATA.Y;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[3] = BASEDATA.Z;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[4] = BASEDATA.A;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[5] = BASEDATA.B;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[6] = BASEDATA.C;
            }
            BUSY = this.MXA_EXECUTECOMMAND_1.BUSY;
            DONE = this.MXA_EXECUTECOMMAND_1.DONE;
            ABORTED = this.MXA_EXECUTECOMMAND_1.ABORTED;
            ERRORID = this.MXA_EXECUTECOMMAND_1.ERRORID;
            // ERROR follows ERRORID and is cleared on the first valid cycle whose inner command
            // reports no error.
            ERROR = (ERRORID > 0);
        }

        #region Ctor
        #endregion Ctor
    }
}
