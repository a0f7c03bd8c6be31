using CalriBex;
using System.Linq;
using Newtonsoft.Json;
using static MxA.GLOBAL;

namespace MxA
{
    /// <summary>
    /// Executes TechFunction from external PLC
    /// </summary>
    public class KRC_TECHFUNCTIONADVANCED
    {

        // INPUTS
        /// <summary>
        /// Input: Axis group index
        /// </summary>
        public short AXISGROUPIDX;
        /// <summary>
        /// Input: Command is executed, when this input is set true (Rising edge)
        /// </summary>
        public bool EXECUTECMD;
        /// <summary>
        /// Input: ID of TechFunction
        /// </summary>
        public short TECHFUNCTIONID;
        /// <summary>
        /// Input: The transfered parameter count. Must be already correct, when executing TechFunction
        /// </summary>
        public short PARAMETERCOUNT;
        /// <summary>
        /// Input: BOOL parameters
        /// </summary>
        public BOOL_ARRAY_40 BOOL_DATA;
        /// <summary>
        /// Input: INT parameters
        /// </summary>
        public INT32_ARRAY_40 INT_DATA;
        /// <summary>
        /// Input: REAL parameters
        /// </summary>
        public REAL_ARRAY_40 REAL_DATA;

        // OUTPUTS
        /// <summary>
        /// Output: After executing command or by jogging, this value indicates, if command is busy (see comdata definition)
        /// </summary>
        public bool BUSY { get; private set; }
        /// <summary>
        /// Output: After executing command or by jogging, this value indicates, if command is active (see comdata definition)
        /// </summary>
        public bool ACTIVE { get; private set; }
        /// <summary>
        /// Output: After executing command or by jogging, this value indicates, if command is done (see comdata definition)
        /// </summary>
        public bool DONE { get; private set; }
        /// <summary>
        /// Output: After executing command, this value indicates, if command is aborted (see comdata definition)
        /// </summary>
        public bool ABORTED { get; private set; }
        /// <summary>
        /// Output: After executing command, this value indicates, if error is occurred (see comdata definition)
        /// </summary>
        public bool ERROR { get; private set; }
        /// <summary>
        /// Output: If error is occurred, the id of error can be found in this variable
        /// </summary>
        public int ERRORID { get; private set; }
        /// <summary>
        /// Output: Result data of TF
        /// </summary>
        public REAL_ARRAY_12 RETURNVALUE
        {
            // Returns the internal array itself, so writing RETURNVALUE[n] changes the stored
            // result values directly.
            get
            { return _RETURNVALUE; }
            private set
            {
                // Copies the elements into the existing array, so a caller's array is never kept
                // as the backing store.
                _RETURNVALUE.CopyFrom(value);
            }
        }



        short I;
        int NSTATE;
        MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        REAL_ARRAY_12 _RETURNVALUE = new REAL_ARRAY_12();

        /// <summary>
        /// One cycle of LANDALIA structured text firmware
        /// </summary>
        public void OnCycle()
        {
            bool check = false;
            int retcnt;
            // Cleared every cycle, so an error code lasts only for the cycle that found it unless
            // the command block reports one.
            ERRORID = 0;

            // Checked first because every later step indexes KRC_AXISGROUPREFARR with this value,
            // so the 506 error is not stored there.
            if (AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5)
            {
            }
            else
            {
                check = true;
            }

            if (check)
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            // Both the parameter count and the unused-slot checks return before the command block
            // runs, so a bad input freezes BUSY, DONE and the other outputs at their last values.
            if (PARAMETERCOUNT < 1 || PARAMETERCOUNT > 40)
            {
                ERRORID = 521;
                ERROR = true;
                KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                return;
            }

            if (!EXECUTECMD)
            {
                // Resets the read-once latch when the request is withdrawn, ready for the next
                // rising edge.
                NSTATE = 0;
            }

            // Slots from PARAMETERCOUNT + 1 to 40 must be false, zero and 0.0; for example a count
            // of 3 checks slots 4 to 40.
            I = (short)(PARAMETERCOUNT + 1);
            while (true)
            {
                if (I <= 40)
                {
                    if (BOOL_DATA[I] || INT_DATA[I] != 0 || REAL_DATA[I] != 0.0f)
                    {
                        ERRORID = 522;
                        ERROR = true;
                        KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        return;
                    }
                    I++;
                    continue;
                }
                break;
            }

            MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            MXA_EXECUTECOMMAND_1.CMDID = 59;
            MXA_EXECUTECOMMAND_1.BUFFERMODE = 0;
            MXA_EXECUTECOMMAND_1.COMMANDSIZE = 3;
            MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = false;
            MXA_EXECUTECOMMAND_1.OnCycle();
            // All 40 slots are written whatever the count, which is why the unused ones were
            // checked for emptiness above.
            if (MXA_EXECUTECOMMAND_1.WRITECMDPAR == true)
            {
                // Slot 41 sits past the 40 parameter slots and holds the TechFunction ID, widened
                // to a 32-bit value.
                KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[41] = INT_TO_DINT(TECHFUNCTIONID);
                I = 1;
                while (true)
                {
                    if (I <= 40)
                    {
                        KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[I] = BOOL_DATA[I];
                        KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[I] = INT_DATA[I];
                        KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[I] = REAL_DATA[I];
                        I++;
                        continue;
                    }
                    break;
                }
            }

            // NSTATE stays 1 until EXECUTECMD goes false, so the return values are read only once
            // per request even while READCMDDATARET stays true.
            if (MXA_EXECUTECOMMAND_1.READCMDDATARET && NSTATE == 0)
            {
                retcnt = 1;
                while (true)
                {
                    if (retcnt <= 12)
                    {
                        RETURNVALUE[retcnt] = KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[retcnt];
                        retcnt++;
                        continue;
                    }
                    break;
                }
                NSTATE = 1;
            }

            BUSY = MXA_EXECUTECOMMAND_1.BUSY;
            ACTIVE = MXA_EXECUTECOMMAND_1.ACTIVE;
            DONE = MXA_EXECUTECOMMAND_1.DONE;
            ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
            // Overwrites the ERRORID cleared at the start, so ERROR follows only the command
            // block's error state.
            ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
            ERROR = ERRORID > 0;
            return;
        }
    }
}
