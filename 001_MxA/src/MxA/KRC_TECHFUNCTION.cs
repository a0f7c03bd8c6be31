using CalriBex;

namespace MxA
{
    /// <summary>
    /// Sends technology function command 35 with TECHFUNCTIONID and up to 40 BOOL, INT and REAL
    /// parameters, indexed 1 to 40.
    /// </summary>
    public class KRC_TECHFUNCTION
    {
        /// <summary>Command PATH
        /// </summary>
        public short AXISGROUPIDX;

        /// <summary>Command PATH (on/off)
        /// </summary>
        public bool EXECUTECMD;

        /// <summary>ID of the technology function
        /// </summary>
        public short TECHFUNCTIONID;

        /// <summary>Number of parameters
        /// </summary>
        public short PARAMETERCOUNT;

        /// <summary>
        ///  0: Blending not permitted
        /// +1: Blending with previous motion permitted
        /// -1: Blending with subsequent motion permitted
        ///  3: Blending with previous and subsequent motion permitted
        ///  4: Blending not permitted and SYNC task active
        ///  Default value (1)
        /// </summary>
        public short BUFFERMODE;

        /// <summary>Parameter (BOOL)
        /// </summary>
        public BOOL_ARRAY_40 BOOL_DATA;

        /// <summary>Parameter (INT)
        /// </summary>
        public INT32_ARRAY_40 INT_DATA;

        /// <summary>Parameter (REAL)
        /// </summary>
        public REAL_ARRAY_40 REAL_DATA;

        /// <summary>
        /// Shared index for the unused-slot scan and the copy loop. Each use sets it before reading
        /// it.
        /// </summary>
        private short I;

        /// <summary>TRUE: function has been activated and not finished yet
        /// </summary>
        public bool BUSY { get; private set; }

        /// <summary>TRUE: function is active
        /// </summary>
        public bool ACTIVE { get; private set; }

        /// <summary>TRUE: function has been finished successfully
        /// </summary>
        public bool DONE { get; private set; }

        /// <summary>TRUE: function has been aborted other reason
        /// </summary>
        public bool ABORTED { get; private set; }

        /// <summary>TRUE: function has aborted with an error
        /// </summary>
        public bool ERROR { get; private set; }

        /// <summary>
        /// 1816 | Command interrupted by error stop.
        /// 1817 | Command interrupted by emergency stop.
        /// 521  | Number of parameters is smaller than 1 or greater than 40
        /// 522  | Number of parameters too less. A parameter beyond the number of parameters is defined.
        /// 1826 | Timeout, Response from controller (KRC) was not received in the expected time. 
        /// 1843 | Command was rejected by the controller (KRC).
        /// 506  | The axis group index is not legal - set an index greater than 0 and smaller than 6.
        /// </summary>
        public int ERRORID { get; private set; }

        /// <summary>OnCycle
        /// </summary>
        public void OnCycle()
        {
            ERRORID = 0;

            if (AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5)
            {
                // On 521 or 522 the command block is not cycled, and BUSY, ACTIVE, DONE and
                // ABORTED keep their previous values.
                if (PARAMETERCOUNT < 1 || PARAMETERCOUNT > 40)
                {
                    ERRORID = 521;
                    ERROR = true;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                    return;
                }

                // Every slot past PARAMETERCOUNT must be false, 0 and 0.0. For example,
                // PARAMETERCOUNT 3 with INT_DATA[5] = 7 stops the scan at 5 and gives 522. With
                // PARAMETERCOUNT 40 the scan starts at 41 and checks nothing.
                I = (short)(PARAMETERCOUNT + 1);
                while (I <= 40 && !BOOL_DATA[I] && INT_DATA[I] == 0 && REAL_DATA[I] == 0f)
                {
                    I++;
                }

                if (I <= 40)
                {
                    ERRORID = 522;
                    ERROR = true;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                    return;
                }

                MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
                MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
                MXA_EXECUTECOMMAND_1.CMDID = 35;
                MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
                MXA_EXECUTECOMMAND_1.COMMANDSIZE = 3;
                MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
                MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
                MXA_EXECUTECOMMAND_1.OnCycle();

                if (MXA_EXECUTECOMMAND_1.WRITECMDPAR)
                {
                    // Slot 41 carries the function ID, just past the 40 parameter slots.
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[41] = GLOBAL.INT_TO_DINT(TECHFUNCTIONID);

                    // All 40 slots are copied, not only PARAMETERCOUNT of them. The scan above
                    // ensures the extra ones are empty.
                    for (I = 1; I <= 40; I++)
                    {
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[I] = BOOL_DATA[I];
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[I] = INT_DATA[I];
                        GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[I] = REAL_DATA[I];
                    }
                }

                BUSY = MXA_EXECUTECOMMAND_1.BUSY;
                ACTIVE = MXA_EXECUTECOMMAND_1.ACTIVE;
                DONE = MXA_EXECUTECOMMAND_1.DONE;
                ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
                ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
                // Any positive code counts as an error.
                ERROR = ERRORID > 0;
            }
            else
            {
                // INTFBERRORID is not written here because the index lies outside the checked
                // range.
                ERRORID = 506;
                ERROR = true;
            }
        }

        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
    }

}
