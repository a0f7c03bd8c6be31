/*
 * Builds the cyclic output image for one axis group each time OnCycle runs. It checks
 * AXISGROUPIDX, reads control flags, status returns and the pending command from the shared
 * GLOBAL.KRC_AXISGROUPREFARR entry, and packs them at fixed offsets into the caller-supplied
 * KRC4_OUTPUT array. A command holds up to 45 boolean, integer and real parameters and goes out in
 * slices of 15, one slice per telegram. A new ORDERID starts the first telegram and computes an
 * XOR checksum over all 45 slots. Each echo of the telegram number in CMDSTATE.TRANSMISSIONNORET
 * moves on to the next slice. READDONE must be true on entry; OnCycle clears it, so it has to be
 * set again between calls.
 */
using CalriBex;
namespace MxA
{
    /// <summary>
    /// The telegram number, telegram type and last order id live on the instance. The sending
    /// sequence therefore only advances if the same instance is called every cycle for a given
    /// AXISGROUPIDX.
    /// </summary>
    public class KRC_WRITEAXISGROUP
    {
        /// <summary>
        /// Index into GLOBAL.KRC_AXISGROUPREFARR. OnCycle accepts only 1 to 5 and rejects any other
        /// value with ERRORID 506 before it reads the array or touches KRC4_OUTPUT.
        /// </summary>
        public short AXISGROUPIDX;
        /// <summary>
        /// Output image written in place by OnCycle. It must be assigned before a call with a valid
        /// index, because bytes 0 to 5 are indexed directly and the MXA_WRITEIO calls use offsets
        /// up to 196. Bits that OnCycle does not set, such as byte 4 bit 6 and byte 2 bits 1 to 6,
        /// are not changed by the ChBit calls here.
        /// </summary>
        public byte[] KRC4_OUTPUT;
        /// <summary>
        /// Accumulator for the command checksum. It is zeroed at the start of every call and is
        /// only filled by the new-order block, which copies it to CHECKSUM_VAL.
        /// </summary>
        private uint NCHECKSUM;
        /// <summary>
        /// Loop counter for the 1 to 45 checksum loop, kept as a field rather than a local.
        /// </summary>
        private short I;
        /// <summary>
        /// Order id seen on the previous call; a change in this value is what starts a new
        /// transmission. It starts at 0 and is never reset, so an order id of 0 on the first call
        /// is not treated as new.
        /// </summary>
        private int LASTORDERID;
        /// <summary>
        /// Running telegram number, kept between calls and never reset, even while no command is
        /// active. Every increment sends values at or above 255, or at or below 0, back to 1, so
        /// the numbers sent stay within 1 to 254.
        /// </summary>
        private short LASTTGNUMBER;
        /// <summary>
        /// Type of the telegram being sent. The first telegram of a size 1, 2 or 3 command uses 1,
        /// 2 or 4. The second telegram of size 2 uses 3, and the second and third of size 3 use 5
        /// and 6. It is not cleared when the command goes away.
        /// </summary>
        private short LASTTGTYPE;
        /// <summary>
        /// These ten program-number flags are set false on every call and nothing else assigns
        /// them, so byte 0 and bits 0 and 1 of byte 1 always go out as zero.
        /// </summary>
        private bool AE_PGNO_FBIT_VAL;
        private bool AE_PGNO_BIT1_VAL;
        private bool AE_PGNO_BIT2_VAL;
        private bool AE_PGNO_BIT3_VAL;
        private bool AE_PGNO_BIT4_VAL;
        private bool AE_PGNO_BIT5_VAL;
        private bool AE_PGNO_BIT6_VAL;
        private bool AE_PGNO_BIT7_VAL;
        private bool AE_PGNO_PARITY_VAL;
        private bool AE_PGNO_VALID_VAL;
        /// <summary>
        /// Per-call copies of the AUTEXTCONTROL and KRCCONTROL flags, taken unchanged except for
        /// move enable, which is combined with the online and error state.
        /// </summary>
        private bool AE_EXT_START_VAL;
        private bool AE_MOVE_ENABLE_VAL;
        private bool AE_CONF_MESS_VAL;
        private bool AE_DRIVES_OFF_VAL;
        private bool AE_DRIVES_ON_VAL;
        private bool MASTEST_REQ_EXT_VAL;
        private bool BRAKETEST_REQ_EXT_VAL;
        private bool AE_RESET_VAL;
        private bool BRAKE_VAL;
        private bool BRAKE_F_VAL;
        private bool RELEASE_BRAKE_VAL;
        private bool SHOW_TRACE_VAL;
        private bool MESSAGE_RESET_VAL;
        /// <summary>
        /// OUT_VAL_1 to OUT_VAL_8 go to bits 0 to 7 of byte 5; WRITE_OUT_1TO8_VAL goes to bit 7 of
        /// byte 4.
        /// </summary>
        private bool OUT_VAL_1_VAL;
        private bool OUT_VAL_2_VAL;
        private bool OUT_VAL_3_VAL;
        private bool OUT_VAL_4_VAL;
        private bool OUT_VAL_5_VAL;
        private bool OUT_VAL_6_VAL;
        private bool OUT_VAL_7_VAL;
        private bool OUT_VAL_8_VAL;
        private bool WRITE_OUT_1TO8_VAL;
        private bool JOG_ADVANCED_VAL;
        /// <summary>
        /// Raw jog state from JOG_ADVANCED, held as int. OnCycle casts it to short before
        /// INT_TO_BYTE, so the cast truncates values outside the short range first.
        /// </summary>
        private int ZW_JOG_AD_STATE_VAL;
        private byte JOG_AD_STATE;
        /// <summary>
        /// Heartbeat and override converted by INT_TO_BYTE and written as single bytes at offsets 8
        /// and 9.
        /// </summary>
        private byte HEARTBEAT_VAL;
        private byte OVERRIDE_VAL;
        /// <summary>
        /// PLC version numbers, passed through DINT_TO_INT and written as single bytes at offsets
        /// 10 and 11.
        /// </summary>
        private int PLC_MAJOR_VAL;
        private int PLC_MINOR_VAL;
        /// <summary>
        /// Snapshot of STATERETURN slots 1 to 10, sent back as four-byte ids at offsets 12 to 51.
        /// Slot 0 is not read.
        /// </summary>
        private int SR_ORDER1_ID_VAL;
        private int SR_ORDER2_ID_VAL;
        private int SR_ORDER3_ID_VAL;
        private int SR_ORDER4_ID_VAL;
        private int SR_ORDER5_ID_VAL;
        private int SR_ORDER6_ID_VAL;
        private int SR_ORDER7_ID_VAL;
        private int SR_ORDER8_ID_VAL;
        private int SR_ORDER9_ID_VAL;
        private int SR_ORDER10_ID_VAL;
        /// <summary>
        /// States of the same ten slots, each narrowed by INT_TO_BYTE and written as one byte at
        /// offsets 52 to 61.
        /// </summary>
        private byte SR_ORDER1_STATE_VAL;
        private byte SR_ORDER2_STATE_VAL;
        private byte SR_ORDER3_STATE_VAL;
        private byte SR_ORDER4_STATE_VAL;
        private byte SR_ORDER5_STATE_VAL;
        private byte SR_ORDER6_STATE_VAL;
        private byte SR_ORDER7_STATE_VAL;
        private byte SR_ORDER8_STATE_VAL;
        private byte SR_ORDER9_STATE_VAL;
        private byte SR_ORDER10_STATE_VAL;
        /// <summary>
        /// One slice of 15 integer parameters, written at offsets 76 to 135. Depending on the
        /// telegram type, it is loaded from CMDPARINT 1 to 15, 16 to 30 or 31 to 45.
        /// </summary>
        private int CMDPAR_INT1_VAL;
        private int CMDPAR_INT2_VAL;
        private int CMDPAR_INT3_VAL;
        private int CMDPAR_INT4_VAL;
        private int CMDPAR_INT5_VAL;
        private int CMDPAR_INT6_VAL;
        private int CMDPAR_INT7_VAL;
        private int CMDPAR_INT8_VAL;
        private int CMDPAR_INT9_VAL;
        private int CMDPAR_INT10_VAL;
        private int CMDPAR_INT11_VAL;
        private int CMDPAR_INT12_VAL;
        private int CMDPAR_INT13_VAL;
        private int CMDPAR_INT14_VAL;
        private int CMDPAR_INT15_VAL;
        /// <summary>
        /// One slice of 15 real parameters, written at offsets 136 to 195, taken from the same slot
        /// range as the integer slice.
        /// </summary>
        private float CMDPAR_REAL1_VAL;
        private float CMDPAR_REAL2_VAL;
        private float CMDPAR_REAL3_VAL;
        private float CMDPAR_REAL4_VAL;
        private float CMDPAR_REAL5_VAL;
        private float CMDPAR_REAL6_VAL;
        private float CMDPAR_REAL7_VAL;
        private float CMDPAR_REAL8_VAL;
        private float CMDPAR_REAL9_VAL;
        private float CMDPAR_REAL10_VAL;
        private float CMDPAR_REAL11_VAL;
        private float CMDPAR_REAL12_VAL;
        private float CMDPAR_REAL13_VAL;
        private float CMDPAR_REAL14_VAL;
        private float CMDPAR_REAL15_VAL;
        /// <summary>
        /// Set only when a new order starts and kept unchanged for the later telegrams of the same
        /// command. It is cleared to 0 only when COMMANDID is not positive.
        /// </summary>
        private uint CHECKSUM_VAL;
        /// <summary>
        /// TRANSMISSIONNO1_VAL is written at offset 62, at the head of the command block.
        /// TRANSMISSIONNO2_VAL is written at offset 196, after the last real. NO1 is assigned
        /// before a slice is loaded and NO2 after it, and both take LASTTGNUMBER.
        /// </summary>
        private short TRANSMISSIONNO1_VAL;
        private short TRANSMISSIONNO2_VAL;
        private short TRANSMISSIONTYPE_VAL;
        private int ORDERID_VAL;
        private short CMDID_VAL;
        private short BUFFERMODE_VAL;
        /// <summary>
        /// The 15 boolean parameters of the current slice, packed into bits 0 to 14 and sent as a
        /// word at offset 74. Bit 15 is never set here. The word is only zeroed when no command is
        /// active; each new slice overwrites bits 0 to 14.
        /// </summary>
        private ushort BOOLVALUES1;
        /// <summary>
        /// Receives and discards the return value of every MXA_WRITEIO call, so no write result
        /// reaches ERROR or ERRORID.
        /// </summary>
        private bool DUMMY;
        /// <summary>
        /// FTMP, NTMP1, FTMP1 and BTMP1 are scratch values for the half-value test inside the
        /// checksum loop.
        /// </summary>
        private float FTMP;
        private int NTMP1;
        private float FTMP1;
        private bool BTMP1;

        /// <summary>
        /// Set true by a 506 or 507 in the current call. A call that passes the index check sets it
        /// false again before the READDONE test.
        /// </summary>
        public bool ERROR { get; private set; }

        /// <summary>
        /// 506 when the index is outside 1 to 5, 507 when READDONE was false on entry, otherwise 0.
        /// </summary>
        public int ERRORID { get; private set; }
        /// <summary>
        /// Child block that OnCycle drives with this instance's AXISGROUPIDX once the active
        /// command's order id has been returned.
        /// </summary>
        private MXA_RESETCOMMAND MXA_RESETCOMMAND_1 = new MXA_RESETCOMMAND();

        /// <summary>
        /// Steps run in a fixed order: index check, optional reset block, READDONE handshake,
        /// snapshot of control and status, telegram sequencing, then packing into KRC4_OUTPUT. The
        /// sequencing compares against fields left by the previous call, so skipping a cycle delays
        /// the next slice rather than losing it.
        /// </summary>
        public void OnCycle()
        {
            ERRORID = 0;
            NCHECKSUM = 0u;
            // This return comes before any array access, so with a bad index KRC4_OUTPUT keeps
            // whatever the previous call wrote.
            if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            ERRORID = 0;
            ERROR = false;
            // The reset block runs only when the group is online, a command is pending (COMMANDID
            // > 0) and CMDSTATE.ORDERIDRET equals the order id being sent. It runs before any of
            // the reads below, so anything it changes in the shared entry is already visible to
            // them in this same call.
            if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDID > 0 && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.ORDERID == GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.ORDERIDRET)
            {
                MXA_RESETCOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
                MXA_RESETCOMMAND_1.OnCycle();
            }

            // READDONE works as a handshake: it must be true on entry, and it is cleared here.
            // When it is false, 507 is raised and also stored in INTERRORID. The call does not
            // stop; it still builds and writes the output.
            if (!GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].READDONE)
            {
                ERRORID = 507;
                ERROR = true;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTERRORID = ERRORID;
            }
            else
            {
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].READDONE = false;
            }

            AE_PGNO_FBIT_VAL = false;
            AE_PGNO_BIT1_VAL = false;
            AE_PGNO_BIT2_VAL = false;
            AE_PGNO_BIT3_VAL = false;
            AE_PGNO_BIT4_VAL = false;
            AE_PGNO_BIT5_VAL = false;
            AE_PGNO_BIT6_VAL = false;
            AE_PGNO_BIT7_VAL = false;
            AE_PGNO_PARITY_VAL = false;
            AE_PGNO_VALID_VAL = false;
            AE_EXT_START_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.EXT_START;
            // Move enable is sent only when MOVE_ENABLE is set, MOVE_DISABLE is not, the group is
            // online and all four error ids are zero. INTERRORID was set to 507 just above when
            // READDONE was missing, so that case also drops move enable within the same call.
            AE_MOVE_ENABLE_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.MOVE_ENABLE && !GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.MOVE_DISABLE && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.ERRORID == 0 && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.ERRORIDSUB == 0 && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTERRORID == 0 && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID == 0;
            AE_CONF_MESS_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.CONF_MESS;
            AE_DRIVES_OFF_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.DRIVESOFF;
            AE_DRIVES_ON_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.DRIVESON;
            BRAKETEST_REQ_EXT_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.BRAKETEST_REQ_EXT;
            MASTEST_REQ_EXT_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.MASTERINGTEST_REQ_EXT;
            AE_RESET_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.RESET;
            BRAKE_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.BRAKE;
            BRAKE_F_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.BRAKEF;
            RELEASE_BRAKE_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.RELEASEBRAKE;
            SHOW_TRACE_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.SHOWTRACE;
            MESSAGE_RESET_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.MESSAGERESET;
            OUT_VAL_1_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OUT_VAL_1;
            OUT_VAL_2_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OUT_VAL_2;
            OUT_VAL_3_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OUT_VAL_3;
            OUT_VAL_4_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OUT_VAL_4;
            OUT_VAL_5_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OUT_VAL_5;
            OUT_VAL_6_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OUT_VAL_6;
            OUT_VAL_7_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OUT_VAL_7;
            OUT_VAL_8_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OUT_VAL_8;
            WRITE_OUT_1TO8_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.WRITE_OUT_1TO8;
            // Heartbeat from KRCSTATE is narrowed by INT_TO_BYTE and sent back at offset 8.
            // Override is sent at offset 9.
            HEARTBEAT_VAL = GLOBAL.INT_TO_BYTE(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.HEARTBEAT);
            OVERRIDE_VAL = GLOBAL.INT_TO_BYTE(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OVERRIDE);
            PLC_MAJOR_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].PLC_MAJOR;
            PLC_MINOR_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].PLC_MINOR;
            JOG_ADVANCED_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].JOG_ADVANCED.JOG_AD_ACTIVE;
            ZW_JOG_AD_STATE_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].JOG_ADVANCED.JOG_AD_STATE_VAL;
            // These ten order ids and states are copied on every call, whether or not a command is
            // active.
            SR_ORDER1_ID_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[1].SR_ORDERID;
            SR_ORDER2_ID_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[2].SR_ORDERID;
            SR_ORDER3_ID_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[3].SR_ORDERID;
            SR_ORDER4_ID_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[4].SR_ORDERID;
            SR_ORDER5_ID_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[5].SR_ORDERID;
            SR_ORDER6_ID_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[6].SR_ORDERID;
            SR_ORDER7_ID_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[7].SR_ORDERID;
            SR_ORDER8_ID_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[8].SR_ORDERID;
            SR_ORDER9_ID_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[9].SR_ORDERID;
            SR_ORDER10_ID_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[10].SR_ORDERID;
            SR_ORDER1_STATE_VAL = GLOBAL.INT_TO_BYTE(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[1].SR_STATE);
            SR_ORDER2_STATE_VAL = GLOBAL.INT_TO_BYTE(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[2].SR_STATE);
            SR_ORDER3_STATE_VAL = GLOBAL.INT_TO_BYTE(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[3].SR_STATE);
            SR_ORDER4_STATE_VAL = GLOBAL.INT_TO_BYTE(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[4].SR_STATE);
            SR_ORDER5_STATE_VAL = GLOBAL.INT_TO_BYTE(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[5].SR_STATE);
            SR_ORDER6_STATE_VAL = GLOBAL.INT_TO_BYTE(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[6].SR_STATE);
            SR_ORDER7_STATE_VAL = GLOBAL.INT_TO_BYTE(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[7].SR_STATE);
            SR_ORDER8_STATE_VAL = GLOBAL.INT_TO_BYTE(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[8].SR_STATE);
            SR_ORDER9_STATE_VAL = GLOBAL.INT_TO_BYTE(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[9].SR_STATE);
            SR_ORDER10_STATE_VAL = GLOBAL.INT_TO_BYTE(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[10].SR_STATE);
            // The int jog state is cast to short and then narrowed by INT_TO_BYTE. The resulting
            // byte goes to offset 3 and is the last value written.
            JOG_AD_STATE = GLOBAL.INT_TO_BYTE((short)ZW_JOG_AD_STATE_VAL);

            // A change in COMMAND.ORDERID marks a new order. LASTORDERID is updated even when
            // COMMANDID is 0. An id that changes while no command is active is therefore absorbed,
            // and it will not start a transmission later when COMMANDID turns positive with the
            // same id.
            if (LASTORDERID != GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.ORDERID)
            {
                LASTORDERID = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.ORDERID;
                if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDID > 0)
                {
                    // Wrap example: 254 becomes 255, fails the range test and is reset to 1. On a
                    // fresh instance 0 becomes 1.
                    LASTTGNUMBER++;
                    if (LASTTGNUMBER <= 0 || LASTTGNUMBER >= (short)255)
                    {
                        LASTTGNUMBER = 1;
                    }

                    TRANSMISSIONNO1_VAL = LASTTGNUMBER;
                    short q = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDSIZE;
                    // Sizes 1, 2 and 3 map to first-telegram types 1, 2 and 4. Any other size
                    // leaves LASTTGTYPE at its previous value, so TRANSMISSIONTYPE_VAL repeats the
                    // last type used.
                    switch (q)
                    {
                        case 1:
                            LASTTGTYPE = 1;
                            break;
                        case 2:
                            LASTTGTYPE = 2;
                            break;
                        case 3:
                            LASTTGTYPE = 4;
                            break;
                    }

                    TRANSMISSIONTYPE_VAL = LASTTGTYPE;
                    ORDERID_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.ORDERID;
                    // COMMANDID and BUFFERMODE pass through DINT_TO_INT and are later written as
                    // single bytes at offsets 68 and 69.
                    CMDID_VAL = GLOBAL.DINT_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDID);
                    BUFFERMODE_VAL = GLOBAL.DINT_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.BUFFERMODE);
                    // CMDPARBOOL[1] to CMDPARBOOL[15] go into bits 0 to 14 of BOOLVALUES1. The
                    // parameter arrays are read from index 1 onward, so index 0 is never sent.
                    BitUtil.ChBit(ref BOOLVALUES1, 0, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[1]);
                    BitUtil.ChBit(ref BOOLVALUES1, 1, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[2]);
                    BitUtil.ChBit(ref BOOLVALUES1, 2, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[3]);
                    BitUtil.ChBit(ref BOOLVALUES1, 3, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[4]);
                    BitUtil.ChBit(ref BOOLVALUES1, 4, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[5]);
                    BitUtil.ChBit(ref BOOLVALUES1, 5, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[6]);
                    BitUtil.ChBit(ref BOOLVALUES1, 6, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[7]);
                    BitUtil.ChBit(ref BOOLVALUES1, 7, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[8]);
                    BitUtil.ChBit(ref BOOLVALUES1, 8, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[9]);
                    BitUtil.ChBit(ref BOOLVALUES1, 9, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[10]);
                    BitUtil.ChBit(ref BOOLVALUES1, 10, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[11]);
                    BitUtil.ChBit(ref BOOLVALUES1, 11, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[12]);
                    BitUtil.ChBit(ref BOOLVALUES1, 12, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[13]);
                    BitUtil.ChBit(ref BOOLVALUES1, 13, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[14]);
                    BitUtil.ChBit(ref BOOLVALUES1, 14, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[15]);
                    // The first telegram always carries slots 1 to 15, whatever COMMANDSIZE is.
                    CMDPAR_INT1_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1];
                    CMDPAR_INT2_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2];
                    CMDPAR_INT3_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[3];
                    CMDPAR_INT4_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[4];
                    CMDPAR_INT5_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[5];
                    CMDPAR_INT6_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[6];
                    CMDPAR_INT7_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[7];
                    CMDPAR_INT8_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[8];
                    CMDPAR_INT9_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[9];
                    CMDPAR_INT10_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[10];
                    CMDPAR_INT11_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[11];
                    CMDPAR_INT12_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[12];
                    CMDPAR_INT13_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[13];
                    CMDPAR_INT14_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[14];
                    CMDPAR_INT15_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[15];
                    CMDPAR_REAL1_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[1];
                    CMDPAR_REAL2_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[2];
                    CMDPAR_REAL3_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[3];
                    CMDPAR_REAL4_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[4];
                    CMDPAR_REAL5_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[5];
                    CMDPAR_REAL6_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[6];
                    CMDPAR_REAL7_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[7];
                    CMDPAR_REAL8_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[8];
                    CMDPAR_REAL9_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[9];
                    CMDPAR_REAL10_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[10];
                    CMDPAR_REAL11_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[11];
                    CMDPAR_REAL12_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[12];
                    CMDPAR_REAL13_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[13];
                    CMDPAR_REAL14_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[14];
                    CMDPAR_REAL15_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[15];
                    // The checksum starts as the XOR of COMMANDID, ORDERID and BUFFERMODE as
                    // DWORDs. It then folds in all 45 parameter slots regardless of COMMANDSIZE,
                    // so slots that are never sent still affect it.
                    NCHECKSUM = GLOBAL.DINT_TO_DWORD(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDID);
                    NCHECKSUM ^= GLOBAL.DINT_TO_DWORD(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.ORDERID);
                    NCHECKSUM ^= GLOBAL.DINT_TO_DWORD(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.BUFFERMODE);
                    for (I = 1; I <= 45; I++)
                    {
                        // Each true boolean flips only bit 0, so the booleans add just the parity
                        // of how many are true. For example, three true flags flip bit 0 three
                        // times, which leaves it flipped once.
                        if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[I])
                        {
                            NCHECKSUM ^= 1u;
                        }

                        // Integer parameters are XORed in whole, as DWORDs.
                        NCHECKSUM ^= GLOBAL.DINT_TO_DWORD(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[I]);
                        FTMP = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[I];
                        // NTMP1 / 10 is integer division, so FTMP1 is always a whole number plus
                        // 0.5 and can equal FTMP only when FTMP is an exact half. Trace 2.5:
                        // (2.0*10) gives 20, 20/10 gives 2, FTMP1 is 2.5, a match. Trace 1.0: the
                        // product is 5, 5/10 gives 0, FTMP1 is 0.5, no match. Trace -0.5: -10/10
                        // gives -1, FTMP1 is -0.5, a match.
                        NTMP1 = GLOBAL.REAL_TO_DINT((FTMP - 0.5f) * 10f);
                        FTMP1 = NTMP1 / 10 + 0.5f;
                        BTMP1 = FTMP == FTMP1;
                        // Exact halves are pushed 0.01 away from zero, so 2.5 becomes 2.51 and
                        // -0.5 becomes -0.51, before REAL_TO_DINT sees them. Zero is never a half,
                        // so the else branch only handles negative halves.
                        if (BTMP1)
                        {
                            if (FTMP > 0f)
                            {
                                FTMP += 0.01f;
                            }
                            else
                            {
                                FTMP -= 0.01f;
                            }
                        }

                        // Only this adjusted copy enters the checksum. The CMDPAR_REAL values that
                        // are sent stay unadjusted.
                        NCHECKSUM ^= GLOBAL.DINT_TO_DWORD(GLOBAL.REAL_TO_DINT(FTMP));
                    }

                    // CHECKSUM_VAL is set only here, for a new order; the later telegrams of the
                    // same command reuse it. The trailing number is assigned after the first slice
                    // is loaded.
                    CHECKSUM_VAL = NCHECKSUM;
                    TRANSMISSIONNO2_VAL = LASTTGNUMBER;
                }
            }

            // Follow-up telegrams are sent only for commands of size 2 or 3. The next one starts
            // only when TRANSMISSIONNORET equals both LASTTGNUMBER and the number currently being
            // sent, meaning the previous telegram number has been echoed back.
            if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDID > 0)
            {
                if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDSIZE > 1)
                {
                    if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.TRANSMISSIONNORET == LASTTGNUMBER && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.TRANSMISSIONNORET == TRANSMISSIONNO1_VAL)
                    {
                        LASTTGNUMBER++;
                        if (LASTTGNUMBER <= 0 || LASTTGNUMBER >= (short)255)
                        {
                            LASTTGNUMBER = 1;
                        }

                        TRANSMISSIONNO1_VAL = LASTTGNUMBER;
                        // Type advance goes 2 to 3, and 4 to 5 to 6. Example, size 3 starting at
                        // number 7: first type 4 with slots 1 to 15; an echo of 7 gives number 8,
                        // type 5, slots 16 to 30; an echo of 8 gives number 9, type 6, slots 31 to
                        // 45. Types 3 and 6 have no case, so a further echo keeps the type,
                        // advances the number and reloads the same slice.
                        switch (LASTTGTYPE)
                        {
                            case 2:
                                LASTTGTYPE = 3;
                                break;
                            case 4:
                                LASTTGTYPE = 5;
                                break;
                            case 5:
                                LASTTGTYPE = 6;
                                break;
                        }

                        TRANSMISSIONTYPE_VAL = LASTTGTYPE;
                        // Types 3 and 5 carry slots 16 to 30, and type 6 carries slots 31 to 45.
                        // Order id, command id and buffer mode are repeated in every telegram.
                        if (LASTTGTYPE == 3 || LASTTGTYPE == 5)
                        {
                            ORDERID_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.ORDERID;
                            CMDID_VAL = GLOBAL.DINT_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDID);
                            BUFFERMODE_VAL = GLOBAL.DINT_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.BUFFERMODE);
                            BitUtil.ChBit(ref BOOLVALUES1, 0, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[16]);
                            BitUtil.ChBit(ref BOOLVALUES1, 1, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[17]);
                            BitUtil.ChBit(ref BOOLVALUES1, 2, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[18]);
                            BitUtil.ChBit(ref BOOLVALUES1, 3, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[19]);
                            BitUtil.ChBit(ref BOOLVALUES1, 4, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[20]);
                            BitUtil.ChBit(ref BOOLVALUES1, 5, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[21]);
                            BitUtil.ChBit(ref BOOLVALUES1, 6, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[22]);
                            BitUtil.ChBit(ref BOOLVALUES1, 7, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[23]);
                            BitUtil.ChBit(ref BOOLVALUES1, 8, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[24]);
                            BitUtil.ChBit(ref BOOLVALUES1, 9, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[25]);
                            BitUtil.ChBit(ref BOOLVALUES1, 10, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[26]);
                            BitUtil.ChBit(ref BOOLVALUES1, 11, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[27]);
                            BitUtil.ChBit(ref BOOLVALUES1, 12, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[28]);
                            BitUtil.ChBit(ref BOOLVALUES1, 13, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[29]);
                            BitUtil.ChBit(ref BOOLVALUES1, 14, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[30]);
                            CMDPAR_INT1_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[16];
                            CMDPAR_INT2_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[17];
                            CMDPAR_INT3_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[18];
                            CMDPAR_INT4_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[19];
                            CMDPAR_INT5_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[20];
                            CMDPAR_INT6_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[21];
                            CMDPAR_INT7_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[22];
                            CMDPAR_INT8_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[23];
                            CMDPAR_INT9_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[24];
                            CMDPAR_INT10_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[25];
                            CMDPAR_INT11_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[26];
                            CMDPAR_INT12_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[27];
                            CMDPAR_INT13_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[28];
                            CMDPAR_INT14_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[29];
                            CMDPAR_INT15_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[30];
                            CMDPAR_REAL1_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[16];
                            CMDPAR_REAL2_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[17];
                            CMDPAR_REAL3_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[18];
                            CMDPAR_REAL4_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[19];
                            CMDPAR_REAL5_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[20];
                            CMDPAR_REAL6_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[21];
                            CMDPAR_REAL7_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[22];
                            CMDPAR_REAL8_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[23];
                            CMDPAR_REAL9_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[24];
                            CMDPAR_REAL10_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[25];
                            CMDPAR_REAL11_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[26];
                            CMDPAR_REAL12_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[27];
                            CMDPAR_REAL13_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[28];
                            CMDPAR_REAL14_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[29];
                            CMDPAR_REAL15_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[30];
                        }
                        else if (LASTTGTYPE == 6)
                        {
                            ORDERID_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.ORDERID;
                            CMDID_VAL = GLOBAL.DINT_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.COMMANDID);
                            BUFFERMODE_VAL = GLOBAL.DINT_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.BUFFERMODE);
                            BitUtil.ChBit(ref BOOLVALUES1, 0, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[31]);
                            BitUtil.ChBit(ref BOOLVALUES1, 1, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[32]);
                            BitUtil.ChBit(ref BOOLVALUES1, 2, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[33]);
                            BitUtil.ChBit(ref BOOLVALUES1, 3, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[34]);
                            BitUtil.ChBit(ref BOOLVALUES1, 4, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[35]);
                            BitUtil.ChBit(ref BOOLVALUES1, 5, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[36]);
                            BitUtil.ChBit(ref BOOLVALUES1, 6, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[37]);
                            BitUtil.ChBit(ref BOOLVALUES1, 7, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[38]);
                            BitUtil.ChBit(ref BOOLVALUES1, 8, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[39]);
                            BitUtil.ChBit(ref BOOLVALUES1, 9, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[40]);
                            BitUtil.ChBit(ref BOOLVALUES1, 10, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[41]);
                            BitUtil.ChBit(ref BOOLVALUES1, 11, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[42]);
                            BitUtil.ChBit(ref BOOLVALUES1, 12, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[43]);
                            BitUtil.ChBit(ref BOOLVALUES1, 13, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[44]);
                            BitUtil.ChBit(ref BOOLVALUES1, 14, GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[45]);
                            CMDPAR_INT1_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[31];
                            CMDPAR_INT2_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[32];
                            CMDPAR_INT3_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[33];
                            CMDPAR_INT4_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[34];
                            CMDPAR_INT5_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[35];
                            CMDPAR_INT6_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[36];
                            CMDPAR_INT7_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[37];
                            CMDPAR_INT8_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[38];
                            CMDPAR_INT9_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[39];
                            CMDPAR_INT10_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[40];
                            CMDPAR_INT11_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[41];
                            CMDPAR_INT12_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[42];
                            CMDPAR_INT13_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[43];
                            CMDPAR_INT14_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[44];
                            CMDPAR_INT15_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[45];
                            CMDPAR_REAL1_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[31];
                            CMDPAR_REAL2_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[32];
                            CMDPAR_REAL3_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[33];
                            CMDPAR_REAL4_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[34];
                            CMDPAR_REAL5_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[35];
                            CMDPAR_REAL6_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[36];
                            CMDPAR_REAL7_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[37];
                            CMDPAR_REAL8_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[38];
                            CMDPAR_REAL9_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[39];
                            CMDPAR_REAL10_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[40];
                            CMDPAR_REAL11_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[41];
                            CMDPAR_REAL12_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[42];
                            CMDPAR_REAL13_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[43];
                            CMDPAR_REAL14_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[44];
                            CMDPAR_REAL15_VAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[45];
                        }

                        // The trailing number is updated only after the new slice has been loaded
                        // into the fields.
                        TRANSMISSIONNO2_VAL = LASTTGNUMBER;
                    }
                }
            }
            else
            {
                // With no active command (COMMANDID 0 or negative), every command field and the
                // checksum are cleared, so the whole command block goes out as zeros.
                // LASTTGNUMBER, LASTTGTYPE and LASTORDERID are kept, so the next order continues
                // numbering from the last value used.
                TRANSMISSIONNO1_VAL = 0;
                TRANSMISSIONTYPE_VAL = 0;
                ORDERID_VAL = 0;
                CMDID_VAL = 0;
                BUFFERMODE_VAL = 0;
                CHECKSUM_VAL = 0u;
                BOOLVALUES1 = 0;
                CMDPAR_INT1_VAL = 0;
                CMDPAR_INT2_VAL = 0;
                CMDPAR_INT3_VAL = 0;
                CMDPAR_INT4_VAL = 0;
                CMDPAR_INT5_VAL = 0;
                CMDPAR_INT6_VAL = 0;
                CMDPAR_INT7_VAL = 0;
                CMDPAR_INT8_VAL = 0;
                CMDPAR_INT9_VAL = 0;
                CMDPAR_INT10_VAL = 0;
                CMDPAR_INT11_VAL = 0;
                CMDPAR_INT12_VAL = 0;
                CMDPAR_INT13_VAL = 0;
                CMDPAR_INT14_VAL = 0;
                CMDPAR_INT15_VAL = 0;
                CMDPAR_REAL1_VAL = 0f;
                CMDPAR_REAL2_VAL = 0f;
                CMDPAR_REAL3_VAL = 0f;
                CMDPAR_REAL4_VAL = 0f;
                CMDPAR_REAL5_VAL = 0f;
                CMDPAR_REAL6_VAL = 0f;
                CMDPAR_REAL7_VAL = 0f;
                CMDPAR_REAL8_VAL = 0f;
                CMDPAR_REAL9_VAL = 0f;
                CMDPAR_REAL10_VAL = 0f;
                CMDPAR_REAL11_VAL = 0f;
                CMDPAR_REAL12_VAL = 0f;
                CMDPAR_REAL13_VAL = 0f;
                CMDPAR_REAL14_VAL = 0f;
                CMDPAR_REAL15_VAL = 0f;
                TRANSMISSIONNO2_VAL = 0;
            }

            // Bit layout: byte 0 and bits 0 and 1 of byte 1 hold the program-number flags. Bits 2
            // to 7 of byte 1 hold the AE_ flags and the mastering test request. Byte 2 bit 0 is
            // the brake test request, byte 4 holds the control bits (bit 6 unused), and byte 5
            // holds the eight output values.
            BitUtil.ChBit(ref KRC4_OUTPUT[0], 0, AE_PGNO_FBIT_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[0], 1, AE_PGNO_BIT1_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[0], 2, AE_PGNO_BIT2_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[0], 3, AE_PGNO_BIT3_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[0], 4, AE_PGNO_BIT4_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[0], 5, AE_PGNO_BIT5_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[0], 6, AE_PGNO_BIT6_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[0], 7, AE_PGNO_BIT7_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[1], 0, AE_PGNO_PARITY_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[1], 1, AE_PGNO_VALID_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[1], 2, AE_EXT_START_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[1], 3, AE_MOVE_ENABLE_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[1], 4, AE_CONF_MESS_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[1], 5, AE_DRIVES_OFF_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[1], 6, AE_DRIVES_ON_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[1], 7, MASTEST_REQ_EXT_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[2], 0, BRAKETEST_REQ_EXT_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[4], 0, AE_RESET_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[4], 1, BRAKE_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[4], 2, BRAKE_F_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[4], 3, RELEASE_BRAKE_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[4], 4, SHOW_TRACE_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[4], 5, MESSAGE_RESET_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[4], 7, WRITE_OUT_1TO8_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[5], 0, OUT_VAL_1_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[5], 1, OUT_VAL_2_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[5], 2, OUT_VAL_3_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[5], 3, OUT_VAL_4_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[5], 4, OUT_VAL_5_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[5], 5, OUT_VAL_6_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[5], 6, OUT_VAL_7_VAL);
            BitUtil.ChBit(ref KRC4_OUTPUT[5], 7, OUT_VAL_8_VAL);
            // Jog advanced shares byte 2 with the brake test request, at bit 7.
            BitUtil.ChBit(ref KRC4_OUTPUT[2], 7, JOG_ADVANCED_VAL);
            // Single-byte fields from offset 8 onward: heartbeat, override, then PLC major and
            // minor.
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(8, KRC4_OUTPUT, HEARTBEAT_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(9, KRC4_OUTPUT, OVERRIDE_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(10, KRC4_OUTPUT, GLOBAL.DINT_TO_INT(PLC_MAJOR_VAL));
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(11, KRC4_OUTPUT, GLOBAL.DINT_TO_INT(PLC_MINOR_VAL));
            // Status echo: ten four-byte order ids at offsets 12 to 48 in steps of 4, then their
            // ten one-byte states at 52 to 61.
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(12, KRC4_OUTPUT, SR_ORDER1_ID_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(16, KRC4_OUTPUT, SR_ORDER2_ID_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(20, KRC4_OUTPUT, SR_ORDER3_ID_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(24, KRC4_OUTPUT, SR_ORDER4_ID_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(28, KRC4_OUTPUT, SR_ORDER5_ID_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(32, KRC4_OUTPUT, SR_ORDER6_ID_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(36, KRC4_OUTPUT, SR_ORDER7_ID_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(40, KRC4_OUTPUT, SR_ORDER8_ID_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(44, KRC4_OUTPUT, SR_ORDER9_ID_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(48, KRC4_OUTPUT, SR_ORDER10_ID_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(52, KRC4_OUTPUT, SR_ORDER1_STATE_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(53, KRC4_OUTPUT, SR_ORDER2_STATE_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(54, KRC4_OUTPUT, SR_ORDER3_STATE_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(55, KRC4_OUTPUT, SR_ORDER4_STATE_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(56, KRC4_OUTPUT, SR_ORDER5_STATE_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(57, KRC4_OUTPUT, SR_ORDER6_STATE_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(58, KRC4_OUTPUT, SR_ORDER7_STATE_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(59, KRC4_OUTPUT, SR_ORDER8_STATE_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(60, KRC4_OUTPUT, SR_ORDER9_STATE_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(61, KRC4_OUTPUT, SR_ORDER10_STATE_VAL);
            // Command block: telegram number at 62, type at 63, order id at 64 to 67, command id
            // at 68, buffer mode at 69, checksum at 70 to 73, boolean word at 74 to 75, integers
            // at 76 to 135, reals at 136 to 195 and the trailing number at 196.
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(62, KRC4_OUTPUT, TRANSMISSIONNO1_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(63, KRC4_OUTPUT, TRANSMISSIONTYPE_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(64, KRC4_OUTPUT, ORDERID_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(68, KRC4_OUTPUT, CMDID_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(69, KRC4_OUTPUT, BUFFERMODE_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DWORD(70, KRC4_OUTPUT, CHECKSUM_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_WORD(74, KRC4_OUTPUT, BOOLVALUES1);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(76, KRC4_OUTPUT, CMDPAR_INT1_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(80, KRC4_OUTPUT, CMDPAR_INT2_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(84, KRC4_OUTPUT, CMDPAR_INT3_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(88, KRC4_OUTPUT, CMDPAR_INT4_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(92, KRC4_OUTPUT, CMDPAR_INT5_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(96, KRC4_OUTPUT, CMDPAR_INT6_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(100, KRC4_OUTPUT, CMDPAR_INT7_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(104, KRC4_OUTPUT, CMDPAR_INT8_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(108, KRC4_OUTPUT, CMDPAR_INT9_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(112, KRC4_OUTPUT, CMDPAR_INT10_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(116, KRC4_OUTPUT, CMDPAR_INT11_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(120, KRC4_OUTPUT, CMDPAR_INT12_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(124, KRC4_OUTPUT, CMDPAR_INT13_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(128, KRC4_OUTPUT, CMDPAR_INT14_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_DINT(132, KRC4_OUTPUT, CMDPAR_INT15_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_REAL(136, KRC4_OUTPUT, CMDPAR_REAL1_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_REAL(140, KRC4_OUTPUT, CMDPAR_REAL2_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_REAL(144, KRC4_OUTPUT, CMDPAR_REAL3_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_REAL(148, KRC4_OUTPUT, CMDPAR_REAL4_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_REAL(152, KRC4_OUTPUT, CMDPAR_REAL5_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_REAL(156, KRC4_OUTPUT, CMDPAR_REAL6_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_REAL(160, KRC4_OUTPUT, CMDPAR_REAL7_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_REAL(164, KRC4_OUTPUT, CMDPAR_REAL8_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_REAL(168, KRC4_OUTPUT, CMDPAR_REAL9_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_REAL(172, KRC4_OUTPUT, CMDPAR_REAL10_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_REAL(176, KRC4_OUTPUT, CMDPAR_REAL11_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_REAL(180, KRC4_OUTPUT, CMDPAR_REAL12_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_REAL(184, KRC4_OUTPUT, CMDPAR_REAL13_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_REAL(188, KRC4_OUTPUT, CMDPAR_REAL14_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_REAL(192, KRC4_OUTPUT, CMDPAR_REAL15_VAL);
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(196, KRC4_OUTPUT, TRANSMISSIONNO2_VAL);
            // The jog state byte goes to offset 3, which lies inside the bit-packed header area.
            DUMMY = GLOBAL.MXA_WRITEIO_BYTE(3, KRC4_OUTPUT, JOG_AD_STATE);
        }
    }
}
