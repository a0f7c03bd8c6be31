/*
 * Each cycle, KRC_INITIALIZE checks that the controller's version matches the PLC-side version 3.3
 * for one axis group and marks the group INITIALIZED when they agree. It first publishes the PLC
 * version into the shared group record, resets the group's command state while the group is
 * offline, then runs command 31 through MXA_EXECUTECOMMAND with EXECUTE following the group's
 * ONLINE flag. When data comes back, slots 1 to 7 of CMDDATARETURN supply the serial, the version,
 * DEF_VEL_CP, DEF_ACC_CP and ABSACCUR. Errors come from a version mismatch (503), from the inner
 * command, or from an index outside 1 to 5 (506).
 */
namespace MxA
{
    public class KRC_INITIALIZE
    {
        public short AXISGROUPIDX;
        public bool DONE { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        public int KRC_SERIAL { get; private set; }
        public int KRC_MAJOR { get; private set; }
        public int KRC_MINOR { get; private set; }
        public int KRC_REVISION { get; private set; }
        public int KRC_ABSACCUR { get; private set; }
        public int PLC_MAJOR { get; private set; }
        public int PLC_MINOR { get; private set; }
        public int PLC_REVISION { get; private set; }


        MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        MXA_RESETCOMMAND MXA_RESETCOMMAND_1 = new MXA_RESETCOMMAND();

        public KRC_INITIALIZE() { }

        public void OnCycle()
        {
            // These are assigned before the range check, so they are set even when the index is
            // invalid.
            PLC_MAJOR = 3;
            PLC_MINOR = 3;
            PLC_REVISION = 1;
            if (AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5)
            {
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].PLC_MAJOR = PLC_MAJOR;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].PLC_MINOR = PLC_MINOR;
                // While offline, ERRORID is cleared and INITIALIZED dropped, so an earlier 503
                // does not survive a reconnect, and MXA_RESETCOMMAND runs for the group.
                if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE == false)
                {
                    ERRORID = 0;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED = false;
                    MXA_RESETCOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
                    MXA_RESETCOMMAND_1.OnCycle();
                }
                // Before initialization, any pending command other than 31 is discarded by zeroing
                // COMMANDID and ORDERID, while a pending 31 is left in place.
                if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED == false
                    && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDID > 0
                    && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDID != 31)
                {
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDID = 0;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.ORDERID = 0;
                }
                MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
                MXA_EXECUTECOMMAND_1.EXECUTE = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE;
                MXA_EXECUTECOMMAND_1.CMDID = 31;
                MXA_EXECUTECOMMAND_1.BUFFERMODE = 0;
                MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
                MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
                MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = false;
                // Unlike KRC_GETADVANCE, IGNOREINIT is set here, because this command is issued
                // while INITIALIZED may still be false.
                MXA_EXECUTECOMMAND_1.IGNOREINIT = true;
                MXA_EXECUTECOMMAND_1.OnCycle();
                bool dataReturned = MXA_EXECUTECOMMAND_1.READCMDDATARET;
                if (dataReturned)
                {
                    // Slots 1 to 4 go through REAL_TO_DINT, slots 5 and 6 are copied unconverted
                    // into the shared record, and slot 7 is truncated by an int cast.
                    KRC_SERIAL = GLOBAL.REAL_TO_DINT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1]);
                    KRC_MAJOR = GLOBAL.REAL_TO_DINT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[2]);
                    KRC_MINOR = GLOBAL.REAL_TO_DINT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[3]);
                    KRC_REVISION = GLOBAL.REAL_TO_DINT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[4]);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].DEF_VEL_CP = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[5];
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].DEF_ACC_CP = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[6];
                    KRC_ABSACCUR = (int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[7];
                    // Only major and minor must match, and the revision is read but not compared.
                    // For example, a controller reporting 3.3.x sets INITIALIZED, while 3.2 gives
                    // 503, which is also stored in INTERRORID.
                    if (KRC_MAJOR == PLC_MAJOR && KRC_MINOR == PLC_MINOR)
                    {
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED = true;
                    }
                    else
                    {
                        ERRORID = 503;
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTERRORID = ERRORID;
                    }
                }
                DONE = MXA_EXECUTECOMMAND_1.DONE;
                // A nonzero ERRORID, including a 503 from an earlier cycle, takes priority over
                // the inner command's id, because it is only cleared in the offline branch.
                if (ERRORID == 0)
                {
                    ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
                }
                ERROR = ERRORID > 0;
            }
            else
            {
                // For an out-of-range index, the PLC version outputs are still set, but DONE keeps
                // its last value.
                ERRORID = 506;
                ERROR = true;
            }
        }
    }
}
