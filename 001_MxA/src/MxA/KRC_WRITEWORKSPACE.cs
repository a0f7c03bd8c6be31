/*
 * Sends a workspace number, a mode and a BOX to the selected axis group as command id 48 through
 * an owned MXA_EXECUTECOMMAND instance. OnCycle validates the group index, then configures and
 * cycles the inner instance. In cycles where it raises WRITECMDPAR, the number and mode go to
 * integer slots 1 and 2 and the box's twelve values to real slots 1 to 12. Afterwards the inner
 * status and error id are mirrored.
 */
using CalriBex;
using System;
namespace MxA
{
    public class KRC_WRITEWORKSPACE
    {
        /// <summary>
        /// Held as a field so that the inner command keeps its state from one OnCycle call to the
        /// next.
        /// </summary>
        MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short WORKSPACENO;
        public short WORKSPACEMODE;
        /// <summary>
        /// Exposed instance that the WORKSPACEDATA setter copies into rather than replacing, so
        /// references obtained from the getter stay current.
        /// </summary>
        public BOX _WORKSPACEDATA = new BOX();
        public BOX WORKSPACEDATA
        {
            get
            {
                return _WORKSPACEDATA;
            }
            set
            {
                _WORKSPACEDATA.CopyFrom(value);
            }
        }
        public short BUFFERMODE;
        public bool BUSY { get; private set; }
        public bool DONE { get; private set; }
        public bool ABORTED { get; private set; }
        public bool ERROR { get; private set; }
        public Int32 ERRORID { get; private set; }
        public void OnCycle()
        {
            // Reset first so that a 506 from an earlier bad index clears once a valid index is
            // supplied.
            ERRORID = 0;
            // Only indices 1 to 5 are used to reach GLOBAL.KRC_AXISGROUPREFARR; 0, negative values
            // or anything above 5 report 506.
            if (AXISGROUPIDX >= 1)
            {
                if (AXISGROUPIDX <= 5)
                {
                    MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
                    MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
                    MXA_EXECUTECOMMAND_1.CMDID = 48;
                    MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
                    MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
                    MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
                    MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
                    MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
                    // Inputs must be in place before this call, and WRITECMDPAR is read after it
                    // for the same cycle.
                    MXA_EXECUTECOMMAND_1.OnCycle();
                    if (MXA_EXECUTECOMMAND_1.WRITECMDPAR)
                    {
                        // Both shorts are assigned directly, without the GLOBAL.INT_TO_DINT call
                        // used for TOOLNO and INDEX in the other blocks.
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = WORKSPACENO;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2] = WORKSPACEMODE;
                        // X, Y, Z, A, B and C fill slots 1 to 6. The pairs X1/X2, Y1/Y2 and Z1/Z2
                        // follow in slots 7 to 12, so Z2 lands in slot 12.
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[1] = WORKSPACEDATA.X;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[2] = WORKSPACEDATA.Y;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[3] = WORKSPACEDATA.Z;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[4] = WORKSPACEDATA.A;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[5] = WORKSPACEDATA.B;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[6] = WORKSPACEDATA.C;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[7] = WORKSPACEDATA.X1;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[8] = WORKSPACEDATA.X2;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[9] = WORKSPACEDATA.Y1;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[10] = WORKSPACEDATA.Y2;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[11] = WORKSPACEDATA.Z1;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[12] = WORKSPACEDATA.Z2;
                    }
                    ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
                    BUSY = MXA_EXECUTECOMMAND_1.BUSY;
                    DONE = MXA_EXECUTECOMMAND_1.DONE;
                    ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
                    // Only a positive ERRORID sets ERROR.
                    ERROR = ERRORID > 0;
                }
                else
                {
                    // BUSY, DONE and ABORTED are not updated on this path and keep the last
                    // cycle's values.
                    ERRORID = 506;
                    ERROR = true;
                }
            }
            else
            {
                ERRORID = 506;
                ERROR = true;
            }
        }
    }
}
