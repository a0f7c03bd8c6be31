/*
 * Reads minimum and maximum values for six axes of one axis group through a kept
 * MXA_EXECUTECOMMAND instance, stepped once per OnCycle call. After the index check the executor
 * is set for direct execution, with no parameter to write. The twelve return values are copied
 * only on the cycle it signals that data is ready; otherwise the outputs keep their last values.
 */
namespace MxA
{
    public class KRC_READSOFTEND
    {
        /// <summary>
        /// Kept across calls, so the executor's state carries from one OnCycle to the next.
        /// </summary>
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();

        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public bool DONE { private set; get; }
        public float A1_MIN { private set; get; }
        public float A1_MAX { private set; get; }
        public float A2_MIN { private set; get; }
        public float A2_MAX { private set; get; }
        public float A3_MIN { private set; get; }
        public float A3_MAX { private set; get; }
        public float A4_MIN { private set; get; }
        public float A4_MAX { private set; get; }
        public float A5_MIN { private set; get; }
        public float A5_MAX { private set; get; }
        public float A6_MIN { private set; get; }
        public float A6_MAX { private set; get; }
        public bool ERROR { private set; get; }
        public int ERRORID { private set; get; }

        public void OnCycle()
        {
            ERRORID = 0;
            // Indices outside 1 to 5 set ERRORID 506 and return before the executor is stepped,
            // leaving DONE and every limit unchanged.
            if(AXISGROUPIDX<1 || AXISGROUPIDX>5)
            {
                ERRORID = 506;
                ERROR = true;
                return;
            };
            MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            MXA_EXECUTECOMMAND_1.CMDID=0x10;
            MXA_EXECUTECOMMAND_1.BUFFERMODE=0;
            MXA_EXECUTECOMMAND_1.COMMANDSIZE=1;
            MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE=true;
            MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE=false;
            MXA_EXECUTECOMMAND_1.IGNOREINIT=false;
            MXA_EXECUTECOMMAND_1.OnCycle();
            DONE = MXA_EXECUTECOMMAND_1.DONE;
            // Slots alternate minimum then maximum: axis n takes its minimum from slot 2n-1 and
            // its maximum from slot 2n, so A4_MIN comes from slot 7 and A4_MAX from slot 8. Values
            // are copied as stored, with no conversion.
            if(MXA_EXECUTECOMMAND_1.READCMDDATARET)
            {
                A1_MIN=GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 1 ];
                A1_MAX=GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 2 ];
                A2_MIN=GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 3 ];
                A2_MAX=GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 4 ];
                A3_MIN=GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 5 ];
                A3_MAX=GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 6 ];
                A4_MIN=GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 7 ];
                A4_MAX=GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 8 ];
                A5_MIN=GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 9 ];
                A5_MAX=GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 10 ];
                A6_MIN=GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 11 ];
                A6_MAX=GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 12 ];
            };
            // ERROR is set only for a positive id; zero or negative leaves it false.
            ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
            ERROR = (ERRORID > 0);
        }
    }
}
