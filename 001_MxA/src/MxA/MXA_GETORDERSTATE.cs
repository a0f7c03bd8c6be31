/*
 * Reports the highest SR_STATE among the group's STATERETURN entries whose SR_ORDERID equals
 * ORDERID, or 0 if none match.
 */
namespace MxA
{
    public class MXA_GETORDERSTATE
    {
        public short AXISGROUPIDX;
        public int ORDERID;
        private short I;
        private short M_ORDERSTATE;

        public short ORDERSTATE { get; private set; }

        public void OnCycle()
        {
            M_ORDERSTATE = 0;
            // Only entries 1 to 10 are scanned, so index 0 is never read.
            for (I = 1; I <= 10; I++)
            {
                if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[I].SR_ORDERID == ORDERID && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[I].SR_STATE > M_ORDERSTATE)
                {
                    M_ORDERSTATE = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.STATERETURN[I].SR_STATE;
                }
            }
            ORDERSTATE = M_ORDERSTATE;
        }
    }
}
