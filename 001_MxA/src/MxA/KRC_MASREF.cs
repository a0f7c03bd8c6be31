/*
 * Sends one fixed motion command (command id 30, move type 1) through an inner KRC_MOVE and
 * mirrors that block's status outputs back to the caller. Callers set the public inputs and then
 * call OnCycle once per cycle. OnCycle checks the axis group index, copies every input into the
 * inner block, forces all fourteen position-valid flags on, runs it, and reads its results back.
 * MASREFREQUEST is read separately from the global axis group array at the same index.
 */
namespace MxA
{
    public class KRC_MASREF
    {

        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        /// <summary>
        /// The setter calls CopyFrom on the existing _POSITION instance rather than replacing the
        /// reference.
        /// </summary>
        public E6POS POSITION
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
        public COORDSYS COORDINATESYSTEM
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
        public short VELOCITY;
        public short ACCELERATION;
        public short BUFFERMODE;
        public bool BUSY { get; private set; }
        public bool ACTIVE { get; private set; }
        public bool DONE { get; private set; }
        public bool ABORTED { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        public bool MASREFREQUEST { get; private set; }
        public void OnCycle()
        {
            // ERRORID is cleared first so each pass reports only this cycle's outcome.
            ERRORID = 0;
            // Valid indices are 1 through 5; for example 0 or 6 sets error 506 and returns before
            // the inner block runs, so BUSY, ACTIVE, DONE and ABORTED keep their previous values.
            if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
            {
                ERRORID = 506;
                ERROR = true;
                MASREFREQUEST = false;
                return;
            }
            KRC_MOVE_1.AXISGROUPIDX = AXISGROUPIDX;
            KRC_MOVE_1.CMDID = ((short) 30);
            KRC_MOVE_1.EXECUTECMD = EXECUTECMD;
            KRC_MOVE_1.MOVETYPE = ((short) 1);
            KRC_MOVE_1.POSITION = POSITION;
            KRC_MOVE_1.VELOCITY = VELOCITY;
            KRC_MOVE_1.ACCELERATION = ACCELERATION;
            KRC_MOVE_1.COORDINATESYSTEM = COORDINATESYSTEM;
            // Every position-valid flag is set here, so callers cannot mark individual components
            // as unused.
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
            KRC_MOVE_1.BUFFERMODE = BUFFERMODE;
            KRC_MOVE_1.OnCycle();
            // Outputs are copied only after the inner OnCycle so they reflect this cycle's result.
            BUSY = KRC_MOVE_1.BUSY;
            ACTIVE = KRC_MOVE_1.ACTIVE;
            DONE = KRC_MOVE_1.DONE;
            ABORTED = KRC_MOVE_1.ABORTED;
            ERRORID = KRC_MOVE_1.ERRORID;
            MASREFREQUEST = GLOBAL.KRC_AXISGROUPREFARR[(int) AXISGROUPIDX].AUTEXTSTATE.MASTERINGTEST_REQ_INT;
            // ERROR follows ERRORID, so it clears by itself once the inner block reports 0.
            ERROR = ERRORID > 0;
        }
        public E6POS _POSITION = new E6POS();
        public COORDSYS _COORDINATESYSTEM = new COORDSYS();
        KRC_MOVE KRC_MOVE_1 = new KRC_MOVE();
        public KRC_MASREF()
        {

        }
    }
}
