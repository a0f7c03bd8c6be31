/*
 * Copies brake-test and mastering-test status flags from one axis group's AUTEXTSTATE into outputs
 * on each call. It also passes the external test requests into the group's AUTEXTCONTROL. VALID
 * tells whether the group is initialized and online, but the flags are copied either way.
 */
namespace MxA
{
    public class KRC_READSAFEOPSTATUS
    {

        public short AXISGROUPIDX;
        public bool MASTERINGTEST_REQ_EXT;
        public bool BRAKETEST_REQ_EXT;
        public bool VALID { private set; get; }
        public bool BRAKETEST_REQ_INT { private set; get; }
        public bool MASTERINGTEST_REQ_INT { private set; get; }
        public bool BRAKETEST_MONTIME { private set; get; }
        public bool BRAKETEST_WORK { private set; get; }
        public bool BRAKES_OK { private set; get; }
        public bool BRAKETEST_WARN { private set; get; }
        public bool MASTERINGTESTSWITCH_OK { private set; get; }
        public bool ERROR { private set; get; }
        public int ERRORID { private set; get; }

        public void OnCycle()
        {
            // ERRORID is not cleared before this check, so a failed check sets it to 506 and
            // returns with all flag outputs unchanged.
            if(AXISGROUPIDX<1 || AXISGROUPIDX>5)
            {
                ERRORID = 506;
                ERROR = true;
                return;
            };
            VALID = (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE);
            BRAKES_OK = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.BRAKES_OK;
            BRAKETEST_MONTIME = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.BRAKETEST_MONTIME;
            BRAKETEST_REQ_INT = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.BRAKETEST_REQ_INT;
            BRAKETEST_WARN = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.BRAKETEST_WARN;
            BRAKETEST_WORK = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.BRAKETEST_WORK;
            MASTERINGTEST_REQ_INT = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.MASTERINGTEST_REQ_INT;
            MASTERINGTESTSWITCH_OK = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.MASTERINGTESTSWITCH_OK;
            ERRORID=0;
            ERROR=false;
            // A request is written only when true, so a false input never clears the AUTEXTCONTROL
            // flag; once set, this method never resets it in the shared entry.
            if(BRAKETEST_REQ_EXT)
            {
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.BRAKETEST_REQ_EXT=BRAKETEST_REQ_EXT;
            };
            if(MASTERINGTEST_REQ_EXT)
            {
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.MASTERINGTEST_REQ_EXT=MASTERINGTEST_REQ_EXT;
            };
        }
    }
}
