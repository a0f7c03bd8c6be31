/*
 * Drives one command through a per-cycle state machine for an axis group in
 * GLOBAL.KRC_AXISGROUPREFARR. A rising edge of EXECUTE validates the group and takes a new order
 * ID. Once the group's command slot is free, it writes the order ID, command ID, buffer mode and
 * size there. Later calls look in the group's CMDSTATE for a reply to that order and, for queued
 * commands, poll MXA_GETORDERSTATE for progress. M_STATE holds progress (1 started, 5 queued, then
 * 10, 15, 20, 25, negative on error), and the public flags are derived from it at the end of each
 * OnCycle, which must be called every cycle.
 */
namespace MxA
{
    public class MXA_EXECUTECOMMAND
    {
        public short AXISGROUPIDX;
        public bool EXECUTE;
        public int CMDID;
        public short BUFFERMODE;
        public short COMMANDSIZE;
        public bool ENABLEDIRECTEXE;
        public bool ENABLEQUEUEEXE;
        public bool IGNOREINIT;
        private MXA_RESETCOMMAND RESETCOMMAND_1 = new MXA_RESETCOMMAND();
        private MXA_GETORDERSTATE GETORDERSTATE_1 = new MXA_GETORDERSTATE();
        private short M_STATE;
        private int M_ORDERID;
        private bool M_EXECUTELAST;
        private bool M_RE_EXECUTE;
        private short M_COMMANDSIZE;

        public bool WRITECMDPAR { get; private set; }

        public bool BUSY { get; private set; }


        public bool ACTIVE { get; private set; }


        public bool DONE { get; private set; }


        public bool CMDSPECIFIC1 { get; private set; }


        public bool ABORTED { get; private set; }


        public bool ERROR { get; private set; }


        public int ERRORID { get; private set; }


        public bool READCMDDATARET { get; private set; }



        public void OnCycle()
        {

            // Rising-edge detection: only the first cycle with EXECUTE true after a false one
            // counts as a new start.
            M_RE_EXECUTE = EXECUTE && !M_EXECUTELAST;
            M_EXECUTELAST = EXECUTE;
            // Both handshake flags are single-cycle pulses, cleared at the start of every call.
            WRITECMDPAR = false;
            READCMDDATARET = false;

            // Dropping EXECUTE resets the state and error, but the checks below still run, so an
            // invalid or unready group reports ERROR even while idle.
            if (!EXECUTE)
            {
                M_STATE = 0;
                M_ORDERID = 0;
                ERRORID = 0;
            }

            // Valid group indices are 1 to 5; if both group checks fail, 508 replaces 507 because
            // the later assignment wins.
            if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
            {
                ERRORID = 506;
            }
            else
            {
                if (!GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].READDONE)
                {
                    ERRORID = 507;
                }
                if (!GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].READAXISGROUPINIT)
                {
                    ERRORID = 508;
                }
            }

            // Start conditions are checked only on the edge, and later failures override earlier
            // ones, e.g. an offline group gives 509 even when 502 also applied.
            if (M_RE_EXECUTE && ERRORID == 0)
            {
                M_STATE = 1;
                // BUFFERMODE 0 means direct execution and any positive mode is queued; each needs
                // its own enable flag.
                if ((BUFFERMODE == 0 && !ENABLEDIRECTEXE) || (BUFFERMODE > 0 && !ENABLEQUEUEEXE))
                {
                    ERRORID = 502;
                }
                if (!GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED && !IGNOREINIT)
                {
                    ERRORID = 508;
                }
                if (!GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE)
                {
                    ERRORID = 509;
                }
            }

            if (M_STATE == 1 && ERRORID == 0)
            {
                if (M_RE_EXECUTE)
                {
                    // Order IDs come from the group's shared counter and wrap back to 1 on
                    // reaching 2147483647, so they stay in 1 to 2147483646 and are never 0, which
                    // marks an empty command slot.
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].LASTORDERID = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].LASTORDERID + 1;
                    if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].LASTORDERID >= 2147483647)
                    {
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].LASTORDERID = 1;
                    }
                    M_ORDERID = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].LASTORDERID;
                }

                // The controller answered this order: a direct command is done at once with
                // READCMDDATARET pulsed, while a queued one moves to state 5 and is tracked below.
                // The two CMDDATARET values must match, otherwise the error is 512.
                if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.ORDERIDRET == M_ORDERID)
                {
                    if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDIDRET == CMDID)
                    {
                        if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETCSPLC == GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETCSKRC)
                        {
                            if (BUFFERMODE == 0)
                            {
                                M_STATE = 15;
                                READCMDDATARET = true;
                            }
                            else
                            {
                                M_STATE = 5;
                            }
                        }
                        else
                        {
                            ERRORID = 512;
                        }
                    }
                    else
                    {
                        // The returned command ID is stored negated, e.g. CMDIDRET -3 gives
                        // ERRORID 3, which enters the error state below; a positive CMDIDRET gives
                        // a negative ERRORID, which only blocks the later steps that need ERRORID
                        // 0.
                        ERRORID = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDIDRET * -1;
                    }
                    // RESETCOMMAND_1 runs for the group after the reply is handled, whatever the
                    // outcome.
                    RESETCOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
                    RESETCOMMAND_1.OnCycle();
                }
                else if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.ORDERID == 0
                    && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDID == 0
                    && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE
                    && (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED || IGNOREINIT))
                {
                    // Sending needs a free slot (order and command ID both 0) on an online group
                    // that is initialized or has IGNOREINIT set. Modes 0 and 1 always send; higher
                    // modes send only while QUEUECOUNT is below 80. Once written, the nonzero
                    // ORDERID keeps this branch from repeating.
                    if (BUFFERMODE < 2 || GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.QUEUECOUNT < 80)
                    {
                        RESETCOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
                        RESETCOMMAND_1.OnCycle();
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.ORDERID = M_ORDERID;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDID = CMDID;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.BUFFERMODE = GLOBAL.INT_TO_DINT(BUFFERMODE);
                        M_COMMANDSIZE = COMMANDSIZE;
                        // Sizes outside 1 to 3 raise 517, but 3 is still written to the slot.
                        if (COMMANDSIZE < 1 || COMMANDSIZE > 3)
                        {
                            ERRORID = 517;
                            M_COMMANDSIZE = 3;
                        }
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDSIZE = M_COMMANDSIZE;
                        // Tells the caller, for this cycle only, that the command parameters are
                        // to be written.
                        WRITECMDPAR = true;
                    }
                }
            }

            // Only states 5 and 10 poll progress, and the checks only ever raise M_STATE:
            // ORDERSTATE 5 while at 10 changes nothing, and 6 moves to 15, which ends polling.
            if (M_STATE > 1 && M_STATE < 15 && ERRORID == 0)
            {
                GETORDERSTATE_1.AXISGROUPIDX = AXISGROUPIDX;
                GETORDERSTATE_1.ORDERID = M_ORDERID;
                GETORDERSTATE_1.OnCycle();
                if (GETORDERSTATE_1.ORDERSTATE > 0)
                {
                    if (GETORDERSTATE_1.ORDERSTATE == 5 && M_STATE < 10)
                    {
                        M_STATE = 10;
                    }
                    if (GETORDERSTATE_1.ORDERSTATE == 6 && M_STATE < 15)
                    {
                        M_STATE = 15;
                    }
                    if (GETORDERSTATE_1.ORDERSTATE == 8 && M_STATE < 20)
                    {
                        M_STATE = 20;
                    }
                    if (GETORDERSTATE_1.ORDERSTATE == 9 && M_STATE < 25)
                    {
                        M_STATE = 25;
                    }
                }
            }

            if (ERRORID > 0)
            {
                // A positive error becomes a negative state, e.g. 509 gives -509, and is copied to
                // the group's INTFBERRORID when the index is valid.
                M_STATE = (short)(GLOBAL.DINT_TO_INT(ERRORID) * -1);
                if (AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5)
                {
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                }
            }

            // BUSY holds for every state above 1, including DONE, ABORTED and CMDSPECIFIC1.
            BUSY = M_STATE > 1;
            ACTIVE = M_STATE == 10;
            DONE = M_STATE == 15;
            CMDSPECIFIC1 = M_STATE == 25;
            ABORTED = M_STATE == 20;
            ERROR = M_STATE < 0;
        }
    }
}
