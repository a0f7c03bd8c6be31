namespace MxA
{
    public class KRC_READMXASTATUS
    {

        public short AXISGROUPIDX;
        public short STATUS { private set; get; }
        public bool ERROR { private set; get; }
        public int ERRORID { private set; get; }

        public void OnCycle()
        {
            bool VAR_001;
            bool VAR_002;
            ERRORID=0;
            VAR_001 = (AXISGROUPIDX<1 || AXISGROUPIDX>5);
            if(VAR_001)
            {
                ERRORID=506;
                ERROR=true;
                return;
            };
            ERRORID=0;
            ERROR=false;
            VAR_002 = GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . INITIALIZED && GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . ONLINE;
            // STATUS is forced to 0 unless the group is both initialized and online, so an offline
            // group reads 0 rather than its last group state. On an invalid index STATUS keeps its
            // last value.
            if(VAR_002)
            {
                STATUS=GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] .KRCSTATE.GROUPSTATE;
            }
            else
            {
                STATUS=0;
            };
        }
    }
}
