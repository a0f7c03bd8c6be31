/*
 * Runs a two-step command sequence against one axis group's shared command interface in
 * GLOBAL.KRC_AXISGROUPREFARR, advancing once per OnCycle call. The first MXA_EXECUTECOMMAND block
 * queues command 64 with TOOL as a parameter and records the order id it receives. The second
 * block then runs command 65 directly, passes that order id back, and reads a status value from
 * the returned data. NSTATE links the two blocks across cycles. The status value is mapped to
 * ERRORID, which is also copied into the group's INTFBERRORID.
 */
namespace MxA
{
    /// <summary>
    /// Class for the conversion of the 'KRC_LDDSTART.st'.
    /// </summary>
    
    // (*LDD START*)
    public class KRC_LDDSTART
    {
        // (*-- netvar *)
        public short AXISGROUPIDX;
        /// <summary>
        /// True while either command block reports busy. It is not updated on a cycle that returns
        /// early because of a parameter check.
        /// </summary>
        public bool BUSY { get; private set; }
        /// <summary>
        /// Follows the second command block's DONE only, so it is never set by the first command
        /// finishing.
        /// </summary>
        public bool DONE { get; private set; }
        /// <summary>
        /// Normally recomputed at the end of each cycle as ERRORID &gt; 0. The early returns set it
        /// to true and skip that recomputation.
        /// </summary>
        public bool ERROR { get; private set; }
        /// <summary>
        /// Cleared at the start of every cycle and rebuilt from that cycle's checks, block errors
        /// or the returned status.
        /// </summary>
        public int ERRORID { get; private set; }
        /// <summary>
        /// Level input: while true the sequence runs, and when false the sequence state and stored
        /// order id are reset.
        /// </summary>
        public bool EXECUTECMD;
        public short BUFFERMODE;
        /// <summary>
        /// Written as the first command's parameter slot 2 after conversion with
        /// GLOBAL.INT_TO_DINT.
        /// </summary>
        public short TOOL;
        
        /// <summary>
        /// Sequence state: 0 means waiting on command 64, 1 means command 65 is running and no
        /// return data has been read, 2 means the status has been read, and 9 means a block
        /// reported an error. State 9 is held until EXECUTECMD drops.
        /// </summary>
        private short NSTATE;
        /// <summary>
        /// Integer form of ERR_STATUS that selects the error mapping in state 2.
        /// </summary>
        private short NERR;
        /// <summary>
        /// Raw status read from CMDDATARETURN[9] when the second command returns its data.
        /// </summary>
        private float ERR_STATUS;
        /// <summary>
        /// Order id that the interface assigns to command 64. It is captured while that command
        /// writes its parameters and is handed to command 65, which ties the two commands together.
        /// </summary>
        private int NORDERID;

        /// <summary>
        /// Task state machine
        /// </summary>
        public void OnCycle()
        {
            // ERRORID starts at 0 on every cycle, so an error from an earlier cycle lasts only as
            // long as its cause is seen again. State 9 cannot produce a new mapped error.
            ERRORID = 0;
            // Only indices 1 to 5 are accepted. Any other value returns with 506 before the shared
            // array is indexed and before either block is called.
            if ((AXISGROUPIDX < 1) || (AXISGROUPIDX > 5))
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            if (!EXECUTECMD)
            {
                ERRORID = 0;
            }
            if (!EXECUTECMD)
            {
                // Dropping EXECUTECMD is the only reset. It also clears state 9, so the next true
                // level starts again at command 64.
                NSTATE = 0;
                NORDERID = 0;
            }

            // Checked only while executing. An override below 100 stops the cycle with 589,
            // reports it to the group and skips both blocks, so BUSY and DONE keep their previous
            // values.
            if (EXECUTECMD && (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OVERRIDE < 100))
            {
                ERRORID = 589;
                ERROR = true;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                return;
            }

            MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            // EXECUTE is true only in state 0. Leaving state 0 drops it, and the block sees the
            // falling edge.
            MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD && (NSTATE == 0);
            MXA_EXECUTECOMMAND_1.CMDID = 64;
            MXA_EXECUTECOMMAND_1.BUFFERMODE = 1;
            MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
            MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = false;
            MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
            MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            MXA_EXECUTECOMMAND_1.OnCycle();
            // The parameter slot and order id are taken in the cycle where the block asks for
            // parameters. Outside state 0 these writes are ignored, so command 65 cannot overwrite
            // them.
            if (MXA_EXECUTECOMMAND_1.WRITECMDPAR && (NSTATE == 0))
            {
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2] = GLOBAL.INT_TO_DINT(TOOL);
                NORDERID = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.ORDERID;
            }
            if (MXA_EXECUTECOMMAND_1.DONE && (NSTATE == 0))
            {
                // Moving to state 1 in the same cycle lets command 65 receive EXECUTE on the next
                // cycle.
                NSTATE = 1;
            }
            // No state guard is used here, so an error from this block in any state moves the
            // sequence to 9 and stops both commands.
            if (MXA_EXECUTECOMMAND_1.ERROR)
            {
                NSTATE = 9;
                ERROR = true;
                ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
            }

            MXA_EXECUTECOMMAND_2.AXISGROUPIDX = AXISGROUPIDX;
            // Stays true through states 1 and 2, so command 65 can complete and report DONE after
            // its data has been read.
            MXA_EXECUTECOMMAND_2.EXECUTE = EXECUTECMD && ((NSTATE == 1) || (NSTATE == 2));
            MXA_EXECUTECOMMAND_2.CMDID = 65;
            MXA_EXECUTECOMMAND_2.BUFFERMODE = 0;
            MXA_EXECUTECOMMAND_2.COMMANDSIZE = 1;
            MXA_EXECUTECOMMAND_2.ENABLEDIRECTEXE = true;
            MXA_EXECUTECOMMAND_2.ENABLEQUEUEEXE = false;
            MXA_EXECUTECOMMAND_2.IGNOREINIT = false;
            MXA_EXECUTECOMMAND_2.OnCycle();
            if (MXA_EXECUTECOMMAND_2.WRITECMDPAR && (NSTATE == 1))
            {
                // The order id captured from command 64 goes into the same parameter index that
                // TOOL used.
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2] = NORDERID;
            }
            if (MXA_EXECUTECOMMAND_2.READCMDDATARET && (NSTATE == 1))
            {
                // Element 9 of the returned data holds the status. It is read once, because moving
                // to state 2 disables this branch.
                ERR_STATUS = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[9];
                NSTATE = 2;
            }
            if (MXA_EXECUTECOMMAND_2.ERROR)
            {
                NSTATE = 9;
                ERROR = true;
                ERRORID = MXA_EXECUTECOMMAND_2.ERRORID;
            }

            BUSY = (MXA_EXECUTECOMMAND_1.BUSY || 
                    MXA_EXECUTECOMMAND_2.BUSY);
            DONE = MXA_EXECUTECOMMAND_2.DONE;

            // The mapping runs on every cycle while the state is 2, which keeps ERRORID set even
            // though it is cleared at the start of each cycle. For example, a status of -2.0 gives
            // NERR -2, which maps to ERRORID 551 and is written to INTFBERRORID. ERROR then
            // becomes true at the end of the cycle.
            if (NSTATE == 2)
            {
                NERR = GLOBAL.REAL_TO_INT(ERR_STATUS);
                switch (NERR)
                {
                    case -126:
                        ERRORID = 572;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -125:
                        ERRORID = 571;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -123:
                        ERRORID = 570;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -122:
                        ERRORID = 569;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -121:
                        ERRORID = 568;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -116:
                        ERRORID = 567;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -115:
                        ERRORID = 566;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -113:
                        ERRORID = 565;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -112:
                        ERRORID = 564;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -111:
                        ERRORID = 563;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -106:
                        ERRORID = 562;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -105:
                        ERRORID = 561;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -104:
                        ERRORID = 560;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -103:
                        ERRORID = 559;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -102:
                        ERRORID = 558;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -46:
                        ERRORID = 557;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -45:
                        ERRORID = 556;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -42:
                        ERRORID = 555;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -41:
                        ERRORID = 554;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -40:
                        ERRORID = 553;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -20:
                        ERRORID = 588;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -13:
                        ERRORID = 584;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -12:
                        ERRORID = 583;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -11:
                        ERRORID = 582;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -10:
                        ERRORID = 587;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -6:
                        ERRORID = 576;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -5:
                        ERRORID = 575;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -4:
                        ERRORID = 574;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -3:
                        ERRORID = 552;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -2:
                        ERRORID = 551;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case -1:
                        ERRORID = 550;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    // A status of 0 clears ERRORID and leaves INTFBERRORID unchanged.
                    case 0:
                        ERRORID = 0;
                        break;

                    case 1:
                        ERRORID = 577;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case 2:
                        ERRORID = 578;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case 3:
                        ERRORID = 579;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case 4:
                        ERRORID = 580;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    case 5:
                        ERRORID = 581;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        break;

                    // Any status not listed maps to 0 in the same way, so it is treated as
                    // success.
                    default:
                        ERRORID = 0;
                        break;
                }
            }

            // A positive ERRORID from any source in this cycle sets ERROR: the block errors or the
            // status mapping.
            ERROR = (ERRORID > 0);
        }

        /// <summary>
        /// The function blocks which are called in this programm
        /// </summary>
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND(); 
        /// <summary>
        /// Each block keeps its own state between cycles, so the same two instances must be reused
        /// on every call and not re-created.
        /// </summary>
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_2 = new MXA_EXECUTECOMMAND();

    }
}
