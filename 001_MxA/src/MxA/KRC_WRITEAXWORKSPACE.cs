/*
 * Sends one workspace-write command for an axis group by passing its inputs to an
 * MXA_EXECUTECOMMAND instance on every cycle and copying that instance's status back out. OnCycle
 * must be called cyclically. The workspace number, the mode and twenty-four axis limits go into
 * the group's COMMAND arrays in the shared KRC_AXISGROUPREFARR only on the cycle in which the
 * inner command raises WRITECMDPAR.
 */
using System;
using static MxA.GLOBAL;
namespace MxA
{
    public class KRC_WRITEAXWORKSPACE
    {
        /// <summary>ID of the axis group</summary>
        public short AXISGROUPIDX;
        /// <summary>Execute the command</summary>
        public bool EXECUTECMD;
        /// <summary>Number of the new workspace</summary>
        public short WORKSPACENO;
        /// <summary>Type of workspace</summary>
        public short WORKSPACEMODE;
        /// <summary>Workspace data</summary>
        public AXBOX WORKSPACEDATA
        {
            get
                => _WORKSPACEDATA;
            // The setter copies values into the existing _WORKSPACEDATA instance instead of
            // replacing the reference, so the getter keeps returning the same object.
            set
                => this._WORKSPACEDATA.CopyFrom(value);
        }
        public AXBOX _WORKSPACEDATA = new AXBOX();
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
            // Only axis groups 1 to 5 pass. Any other index sets error 506 and returns before the
            // inner command runs, so BUSY, DONE and ABORTED keep their values from the last valid
            // cycle.
            if (!(AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5))
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            // Execute command
            this.MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            this.MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            this.MXA_EXECUTECOMMAND_1.CMDID = 50; // PRC command ID
            this.MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
            this.MXA_EXECUTECOMMAND_1.COMMANDSIZE = 2; // Needed space in argument array
            // Direct and queued execution are both enabled and IGNOREINIT stays false, the same
            // settings the other write blocks here use.
            this.MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            this.MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
            this.MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            // This call must come before the parameter block, because WRITECMDPAR is produced by
            // it.
            this.MXA_EXECUTECOMMAND_1.OnCycle();

            if (this.MXA_EXECUTECOMMAND_1.WRITECMDPAR)
            {
                // Set command parameter
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = WORKSPACENO; // SFB_INPUT
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2] = WORKSPACEMODE; // Workspace mode
                // Lower limits of A1–A6 fill slots 1–6 and upper limits fill slots 7–12, so axis n
                // uses slots n and n+6. For example, A3_N goes to slot 3 and A3_P to slot 9.
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[1] = WORKSPACEDATA.A1_N;// A1M
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[2] = WORKSPACEDATA.A2_N;// A2M
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[3] = WORKSPACEDATA.A3_N; // A3M
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[4] = WORKSPACEDATA.A4_N;// A4M
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[5] = WORKSPACEDATA.A5_N;// A5M
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[6] = WORKSPACEDATA.A6_N; // A6M
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[7] = WORKSPACEDATA.A1_P; // A1P
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[8] = WORKSPACEDATA.A2_P; // A2P
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[9] = WORKSPACEDATA.A3_P; // A3P
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[10] = WORKSPACEDATA.A4_P; // A4P
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[11] = WORKSPACEDATA.A5_P; // A5P
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[12] = WORKSPACEDATA.A6_P; // A6P
                // The external axes repeat that layout shifted by 12: lower limits fill slots
                // 13–18 and upper limits fill slots 19–24, so E2_N lands in 14 and E2_P in 20.
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[13] = WORKSPACEDATA.E1_N; // A7M
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[14] = WORKSPACEDATA.E2_N; // A8M
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[15] = WORKSPACEDATA.E3_N; // A9M
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[16] = WORKSPACEDATA.E4_N; // A10M
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[17] = WORKSPACEDATA.E5_N; // A11M
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[18] = WORKSPACEDATA.E6_N; // A12M
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[19] = WORKSPACEDATA.E1_P; // A7P
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[20] = WORKSPACEDATA.E2_P; // A8P
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[21] = WORKSPACEDATA.E3_P; // A9P
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[22] = WORKSPACEDATA.E4_P; // A10P
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[23] = WORKSPACEDATA.E5_P; // A11P
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[24] = WORKSPACEDATA.E6_P; // A12P
            }

            // Status is mirrored on every valid cycle, which overwrites the ERRORID reset made at
            // the start.
            BUSY = this.MXA_EXECUTECOMMAND_1.BUSY;
            DONE = this.MXA_EXECUTECOMMAND_1.DONE;
            ABORTED = this.MXA_EXECUTECOMMAND_1.ABORTED;
            ERRORID = this.MXA_EXECUTECOMMAND_1.ERRORID;
            // ERROR is derived rather than copied, so it is true exactly when the inner command
            // reports a positive ERRORID.
            ERROR = (ERRORID > 0);
        }

        #region Ctor
        public KRC_WRITEAXWORKSPACE()
        {
        }
        #endregion Ctor
    }
}
