/*
 * Gathers diagnostics for one axis group. Each OnCycle copies state from the shared global record
 * to the outputs, pushes the trace flag and an optional heartbeat timeout into that record, and
 * tracks two heartbeat counters. A self-restarting timer divides time into windows. Within a
 * window, the forward steps of each counter are summed. When the window closes, the totals become
 * current, minimum, maximum and running-average cycle figures. Private fields carry this state
 * between calls, so one instance should be cycled continuously for a single axis group.
 */
namespace MxA
{
    public class KRC_DIAG
    {
        /// <summary>
        /// Window timer. Its input is fed back from its own output below, so it restarts after each
        /// expiry.
        /// </summary>
        private TON TON_1SEC = new TON();
        #region input
        public short AXISGROUPIDX;
        public bool SHOWTRACE;
        public short MAXSUBMITCYCLE;
        #endregion
        #region storage
        /// <summary>
        /// Last seen heartbeat values and the steps summed over the current window. Both start at
        /// zero, so on the first cycle the full current counter value counts as steps.
        /// </summary>
        short HBLAST, HBCYCDIFF;
        /// <summary>
        /// Running totals across windows, used for the averages, plus a count of OnCycle calls in
        /// the current window.
        /// </summary>
        int HBSUM, CYCLCNT;
        int PCOSHBLAST, PCOSHBCYCDIFF;
        int PCOSHBSUM;
        int SECSUM;
        /// <summary>
        /// Snapshots of the window totals, taken when a window closes.
        /// </summary>
        int HBCYCDIFF1000, CYCLCNT1000, PCOSHBCYCDIFF1000;

        #endregion
        #region output
        public bool VALID { get; private set; }
        public short QUEUECOUNT { get; private set; }
        public bool POSACTVALID { get; private set; }
        public bool BRAKEACTIVE { get; private set; }
        public short SUBMITHEARTBEAT { get; private set; }
        public short SUBMITCYC_ACT { get; private set; }
        public short SUBMITCYC_MIN { get; private set; }
        public short SUBMITCYC_MAX { get; private set; }
        public short SUBMITCYC_AVG { get; private set; }
        public int ACTIVEPOSORDERID { get; private set; }
        public int ACTIVEORDERIDB { get; private set; }
        public int AVG_DURATION { get; private set; }
        public short PROCONOSHEARTBEAT { get; private set; }
        public short PROCONOSCYC_ACT { get; private set; }
        public short PROCONOSCYC_MIN { get; private set; }
        public short PROCONOSCYC_MAX { get; private set; }
        public short PROCONOSCYC_AVG { get; private set; }
        public int ERRORID_RI { get; private set; }
        public int ERRORID_SI { get; private set; }
        public int ERRORID_PLC { get; private set; }
        public int ERRORID_PCOS { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        #endregion
        public void OnCycle()
        {
            // Outside 1 to 5, ERRORID 506 is set and no global is read or written, while all other
            // outputs and counters keep their values.
            if ((AXISGROUPIDX < 1) || (AXISGROUPIDX > 5))
            {
                ERRORID = 506;
                ERROR = true;
            }
            else
            {
                ERRORID = 0;
                ERROR = false;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.SHOWTRACE = SHOWTRACE;
                // Zero or negative leaves the shared HEARTBEATTO as it is. A positive value
                // overwrites it for every user of this axis group.
                if (MAXSUBMITCYCLE > 0)
                {
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].HEARTBEATTO = MAXSUBMITCYCLE;
                }
                VALID = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE;
                QUEUECOUNT = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.QUEUECOUNT;
                POSACTVALID = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.POSACTVALID;
                BRAKEACTIVE = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.BRAKEACTIVE;
                SUBMITHEARTBEAT = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.HEARTBEAT; //1 byte counter send to sps
                PROCONOSHEARTBEAT = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.HEARTBEATPCOS; //1 byte counter send to sps
                ACTIVEPOSORDERID = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.ACTIVEPOSORDERID;
                ACTIVEORDERIDB = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.ACTIVEORDERIDB;
                ERRORID_RI = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.ERRORID;
                ERRORID_SI = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.ERRORIDSUB;
                ERRORID_PCOS = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.ERRORIDPCOS;
                ERRORID_PLC = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTERRORID;
                // A positive error ID is moved into a separate range by adding 700, so 12 becomes
                // 712, while zero stays zero.
                if (ERRORID_PCOS > 0)
                {
                    ERRORID_PCOS += 700;
                }
                // Once Q goes true, IN drops on the next cycle, which resets the timer so it can
                // start again. Q is therefore true for a single cycle per window, and windows only
                // run while the group is online.
                TON_1SEC.IN = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE && (!TON_1SEC.Q);
                TON_1SEC.PT = GLOBAL.MKTIME(1, 0, 1, 0, 0, 0);
                TON_1SEC.OnCycle();
                CYCLCNT++;
                // Steps are counted around the 1-byte counter. From 250 to 3, the else branch adds
                // 255 - 250 + 3 = 8, and an unchanged value adds 0.
                if (HBLAST <= SUBMITHEARTBEAT)
                {
                    HBCYCDIFF += (short)(SUBMITHEARTBEAT - HBLAST);
                }
                else
                {
                    HBCYCDIFF += (short)(255 - HBLAST + SUBMITHEARTBEAT);
                }
                HBLAST = SUBMITHEARTBEAT;
                if (PCOSHBLAST <= PROCONOSHEARTBEAT)
                {
                    PCOSHBCYCDIFF += PROCONOSHEARTBEAT - PCOSHBLAST;
                }
                else
                {
                    PCOSHBCYCDIFF += 255 - PCOSHBLAST + PROCONOSHEARTBEAT;
                }
                PCOSHBLAST = PROCONOSHEARTBEAT;
                if (TON_1SEC.Q)
                {
                    HBCYCDIFF1000 = HBCYCDIFF;
                    PCOSHBCYCDIFF1000 = PCOSHBCYCDIFF;
                    CYCLCNT1000 = CYCLCNT;
                    if (HBCYCDIFF > 0)
                    {
                        // Integer division of 1000 by the window's step count, so 20 steps gives
                        // 50. With no steps the value is -1.
                        SUBMITCYC_ACT = (short)(1000 / HBCYCDIFF);
                    }
                    else
                    {
                        SUBMITCYC_ACT = -1;
                    }

                    if (PCOSHBCYCDIFF > 0)
                    {
                        // 1000 / PCOSHBCYCDIFF is integer division, so 0.5 is added to the already
                        // truncated quotient. For example, 3 steps gives 333, which becomes 333.5
                        // before conversion.
                        PROCONOSCYC_ACT = GLOBAL.DINT_TO_INT(GLOBAL.REAL_TO_DINT(1000 / PCOSHBCYCDIFF + 0.5f));
                    }
                    else
                    {
                        PROCONOSCYC_ACT = -1;
                    }

                    // A zero minimum, at start or after a reset, is seeded with HEARTBEATTO so the
                    // first measured value can lower it. A value of -1 never lowers it because of
                    // the positive check.
                    if (SUBMITCYC_MIN == 0)
                    {
                        SUBMITCYC_MIN = GLOBAL.DINT_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].HEARTBEATTO);
                    }
                    if ((SUBMITCYC_ACT < SUBMITCYC_MIN) && (SUBMITCYC_ACT > 0))
                    {
                        SUBMITCYC_MIN = SUBMITCYC_ACT;
                    }
                    if (SUBMITCYC_ACT > SUBMITCYC_MAX)
                    {
                        SUBMITCYC_MAX = SUBMITCYC_ACT;
                    }
                    if (PROCONOSCYC_MIN == 0)
                    {
                        PROCONOSCYC_MIN = GLOBAL.DINT_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].HEARTBEATTO);
                    }
                    if ((PROCONOSCYC_ACT < PROCONOSCYC_MIN) && (PROCONOSCYC_ACT > 0))
                    {
                        PROCONOSCYC_MIN = PROCONOSCYC_ACT;
                    }
                    if (PROCONOSCYC_ACT > PROCONOSCYC_MAX)
                    {
                        PROCONOSCYC_MAX = PROCONOSCYC_ACT;
                    }
                    // Window totals are added to the running sums. SECSUM counts closed windows
                    // and AVG_DURATION is that count times 1000, so 10 windows with 400 total
                    // steps give 10000 / 400 = 25.
                    HBSUM += HBCYCDIFF;
                    PCOSHBSUM += PCOSHBCYCDIFF;
                    SECSUM += 1;
                    AVG_DURATION = SECSUM * 1000;
                    if (HBSUM > 0)
                    {
                        SUBMITCYC_AVG = GLOBAL.DINT_TO_INT(GLOBAL.REAL_TO_DINT(AVG_DURATION / HBSUM + 0.5f));
                    }
                    else
                    {
                        SUBMITCYC_AVG = -1;
                    }
                    if (PCOSHBSUM > 0)
                    {
                        PROCONOSCYC_AVG = GLOBAL.DINT_TO_INT(AVG_DURATION / PCOSHBSUM);
                    }
                    else
                    {
                        PROCONOSCYC_AVG = -1;
                    }
                    // Sums and minimums restart after more than 3600 windows, or once the average
                    // exceeds 1000 steps per window. Maximums are not cleared here.
                    if ((SECSUM > 3600) || (AVG_DURATION < HBSUM) || (AVG_DURATION < PCOSHBSUM))
                    {
                        HBSUM = 0;
                        PCOSHBSUM = 0;
                        SECSUM = 0;
                        PROCONOSCYC_MIN = 0;
                        SUBMITCYC_MIN = 0;
                    }
                    // Per-window accumulators are cleared only when a window closes, so each
                    // window's totals start from zero.
                    CYCLCNT = 0;
                    HBCYCDIFF = 0;
                    PCOSHBCYCDIFF = 0;
                }
                // While offline, the outputs are forced every cycle to -1 and the minimums to
                // HEARTBEATTO. HBSUM, PCOSHBSUM and SECSUM are kept, so averaging continues from
                // them after reconnecting.
                if (!GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE)
                {
                    SUBMITCYC_ACT = -1;
                    SUBMITCYC_MIN = GLOBAL.DINT_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].HEARTBEATTO);
                    SUBMITCYC_MAX = -1;
                    SUBMITCYC_AVG = -1;
                    AVG_DURATION = 0;
                    PROCONOSCYC_ACT = -1;
                    PROCONOSCYC_MIN = GLOBAL.DINT_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].HEARTBEATTO);
                    PROCONOSCYC_MAX = -1;
                    PROCONOSCYC_AVG = -1;
                }
            }
        }
    }
}
