namespace MxA
{
    /// <summary>Move types as KRC_MOVE puts them on the wire (command parameter INT slot 6).</summary>
    public enum MOVETYPE { BASICMOVE = 0, DIRECTMOVE = 1, CIRCPATH = 7, AUX_CIRCRELPATH = 8 }

    /// <summary>Command id of a queued motion order, as every move block sends it.</summary>
    public enum MOVECOMMAND { MC_AXMOVEABSOLUTE = 1 }

    /// <summary>Orientation control; 0 is what the other move blocks send.</summary>
    public enum ORITYPE { VAR = 0 }

    /// <summary>Circle orientation reference; 0 is what the other move blocks send.</summary>
    public enum CIRCTYPE { PATH = 0 }

    /// <summary>
    /// The generic move block behind the MC_MOVE* wrappers. It is KRC_MOVE under the PLCopen member
    /// names: EXECUTE for EXECUTECMD, QUEUEMODE for BUFFERMODE, COMMANDABORTED for ABORTED. COMBUSY
    /// is high while an order waits to be taken by the controller, COMACPT once it was taken.
    /// </summary>
    public class MC_MOVE
    {
        private KRC_MOVE KRC_MOVE_1 = new KRC_MOVE();
        public short AXISGROUPIDX;
        public short QUEUEMODE;
        public bool EXECUTE;
        public int CMDID;
        public int MOVETYPE;
        public int ORITYPE;
        public int CIRCTYPE;
        public E6POS POSITION { get => KRC_MOVE_1.POSITION; set => KRC_MOVE_1.POSITION = value; }
        public E6POS CIRCHP { get => KRC_MOVE_1.CIRCHP; set => KRC_MOVE_1.CIRCHP = value; }
        public E6AXIS AXISPOSITION { get => KRC_MOVE_1.AXISPOSITION; set => KRC_MOVE_1.AXISPOSITION = value; }
        public COORDSYS COORDINATESYSTEM { get => KRC_MOVE_1.COORDINATESYSTEM; set => KRC_MOVE_1.COORDINATESYSTEM = value; }
        public APO APPROXIMATE { get => KRC_MOVE_1.APPROXIMATE; set => KRC_MOVE_1.APPROXIMATE = value; }
        public float VELOCITY;
        public float ACCELERATION;
        public float ABSOLUTEVELOCITY;
        public float ABSOLUTEACCELERATION;
        public float CIRCANGLE;
        public bool POSVALIDX, POSVALIDY, POSVALIDZ, POSVALIDA, POSVALIDB, POSVALIDC;
        public bool POSVALIDE1, POSVALIDE2, POSVALIDE3, POSVALIDE4, POSVALIDE5, POSVALIDE6;
        public bool POSVALIDS, POSVALIDT;

        public bool ACTIVE { get; private set; }
        public bool BUSY { get; private set; }
        public bool DONE { get; private set; }
        public bool COMACPT { get; private set; }
        public bool COMBUSY { get; private set; }
        public bool COMMANDABORTED { get; private set; }
        public int ERRORID { get; private set; }

        public void OnCycle()
        {
            KRC_MOVE_1.AXISGROUPIDX = AXISGROUPIDX;
            KRC_MOVE_1.BUFFERMODE = QUEUEMODE;
            KRC_MOVE_1.EXECUTECMD = EXECUTE;
            KRC_MOVE_1.CMDID = CMDID;
            KRC_MOVE_1.MOVETYPE = (short)MOVETYPE;
            KRC_MOVE_1.ORITYPE = (short)ORITYPE;
            KRC_MOVE_1.CIRCTYPE = (short)CIRCTYPE;
            KRC_MOVE_1.VELOCITY = (short)VELOCITY;
            KRC_MOVE_1.ACCELERATION = (short)ACCELERATION;
            KRC_MOVE_1.ABSOLUTEVELOCITY = ABSOLUTEVELOCITY;
            KRC_MOVE_1.ABSOLUTEACCELERATION = ABSOLUTEACCELERATION;
            KRC_MOVE_1.CIRCANGLE = CIRCANGLE;
            KRC_MOVE_1.POSVALIDX = POSVALIDX; KRC_MOVE_1.POSVALIDY = POSVALIDY; KRC_MOVE_1.POSVALIDZ = POSVALIDZ;
            KRC_MOVE_1.POSVALIDA = POSVALIDA; KRC_MOVE_1.POSVALIDB = POSVALIDB; KRC_MOVE_1.POSVALIDC = POSVALIDC;
            KRC_MOVE_1.POSVALIDE1 = POSVALIDE1; KRC_MOVE_1.POSVALIDE2 = POSVALIDE2; KRC_MOVE_1.POSVALIDE3 = POSVALIDE3;
            KRC_MOVE_1.POSVALIDE4 = POSVALIDE4; KRC_MOVE_1.POSVALIDE5 = POSVALIDE5; KRC_MOVE_1.POSVALIDE6 = POSVALIDE6;
            KRC_MOVE_1.POSVALIDS = POSVALIDS; KRC_MOVE_1.POSVALIDT = POSVALIDT;
            KRC_MOVE_1.OnCycle();

            BUSY = KRC_MOVE_1.BUSY;
            ACTIVE = KRC_MOVE_1.ACTIVE;
            DONE = KRC_MOVE_1.DONE;
            COMMANDABORTED = KRC_MOVE_1.ABORTED;
            ERRORID = KRC_MOVE_1.ERRORID;
            COMACPT = BUSY;
            COMBUSY = EXECUTE && !BUSY && ERRORID == 0;
        }
    }
}
