/*
 * Reports one error id for an axis group by taking the first nonzero value from a fixed list of
 * error fields in its GLOBAL.KRC_AXISGROUPREFARR entry.
 */
namespace MxA
{
    public class KRC_READMXAERROR
    {

        public short AXISGROUPIDX;
        public bool ERROR { private set; get; }
        public int ERRORID { private set; get; }

        public void OnCycle()
        {
            ERRORID = 0;
            if(AXISGROUPIDX<1 || AXISGROUPIDX>5)
            {
                ERRORID=506;
                ERROR=true;
                return;
            };
            // Fields are checked in order KRCSTATE.ERRORID, ERRORIDPCOS, ERRORIDSUB, INTERRORID,
            // INTFBERRORID; with the first two zero and ERRORIDSUB 42, the result is 42 and later
            // fields are not read.
            ERRORID =GLOBAL . KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . KRCSTATE.ERRORID;
            if(ERRORID == 0)
            {
                ERRORID =GLOBAL . KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . KRCSTATE.ERRORIDPCOS;
                if(ERRORID == 0)
                {
                    ERRORID =GLOBAL . KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . KRCSTATE.ERRORIDSUB;
                    if(ERRORID == 0)
                    {
                        ERRORID =GLOBAL . KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . INTERRORID;
                        if(ERRORID == 0)
                        {
                            ERRORID =GLOBAL . KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . INTFBERRORID;
                        };
                    };
                };
            };
            ERROR = (ERRORID > 0);
        }
    }
}
