/*
 * Copies the actual Cartesian position, status, turn, tool, base and interpolation mode of axis
 * group 1 to 5 from the global state on each call, without sending any command. VALID is true only
 * when the position-valid flag, INITIALIZED and ONLINE are all true. The values are copied even
 * when VALID is false, so callers must check VALID first. An out-of-range index clears VALID and
 * leaves every other output at its last value.
 */
namespace MxA
{
    public class KRC_READACTUALPOSITION
    {
        public short AXISGROUPIDX;
        public bool VALID { get; private set; }
        public E6POS POSITION
        {
            get { return _POSITION; }
            // The setter hands the value to CopyFrom on the block's own _POSITION, so the getter
            // always returns that instance and not the global object.
            private set { _POSITION.CopyFrom(value); }
        }
        public float X { get; private set; }
        public float Y { get; private set; }
        public float Z { get; private set; }
        public float A { get; private set; }
        public float B { get; private set; }
        public float C { get; private set; }
        public short STATUS { get; private set; }
        public short TURN { get; private set; }
        public short TOOL { get; private set; }
        public short BASE { get; private set; }
        public short IPOMODE { get; private set; }

        /// <summary>
        /// This is the public backing instance for POSITION. It is created once, and later writes
        /// through POSITION go into it.
        /// </summary>
        public E6POS _POSITION = new E6POS();
        public void OnCycle()
        {
            if ((AXISGROUPIDX >= 1) && (AXISGROUPIDX <= 5))
            {
                VALID = (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.POSACTVALID) && (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED) && (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE);
                // POSITION and the separate X to TURN outputs read the same POSACT on the same
                // call, so they agree with each other.
                POSITION = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.POSACT;
                X = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.POSACT.X;
                Y = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.POSACT.Y;
                Z = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.POSACT.Z;
                A = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.POSACT.A;
                B = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.POSACT.B;
                C = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.POSACT.C;
                STATUS = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.POSACT.STATUS;
                TURN = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.POSACT.TURN;
                TOOL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.TOOLACT;
                BASE = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.BASEACT;
                IPOMODE = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.IPOMODEACT;
            }
            else
            {
                VALID = false;
            }

            return;
        }

    }

}
