/*
 * Sends a tool number and a six-value FRAME to the selected axis group as command id 21 through an
 * owned MXA_EXECUTECOMMAND instance. OnCycle checks the group index and runs the inner instance.
 * In cycles where the instance asserts WRITECMDPAR, OnCycle copies TOOLNO and the frame's X, Y, Z,
 * A, B and C into the group's command parameters. It then mirrors the inner status and error id.
 */
using CalriBex;
using System;
namespace MxA
{
    public class KRC_WRITETOOLDATA
    {
        MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short TOOLNO;
        /// <summary>
        /// Exposed instance that the TOOLDATA setter copies into instead of replacing, so a
        /// reference taken from the getter still sees later assignments.
        /// </summary>
        public FRAME _TOOLDATA = new FRAME();
        public FRAME TOOLDATA
        {
            get
            {
                return _TOOLDATA;
            }
            set
            {
                _TOOLDATA.CopyFrom(value);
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
            // Cleared each cycle so that an earlier 506 does not persist after the index becomes
            // valid.
            ERRORID = 0;
            // Only group indices 1 to 5 reach the inner instance and the global array; any other
            // value reports 506.
            if (AXISGROUPIDX >= 1)
            {
                if (AXISGROUPIDX <= 5)
                {
                    MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
                    MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
                    MXA_EXECUTECOMMAND_1.CMDID = 21;
                    MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
                    MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
                    MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
                    MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
                    MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
                    MXA_EXECUTECOMMAND_1.OnCycle();
                    if (MXA_EXECUTECOMMAND_1.WRITECMDPAR)
                    {
                        // TOOLNO goes in integer slot 1 via GLOBAL.INT_TO_DINT, and X to C fill
                        // real slots 1 to 6 in that order.
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(TOOLNO);
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[1] = TOOLDATA.X;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[2] = TOOLDATA.Y;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[3] = TOOLDATA.Z;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[4] = TOOLDATA.A;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[5] = TOOLDATA.B;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[6] = TOOLDATA.C;
                    }
                    // Status is copied before ERRORID here; the order has no effect because ERROR
                    // is derived from ERRORID afterwards.
                    BUSY = MXA_EXECUTECOMMAND_1.BUSY;
                    DONE = MXA_EXECUTECOMMAND_1.DONE;
                    ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
                    ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
                    ERROR = ERRORID > 0;
                }
                else
                {
                    // BUSY, DONE and ABORTED keep their previous values on this path.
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
