/*
 * Returns the group state of one axis group, or 0 when that group is not both initialized and
 * online.
 */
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
            ERRORID=0;
            // An invalid index sets ERRORID 506 and leaves STATUS at its previous value rather
            // than 0.
            if(AXISGROUPIDX<1 || AXISGROUPIDX>5)
            {
                ERRORID=506;
                ERROR=true;
                return;
            };
            ERRORID=0;
            ERROR=false;
            if(GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . INITIALIZED && GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . ONLINE)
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
