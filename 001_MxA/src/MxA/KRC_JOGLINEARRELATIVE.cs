/*
 * Runs a linear relative jog by wrapping one KRC_MOVE instance. On each OnCycle call, it checks
 * the axis group index, copies the caller's inputs into the inner move with move type 3, runs the
 * move's own cycle, and copies back its status flags. The inner move persists between calls, so
 * OnCycle is meant to be called repeatedly, once per cycle, and a command's progress spans many
 * calls.
 */
namespace MxA
{
    public class KRC_JOGLINEARRELATIVE
    {
        public short        AXISGROUPIDX;
        public bool         EXECUTECMD;
        /// <summary>
        /// The setter copies into the existing _POSITION object through CopyFrom rather than
        /// replacing it, so the getter returns the same object for the whole life of this instance.
        /// </summary>
        public E6POS        POSITION
        {
            get
            {
                return _POSITION;
            }
            set
            {
                _POSITION.CopyFrom(value);
            }
        }
        public short        VELOCITY;
        public short        ACCELERATION;
        public COORDSYS     COORDINATESYSTEM
        {
            get
            {
                return _COORDINATESYSTEM;
            }
            set
            {
                _COORDINATESYSTEM.CopyFrom(value);
            }
        }
        public short        ORITYPE;
        public bool         BUSY {get;private set;}
        public bool         ACTIVE {get;private set;}
        public bool         DONE {get;private set;}
        public bool         ABORTED {get;private set;}
        public bool         ERROR {get;private set;}
        public int          ERRORID {get;private set;}
        /// <summary>
        /// This is created with the instance so POSITION never returns null, even before anything
        /// is assigned.
        /// </summary>
        public E6POS        _POSITION = new E6POS();
        public COORDSYS     _COORDINATESYSTEM = new COORDSYS();

        /// <summary>
        /// One move instance is kept for the life of this object so its internal state carries from
        /// one OnCycle call to the next.
        /// </summary>
        KRC_MOVE           KRC_MOVE_1 = new KRC_MOVE();

        public void OnCycle()
        {
            ERRORID = 0;
            // Only indexes 1 to 5 pass. For example, index 0 or 6 sets error 506 and returns
            // before the inner move runs, so BUSY, ACTIVE, DONE and ABORTED keep their values from
            // the last valid cycle.
            if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }
            KRC_MOVE_1.AXISGROUPIDX = AXISGROUPIDX;
            KRC_MOVE_1.CMDID = 1;
            KRC_MOVE_1.EXECUTECMD = EXECUTECMD;
            // Move type 3 is the only setting that differs from the tool-relative jog, which
            // passes 4.
            KRC_MOVE_1.MOVETYPE = (short)3;
            KRC_MOVE_1.POSITION = POSITION;
            KRC_MOVE_1.VELOCITY = VELOCITY;
            KRC_MOVE_1.ACCELERATION = ACCELERATION;
            KRC_MOVE_1.COORDINATESYSTEM = COORDINATESYSTEM;
            KRC_MOVE_1.ORITYPE = ORITYPE;
            // Every component, including E1 to E6, S and T, is flagged valid, so the move uses the
            // whole POSITION value.
            KRC_MOVE_1.POSVALIDX = true;
            KRC_MOVE_1.POSVALIDY = true;
            KRC_MOVE_1.POSVALIDZ = true;
            KRC_MOVE_1.POSVALIDA = true;
            KRC_MOVE_1.POSVALIDB = true;
            KRC_MOVE_1.POSVALIDC = true;
            KRC_MOVE_1.POSVALIDE1 = true;
            KRC_MOVE_1.POSVALIDE2 = true;
            KRC_MOVE_1.POSVALIDE3 = true;
            KRC_MOVE_1.POSVALIDE4 = true;
            KRC_MOVE_1.POSVALIDE5 = true;
            KRC_MOVE_1.POSVALIDE6 = true;
            KRC_MOVE_1.POSVALIDS = true;
            KRC_MOVE_1.POSVALIDT = true;
            KRC_MOVE_1.BUFFERMODE = (short)1;
            KRC_MOVE_1.OnCycle();
            BUSY = KRC_MOVE_1.BUSY;
            ACTIVE = KRC_MOVE_1.ACTIVE;
            DONE = KRC_MOVE_1.DONE;
            ABORTED = KRC_MOVE_1.ABORTED;
            ERRORID = KRC_MOVE_1.ERRORID;
            // ERROR comes only from the copied error id, so a zero or negative id leaves ERROR
            // false.
            ERROR = ERRORID > 0;
        }
    }
}
