/*
 * Reads one axis group's workspace in two requests, each an MXA_EXECUTECOMMAND handshake with
 * command ID 49. The first request returns a mode and the second returns twelve values for a BOX.
 * NSTATE orders the two requests. Results are staged in M_WORKSPACEMODE and M_WORKSPACEDATA and
 * reach the outputs only when the sequence finishes. OnCycle must run every cycle while EXECUTECMD
 * stays high; a low EXECUTECMD restarts the sequence and zeroes the outputs.
 */
using CalriBex;
namespace MxA
{
    public class KRC_READWORKSPACE
    {
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short WORKSPACENO;

        public bool DONE { get; private set; }
        public short WORKSPACEMODE { get; private set; }
        /// <summary>
        /// The setter hands the value to CopyFrom on the held _WORKSPACEDATA instead of replacing
        /// the reference.
        /// </summary>
        public BOX WORKSPACEDATA { get => _WORKSPACEDATA; private set => _WORKSPACEDATA.CopyFrom(value); }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }

        /// <summary>
        /// Sequence step: 0 requests the mode, 1 requests the data, 2 means finished, and 9 means
        /// stopped after a sub-command error. Only a low EXECUTECMD brings it back to 0.
        /// </summary>
        private short NSTATE;
        private short M_WORKSPACEMODE;
        public BOX _WORKSPACEDATA = new BOX();
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_0 = new MXA_EXECUTECOMMAND();
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        private BOX _M_WORKSPACEDATA = new BOX();
        private BOX M_WORKSPACEDATA { get => _M_WORKSPACEDATA; set => _M_WORKSPACEDATA.CopyFrom(value); }

        public void OnCycle()
        {
            ERRORID = 0;
            // The index must be 1 to 5 before GLOBAL.KRC_AXISGROUPREFARR is touched. On failure
            // the sub-commands are not cycled, NSTATE and the previous outputs stay as they were,
            // and ERRORID is 506.
            if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            // A low EXECUTECMD restarts the sequence and publishes the zeroed staging values, so
            // both outputs read 0 whenever the block is not commanded.
            if (!EXECUTECMD)
            {
                NSTATE = 0;
                M_WORKSPACEMODE = 0;
                M_WORKSPACEDATA.X = 0;
                M_WORKSPACEDATA.Y = 0;
                M_WORKSPACEDATA.Z = 0;
                M_WORKSPACEDATA.A = 0;
                M_WORKSPACEDATA.B = 0;
                M_WORKSPACEDATA.C = 0;
                M_WORKSPACEDATA.X1 = 0;
                M_WORKSPACEDATA.X2 = 0;
                M_WORKSPACEDATA.Y1 = 0;
                M_WORKSPACEDATA.Y2 = 0;
                M_WORKSPACEDATA.Z1 = 0;
                M_WORKSPACEDATA.Z2 = 0;
                WORKSPACEMODE = M_WORKSPACEMODE;
                WORKSPACEDATA = M_WORKSPACEDATA;
            }

            MXA_EXECUTECOMMAND_0.AXISGROUPIDX = AXISGROUPIDX;
            // This request is driven only in step 0, so it stops being driven once the mode has
            // been read or an error has moved NSTATE to 9.
            MXA_EXECUTECOMMAND_0.EXECUTE = EXECUTECMD && NSTATE == 0;
            MXA_EXECUTECOMMAND_0.CMDID = 49;
            MXA_EXECUTECOMMAND_0.BUFFERMODE = 0;
            MXA_EXECUTECOMMAND_0.COMMANDSIZE = 1;
            MXA_EXECUTECOMMAND_0.ENABLEDIRECTEXE = true;
            MXA_EXECUTECOMMAND_0.ENABLEQUEUEEXE = false;
            MXA_EXECUTECOMMAND_0.IGNOREINIT = false;
            MXA_EXECUTECOMMAND_0.OnCycle();

            if (MXA_EXECUTECOMMAND_0.WRITECMDPAR && NSTATE == 0)
            {
                // Slot 1 carries the workspace number, widened by INT_TO_DINT. Slot 3 holds 1
                // here, while the second request writes 2 in the same slot, which is the only
                // parameter that differs between them.
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(WORKSPACENO);
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[3] = 1;
            }

            if (MXA_EXECUTECOMMAND_0.READCMDDATARET && NSTATE == 0)
            {
                // The mode comes back as a real in return slot 1 and is converted with
                // REAL_TO_INT. NSTATE moves to 1 before MXA_EXECUTECOMMAND_1 is evaluated below,
                // so the second request starts in this same cycle.
                M_WORKSPACEMODE = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1]);
                NSTATE = 1;
            }

            if (MXA_EXECUTECOMMAND_0.ERROR)
            {
                // Step 9 matches neither execute condition, so no further request is driven until
                // EXECUTECMD falls.
                NSTATE = 9;
                ERROR = true;
                ERRORID = MXA_EXECUTECOMMAND_0.ERRORID;
            }

            MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD && NSTATE == 1;
            MXA_EXECUTECOMMAND_1.CMDID = 49;
            MXA_EXECUTECOMMAND_1.BUFFERMODE = 0;
            MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
            MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = false;
            MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            MXA_EXECUTECOMMAND_1.OnCycle();

            if (MXA_EXECUTECOMMAND_1.WRITECMDPAR && NSTATE == 1)
            {
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(WORKSPACENO);
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[3] = 2;
            }

            // Return slots 1 to 12 map in order onto X, Y, Z, A, B, C, X1, X2, Y1, Y2, Z1 and Z2.
            if (MXA_EXECUTECOMMAND_1.READCMDDATARET && NSTATE == 1)
            {
                M_WORKSPACEDATA.X = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1];
                M_WORKSPACEDATA.Y = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[2];
                M_WORKSPACEDATA.Z = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[3];
                M_WORKSPACEDATA.A = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[4];
                M_WORKSPACEDATA.B = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[5];
                M_WORKSPACEDATA.C = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[6];
                M_WORKSPACEDATA.X1 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[7];
                M_WORKSPACEDATA.X2 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[8];
                M_WORKSPACEDATA.Y1 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[9];
                M_WORKSPACEDATA.Y2 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[10];
                M_WORKSPACEDATA.Z1 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[11];
                M_WORKSPACEDATA.Z2 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[12];
                NSTATE = 2;
            }

            if (MXA_EXECUTECOMMAND_1.ERROR)
            {
                NSTATE = 9;
                ERROR = true;
                ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
            }

            // DONE stays true for as long as EXECUTECMD remains high, because NSTATE leaves 2 only
            // through the reset branch.
            DONE = NSTATE == 2;

            if (NSTATE == 2)
            {
                WORKSPACEMODE = M_WORKSPACEMODE;
                WORKSPACEDATA = M_WORKSPACEDATA;
                ERROR = false;
                ERRORID = 0;
            }
            else
            {
                // ERRORID was cleared at the top of this cycle, so ERROR here reflects only an
                // error code a sub-command reported in this cycle.
                ERROR = ERRORID > 0;
            }
        }
    }
}
