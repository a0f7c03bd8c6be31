/*
 * Decodes one axis group's work-state masks into boolean outputs on every OnCycle. The low eight
 * bits of KRCSTATE.WORKSTATES go to WORKSTATE1..8, and those of KRCSTATE.AXWORKSTATES go to
 * AXWORKSTATE1..8. The masks are read directly from GLOBAL.KRC_AXISGROUPREFARR, with no command
 * handshake. VALID is reported alongside the bits but does not gate the decoding.
 */
using CalriBex;
namespace MxA
{
    public class KRC_READWORKSTATES
    {
        public short AXISGROUPIDX;

        public bool VALID { get; private set; }
        public bool WORKSTATE1 { get; private set; }
        public bool WORKSTATE2 { get; private set; }
        public bool WORKSTATE3 { get; private set; }
        public bool WORKSTATE4 { get; private set; }
        public bool WORKSTATE5 { get; private set; }
        public bool WORKSTATE6 { get; private set; }
        public bool WORKSTATE7 { get; private set; }
        public bool WORKSTATE8 { get; private set; }
        public bool AXWORKSTATE1 { get; private set; }
        public bool AXWORKSTATE2 { get; private set; }
        public bool AXWORKSTATE3 { get; private set; }
        public bool AXWORKSTATE4 { get; private set; }
        public bool AXWORKSTATE5 { get; private set; }
        public bool AXWORKSTATE6 { get; private set; }
        public bool AXWORKSTATE7 { get; private set; }
        public bool AXWORKSTATE8 { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }

        public void OnCycle()
        {
            // ERRORID is not cleared before this check. After an out-of-range index all outputs
            // keep their last values, and error 506 remains until a call arrives with an index
            // from 1 to 5.
            if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            ERRORID = 0;
            ERROR = false;
            // VALID requires the group to be both ONLINE and INITIALIZED. The bits below are
            // decoded even when VALID is false.
            VALID = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED;
            // Bit n, counted from 0, maps to WORKSTATE n+1, so a mask of 5 (binary 101) sets
            // WORKSTATE1 and WORKSTATE3. The mask is cast to int before testing, and bits above 7
            // are not read.
            WORKSTATE1 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.WORKSTATES, 0);
            WORKSTATE2 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.WORKSTATES, 1);
            WORKSTATE3 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.WORKSTATES, 2);
            WORKSTATE4 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.WORKSTATES, 3);
            WORKSTATE5 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.WORKSTATES, 4);
            WORKSTATE6 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.WORKSTATES, 5);
            WORKSTATE7 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.WORKSTATES, 6);
            WORKSTATE8 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.WORKSTATES, 7);
            // The AXWORKSTATES mask uses the same mapping, from bit 0 to AXWORKSTATE1 through bit
            // 7 to AXWORKSTATE8.
            AXWORKSTATE1 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXWORKSTATES, 0);
            AXWORKSTATE2 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXWORKSTATES, 1);
            AXWORKSTATE3 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXWORKSTATES, 2);
            AXWORKSTATE4 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXWORKSTATES, 3);
            AXWORKSTATE5 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXWORKSTATES, 4);
            AXWORKSTATE6 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXWORKSTATES, 5);
            AXWORKSTATE7 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXWORKSTATES, 6);
            AXWORKSTATE8 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXWORKSTATES, 7);
        }
    }
}
