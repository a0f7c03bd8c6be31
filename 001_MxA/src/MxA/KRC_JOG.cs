/*
 * Turns plus and minus jog buttons into motion commands for one axis group, evaluated once per
 * call to OnCycle. Each call validates the group index, the button pairs and the move type. It
 * then finds button edges against values stored by the previous call, builds a target of position
 * deltas (X to C) or axis deltas (A1 to A6), and hands it to an internal KRC_MOVE block. Releasing
 * every button latches a request into an internal KRC_ABORT block, which is driven each cycle
 * until it reports done or an error. BUSY rises when a press starts a move and falls after a
 * release once the group's external state reports the robot stopped.
 */
namespace MxA
{
    /// <summary>
    /// State persists between calls, so one instance has to be cycled continuously for one axis
    /// group; edge detection and the latched abort depend on seeing each cycle.
    /// </summary>
    public class KRC_JOG
    {

        /// <summary>
        /// AXISGROUPIDX must lie in 1 to 5, else the cycle ends with error 506; it also indexes
        /// GLOBAL.KRC_AXISGROUPREFARR. MOVETYPE accepts 0 to 3. VELOCITY and ACCELERATION are
        /// passed unchanged to the move block.
        /// </summary>
        public short
        AXISGROUPIDX,
        MOVETYPE,
        VELOCITY,
        ACCELERATION;

        /// <summary>
        /// A value above zero makes each jog a step of that size in the pressed direction; zero or
        /// below jogs toward a far target instead.
        /// </summary>
        public float
        INCREMENT;

        /// <summary>
        /// Jog buttons in P/M pairs. The first six pairs drive X to C or A1 to A6 depending on
        /// MOVETYPE, and the E pairs drive the external axes. Pressing both buttons of any pair
        /// ends the cycle with error 548.
        /// </summary>
        public bool
        A1_X_P,
        A1_X_M,
        A2_Y_P,
        A2_Y_M,
        A3_Z_P,
        A3_Z_M,
        A4_A_P,
        A4_A_M,
        A5_B_P,
        A5_B_M,
        A6_C_P,
        A6_C_M,
        E1_P,
        E1_M,
        E2_P,
        E2_M,
        E3_P,
        E3_M,
        E4_P,
        E4_M,
        E5_P,
        E5_M,
        E6_P,
        E6_M;

        private short
            M_MOVETYPE;

        /// <summary>
        /// Jog distance used when INCREMENT is not positive; reset to 100000 on every valid cycle.
        /// </summary>
        private float
            M_MAXDELTA;

        /// <summary>
        /// State kept between cycles: the _LAST flags hold each button from the previous valid
        /// call. M_EXECUTEABORT stays latched from a release until the abort block reports done or
        /// error. EXECUTE_CMD_FINISHED stays set from a release until the robot reports stopped.
        /// </summary>
        private bool
        M_EXECUTECMD,
        M_CMDINPUTACTIVE,
        M_CMDINPUTACTIVELAST,
        M_CMDINPUTACTIVECHANGED,
        M_CMDINPUTCHANGED,
        M_INCREMENTACTIVE,
        M_EXECUTEABORT,
        A1_X_P_LAST,
        A1_X_M_LAST,
        A2_Y_P_LAST,
        A2_Y_M_LAST,
        A3_Z_P_LAST,
        A3_Z_M_LAST,
        A4_A_P_LAST,
        A4_A_M_LAST,
        A5_B_P_LAST,
        A5_B_M_LAST,
        A6_C_P_LAST,
        A6_C_M_LAST,
        E1_P_LAST,
        E1_M_LAST,
        E2_P_LAST,
        E2_M_LAST,
        E3_P_LAST,
        E3_M_LAST,
        E4_P_LAST,
        E4_M_LAST,
        E5_P_LAST,
        E5_M_LAST,
        E6_P_LAST,
        E6_M_LAST,
        EXECUTE_CMD_FINISHED;

        /// <summary>
        /// The setter hands the value to CopyFrom on the held instance instead of replacing the
        /// reference, so the getter keeps returning the object in _COORDINATESYSTEM.
        /// </summary>
        public COORDSYS COORDINATESYSTEM { get { return _COORDINATESYSTEM; } set { _COORDINATESYSTEM.CopyFrom(value); } }

        /// <summary>
        /// Set on the cycle a press starts a move and cleared only after a release once ROB_STOPPED
        /// is reported; validation errors leave it unchanged.
        /// </summary>
        public bool BUSY { get; private set; }

        /// <summary>
        /// Mirrors the move block's ACTIVE, updated only on cycles that pass validation.
        /// </summary>
        public bool ACTIVE { get; private set; }

        /// <summary>
        /// Set true directly by the validation errors; otherwise recomputed from ERRORID after both
        /// blocks run, so it clears on the first error-free valid cycle.
        /// </summary>
        public bool ERROR { get; private set; }

        public int ERRORID { get; private set; }

        /// <summary>
        /// Same CopyFrom pattern; OnCycle writes fields through the getter, so it edits _M_POSITION
        /// in place.
        /// </summary>
        private E6POS M_POSITION { get { return _M_POSITION; } set { _M_POSITION.CopyFrom(value); } }

        private E6AXIS M_AXISPOSITION { get { return _M_AXISPOSITION; } set { _M_AXISPOSITION.CopyFrom(value); } }

        /// <summary>
        /// Public field, so callers can reach the coordinate system without the property as well.
        /// </summary>
        public COORDSYS _COORDINATESYSTEM = new COORDSYS();
        private KRC_MOVE KRC_MOVE_1 = new KRC_MOVE();
        private KRC_ABORT KRC_ABORT_1 = new KRC_ABORT();
        private E6POS _M_POSITION = new E6POS();
        private E6AXIS _M_AXISPOSITION = new E6AXIS();

        /// <summary>
        /// One evaluation step. Edges are found by comparing inputs with the values stored by the
        /// previous call, so it has to run repeatedly. Validation failures return before any edge
        /// state is updated, so the next valid call compares against the last valid one.
        /// </summary>
        public void OnCycle()
        {
            // Cleared on each call; every error return sets it again, so past the checks it stays
            // zero until the blocks report.
            ERRORID = 0;

            // Checked before anything uses AXISGROUPIDX as an index into
            // GLOBAL.KRC_AXISGROUPREFARR.
            if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            // Both buttons of one pair pressed at once is contradictory. Only this error is also
            // written to the axis group's INTFBERRORID.
            if ((A1_X_P && A1_X_M) ||
                (A2_Y_P && A2_Y_M) ||
                (A3_Z_P && A3_Z_M) ||
                (A4_A_P && A4_A_M) ||
                (A5_B_P && A5_B_M) ||
                (A6_C_P && A6_C_M) ||
                (E1_P && E1_M) ||
                (E2_P && E2_M) ||
                (E3_P && E3_M) ||
                (E4_P && E4_M) ||
                (E5_P && E5_M) ||
                (E6_P && E6_M))
            {
                ERRORID = 548;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                ERROR = true;
                return;
            }

            // Example: INCREMENT 0.5 jogs 0.5 per move, while INCREMENT 0 or -1 falls back to the
            // far targets.
            M_INCREMENTACTIVE = INCREMENT > 0;
            // Types 0 and 2 later fill the position target, and 1 and 3 the axis target. Any other
            // value ends the cycle with 590 before edge state is touched.
            switch (MOVETYPE)
            {
                case 0:
                    M_MOVETYPE = 9;
                    break;
                case 1:
                    M_MOVETYPE = 3;
                    break;
                case 2:
                    M_MOVETYPE = 19;
                    break;
                case 3:
                    M_MOVETYPE = 13;
                    break;
                default:
                    ERRORID = 590;
                    ERROR = true;
                    return;
            }

            M_CMDINPUTACTIVE = A1_X_P || A1_X_M || A2_Y_P || A2_Y_M || A3_Z_P || A3_Z_M ||
                A4_A_P || A4_A_M || A5_B_P || A5_B_M || A6_C_P || A6_C_M ||
                E1_P || E1_M || E2_P || E2_M || E3_P || E3_M ||
                E4_P || E4_M || E5_P || E5_M || E6_P || E6_M;
            M_CMDINPUTACTIVECHANGED = !(M_CMDINPUTACTIVELAST == M_CMDINPUTACTIVE);
            M_CMDINPUTACTIVELAST = M_CMDINPUTACTIVE;

            // Falling edge: the last button was just released. This latches the abort request and
            // marks the jog as finishing, so BUSY can drop once the robot stops.
            if (M_CMDINPUTACTIVECHANGED && !M_CMDINPUTACTIVE)
            {
                M_EXECUTEABORT = true;
                EXECUTE_CMD_FINISHED = true;
            }

            // Catches any single button changing, including a second button added or one of two
            // released while another stays pressed.
            M_CMDINPUTCHANGED = false;
            if (A1_X_P != A1_X_P_LAST) M_CMDINPUTCHANGED = true;
            if (A1_X_M != A1_X_M_LAST) M_CMDINPUTCHANGED = true;
            if (A2_Y_P != A2_Y_P_LAST) M_CMDINPUTCHANGED = true;
            if (A2_Y_M != A2_Y_M_LAST) M_CMDINPUTCHANGED = true;
            if (A3_Z_P != A3_Z_P_LAST) M_CMDINPUTCHANGED = true;
            if (A3_Z_M != A3_Z_M_LAST) M_CMDINPUTCHANGED = true;
            if (A4_A_P != A4_A_P_LAST) M_CMDINPUTCHANGED = true;
            if (A4_A_M != A4_A_M_LAST) M_CMDINPUTCHANGED = true;
            if (A5_B_P != A5_B_P_LAST) M_CMDINPUTCHANGED = true;
            if (A5_B_M != A5_B_M_LAST) M_CMDINPUTCHANGED = true;
            if (A6_C_P != A6_C_P_LAST) M_CMDINPUTCHANGED = true;
            if (A6_C_M != A6_C_M_LAST) M_CMDINPUTCHANGED = true;
            if (E1_P != E1_P_LAST) M_CMDINPUTCHANGED = true;
            if (E1_M != E1_M_LAST) M_CMDINPUTCHANGED = true;
            if (E2_P != E2_P_LAST) M_CMDINPUTCHANGED = true;
            if (E2_M != E2_M_LAST) M_CMDINPUTCHANGED = true;
            if (E3_P != E3_P_LAST) M_CMDINPUTCHANGED = true;
            if (E3_M != E3_M_LAST) M_CMDINPUTCHANGED = true;
            if (E4_P != E4_P_LAST) M_CMDINPUTCHANGED = true;
            if (E4_M != E4_M_LAST) M_CMDINPUTCHANGED = true;
            if (E5_P != E5_P_LAST) M_CMDINPUTCHANGED = true;
            if (E5_M != E5_M_LAST) M_CMDINPUTCHANGED = true;
            if (E6_P != E6_P_LAST) M_CMDINPUTCHANGED = true;
            if (E6_M != E6_M_LAST) M_CMDINPUTCHANGED = true;

            // Stored after the comparison above so the next call compares against this cycle's
            // values.
            A1_X_P_LAST = A1_X_P;
            A1_X_M_LAST = A1_X_M;
            A2_Y_P_LAST = A2_Y_P;
            A2_Y_M_LAST = A2_Y_M;
            A3_Z_P_LAST = A3_Z_P;
            A3_Z_M_LAST = A3_Z_M;
            A4_A_P_LAST = A4_A_P;
            A4_A_M_LAST = A4_A_M;
            A5_B_P_LAST = A5_B_P;
            A5_B_M_LAST = A5_B_M;
            A6_C_P_LAST = A6_C_P;
            A6_C_M_LAST = A6_C_M;
            E1_P_LAST = E1_P;
            E1_M_LAST = E1_M;
            E2_P_LAST = E2_P;
            E2_M_LAST = E2_M;
            E3_P_LAST = E3_P;
            E3_M_LAST = E3_M;
            E4_P_LAST = E4_P;
            E4_M_LAST = E4_M;
            E5_P_LAST = E5_P;
            E5_M_LAST = E5_M;
            E6_P_LAST = E6_P;
            E6_M_LAST = E6_M;

            // Example: on cycle 1, pressing A1_X_P makes active, changed and active-changed all
            // true, giving true. On cycle 2, holding it makes changed false, giving true. On cycle
            // 3, adding A2_Y_P makes changed true and active-changed false, giving false for that
            // cycle. On cycle 4 it is true again.
            M_EXECUTECMD = M_CMDINPUTACTIVE && (!M_CMDINPUTCHANGED || M_CMDINPUTACTIVECHANGED);
            M_MAXDELTA = 100000;

            // Both targets are zeroed every cycle, so only pressed axes carry a nonzero delta and
            // the unused target stays all zero.
            M_AXISPOSITION.A1 = 0;
            M_AXISPOSITION.A2 = 0;
            M_AXISPOSITION.A3 = 0;
            M_AXISPOSITION.A4 = 0;
            M_AXISPOSITION.A5 = 0;
            M_AXISPOSITION.A6 = 0;
            M_AXISPOSITION.E1 = 0;
            M_AXISPOSITION.E2 = 0;
            M_AXISPOSITION.E3 = 0;
            M_AXISPOSITION.E4 = 0;
            M_AXISPOSITION.E5 = 0;
            M_AXISPOSITION.E6 = 0;
            M_POSITION.X = 0;
            M_POSITION.Y = 0;
            M_POSITION.Z = 0;
            M_POSITION.A = 0;
            M_POSITION.B = 0;
            M_POSITION.C = 0;
            M_POSITION.E1 = 0;
            M_POSITION.E2 = 0;
            M_POSITION.E3 = 0;
            M_POSITION.E4 = 0;
            M_POSITION.E5 = 0;
            M_POSITION.E6 = 0;

            // Skipped when no move is commanded, leaving both targets at zero.
            if (M_EXECUTECMD)
            {
                switch (MOVETYPE)
                {
                    // Types 0 and 2 fill X to C and E1 to E6 of the position target.
                    case 0:
                    case 2:
                        if (M_INCREMENTACTIVE)
                        {
                            // Plus takes precedence in each if/else, but both pressed was rejected
                            // earlier, so at most one branch sets each field.
                            if (A1_X_P) M_POSITION.X = INCREMENT;
                            else if (A1_X_M) M_POSITION.X = INCREMENT * -1;
                            if (A2_Y_P) M_POSITION.Y = INCREMENT;
                            else if (A2_Y_M) M_POSITION.Y = INCREMENT * -1;
                            if (A3_Z_P) M_POSITION.Z = INCREMENT;
                            else if (A3_Z_M) M_POSITION.Z = INCREMENT * -1;
                            if (A4_A_P) M_POSITION.A = INCREMENT;
                            else if (A4_A_M) M_POSITION.A = INCREMENT * -1;
                            if (A5_B_P) M_POSITION.B = INCREMENT;
                            else if (A5_B_M) M_POSITION.B = INCREMENT * -1;
                            if (A6_C_P) M_POSITION.C = INCREMENT;
                            else if (A6_C_M) M_POSITION.C = INCREMENT * -1;
                            if (E1_P) M_POSITION.E1 = INCREMENT;
                            else if (E1_M) M_POSITION.E1 = INCREMENT * -1;
                            if (E2_P) M_POSITION.E2 = INCREMENT;
                            else if (E2_M) M_POSITION.E2 = INCREMENT * -1;
                            if (E3_P) M_POSITION.E3 = INCREMENT;
                            else if (E3_M) M_POSITION.E3 = INCREMENT * -1;
                            if (E4_P) M_POSITION.E4 = INCREMENT;
                            else if (E4_M) M_POSITION.E4 = INCREMENT * -1;
                            if (E5_P) M_POSITION.E5 = INCREMENT;
                            else if (E5_M) M_POSITION.E5 = INCREMENT * -1;
                            if (E6_P) M_POSITION.E6 = INCREMENT;
                            else if (E6_M) M_POSITION.E6 = INCREMENT * -1;
                        }
                        else
                        {
                            // Without an increment, X, Y, Z and the E fields get ±100000, while A,
                            // B and C get ±90 instead of M_MAXDELTA.
                            if (A1_X_P) M_POSITION.X = M_MAXDELTA;
                            else if (A1_X_M) M_POSITION.X = M_MAXDELTA * -1;
                            if (A2_Y_P) M_POSITION.Y = M_MAXDELTA;
                            else if (A2_Y_M) M_POSITION.Y = M_MAXDELTA * -1;
                            if (A3_Z_P) M_POSITION.Z = M_MAXDELTA;
                            else if (A3_Z_M) M_POSITION.Z = M_MAXDELTA * -1;
                            if (A4_A_P) M_POSITION.A = 90;
                            else if (A4_A_M) M_POSITION.A = -90;
                            if (A5_B_P) M_POSITION.B = 90;
                            else if (A5_B_M) M_POSITION.B = -90;
                            if (A6_C_P) M_POSITION.C = 90;
                            else if (A6_C_M) M_POSITION.C = -90;
                            if (E1_P) M_POSITION.E1 = M_MAXDELTA;
                            else if (E1_M) M_POSITION.E1 = M_MAXDELTA * -1;
                            if (E2_P) M_POSITION.E2 = M_MAXDELTA;
                            else if (E2_M) M_POSITION.E2 = M_MAXDELTA * -1;
                            if (E3_P) M_POSITION.E3 = M_MAXDELTA;
                            else if (E3_M) M_POSITION.E3 = M_MAXDELTA * -1;
                            if (E4_P) M_POSITION.E4 = M_MAXDELTA;
                            else if (E4_M) M_POSITION.E4 = M_MAXDELTA * -1;
                            if (E5_P) M_POSITION.E5 = M_MAXDELTA;
                            else if (E5_M) M_POSITION.E5 = M_MAXDELTA * -1;
                            if (E6_P) M_POSITION.E6 = M_MAXDELTA;
                            else if (E6_M) M_POSITION.E6 = M_MAXDELTA * -1;
                        }
                        break;
                    // Types 1 and 3 fill A1 to A6 and E1 to E6 of the axis target.
                    case 1:
                    case 3:
                        if (M_INCREMENTACTIVE)
                        {
                            if (A1_X_P) M_AXISPOSITION.A1 = INCREMENT;
                            else if (A1_X_M) M_AXISPOSITION.A1 = INCREMENT * -1;
                            if (A2_Y_P) M_AXISPOSITION.A2 = INCREMENT;
                            else if (A2_Y_M) M_AXISPOSITION.A2 = INCREMENT * -1;
                            if (A3_Z_P) M_AXISPOSITION.A3 = INCREMENT;
                            else if (A3_Z_M) M_AXISPOSITION.A3 = INCREMENT * -1;
                            if (A4_A_P) M_AXISPOSITION.A4 = INCREMENT;
                            else if (A4_A_M) M_AXISPOSITION.A4 = INCREMENT * -1;
                            if (A5_B_P) M_AXISPOSITION.A5 = INCREMENT;
                            else if (A5_B_M) M_AXISPOSITION.A5 = INCREMENT * -1;
                            if (A6_C_P) M_AXISPOSITION.A6 = INCREMENT;
                            else if (A6_C_M) M_AXISPOSITION.A6 = INCREMENT * -1;
                            if (E1_P) M_AXISPOSITION.E1 = INCREMENT;
                            else if (E1_M) M_AXISPOSITION.E1 = INCREMENT * -1;
                            if (E2_P) M_AXISPOSITION.E2 = INCREMENT;
                            else if (E2_M) M_AXISPOSITION.E2 = INCREMENT * -1;
                            if (E3_P) M_AXISPOSITION.E3 = INCREMENT;
                            else if (E3_M) M_AXISPOSITION.E3 = INCREMENT * -1;
                            if (E4_P) M_AXISPOSITION.E4 = INCREMENT;
                            else if (E4_M) M_AXISPOSITION.E4 = INCREMENT * -1;
                            if (E5_P) M_AXISPOSITION.E5 = INCREMENT;
                            else if (E5_M) M_AXISPOSITION.E5 = INCREMENT * -1;
                            if (E6_P) M_AXISPOSITION.E6 = INCREMENT;
                            else if (E6_M) M_AXISPOSITION.E6 = INCREMENT * -1;
                        }
                        else
                        {
                            // Here every axis, A4 to A6 included, gets ±M_MAXDELTA.
                            if (A1_X_P) M_AXISPOSITION.A1 = M_MAXDELTA;
                            else if (A1_X_M) M_AXISPOSITION.A1 = M_MAXDELTA * -1;
                            if (A2_Y_P) M_AXISPOSITION.A2 = M_MAXDELTA;
                            else if (A2_Y_M) M_AXISPOSITION.A2 = M_MAXDELTA * -1;
                            if (A3_Z_P) M_AXISPOSITION.A3 = M_MAXDELTA;
                            else if (A3_Z_M) M_AXISPOSITION.A3 = M_MAXDELTA * -1;
                            if (A4_A_P) M_AXISPOSITION.A4 = M_MAXDELTA;
                            else if (A4_A_M) M_AXISPOSITION.A4 = M_MAXDELTA * -1;
                            if (A5_B_P) M_AXISPOSITION.A5 = M_MAXDELTA;
                            else if (A5_B_M) M_AXISPOSITION.A5 = M_MAXDELTA * -1;
                            if (A6_C_P) M_AXISPOSITION.A6 = M_MAXDELTA;
                            else if (A6_C_M) M_AXISPOSITION.A6 = M_MAXDELTA * -1;
                            if (E1_P) M_AXISPOSITION.E1 = M_MAXDELTA;
                            else if (E1_M) M_AXISPOSITION.E1 = M_MAXDELTA * -1;
                            if (E2_P) M_AXISPOSITION.E2 = M_MAXDELTA;
                            else if (E2_M) M_AXISPOSITION.E2 = M_MAXDELTA * -1;
                            if (E3_P) M_AXISPOSITION.E3 = M_MAXDELTA;
                            else if (E3_M) M_AXISPOSITION.E3 = M_MAXDELTA * -1;
                            if (E4_P) M_AXISPOSITION.E4 = M_MAXDELTA;
                            else if (E4_M) M_AXISPOSITION.E4 = M_MAXDELTA * -1;
                            if (E5_P) M_AXISPOSITION.E5 = M_MAXDELTA;
                            else if (E5_M) M_AXISPOSITION.E5 = M_MAXDELTA * -1;
                            if (E6_P) M_AXISPOSITION.E6 = M_MAXDELTA;
                            else if (E6_M) M_AXISPOSITION.E6 = M_MAXDELTA * -1;
                        }
                        break;
                }
            }

            KRC_MOVE_1.AXISGROUPIDX = AXISGROUPIDX;
            KRC_MOVE_1.CMDID = 1;
            // The move is withheld while an abort is still latched, so a press soon after a
            // release waits until the abort block reports done or error.
            KRC_MOVE_1.EXECUTECMD = M_EXECUTECMD && ERRORID == 0 && !M_EXECUTEABORT;
            KRC_MOVE_1.MOVETYPE = M_MOVETYPE;
            // Both targets are passed on every cycle; MOVETYPE decided which one was filled.
            KRC_MOVE_1.POSITION = M_POSITION;
            KRC_MOVE_1.AXISPOSITION = M_AXISPOSITION;
            KRC_MOVE_1.VELOCITY = VELOCITY;
            KRC_MOVE_1.ACCELERATION = ACCELERATION;
            KRC_MOVE_1.COORDINATESYSTEM = COORDINATESYSTEM;
            KRC_MOVE_1.ORITYPE = 0;
            // X to E6 are flagged valid, S and T are not.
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
            KRC_MOVE_1.POSVALIDS = false;
            KRC_MOVE_1.POSVALIDT = false;
            KRC_MOVE_1.BUFFERMODE = 1;
            KRC_MOVE_1.OnCycle();
            ACTIVE = KRC_MOVE_1.ACTIVE;
            // ERROR follows the move block's error id. The abort block's id is used below only
            // when the move block reports none.
            ERRORID = KRC_MOVE_1.ERRORID;
            ERROR = ERRORID > 0;

            KRC_ABORT_1.AXISGROUPIDX = AXISGROUPIDX;
            // The command stays high from the release until the block reports done or error.
            KRC_ABORT_1.EXECUTECMD = M_EXECUTEABORT;
            KRC_ABORT_1.OnCycle();
            // Clears the latch on either outcome, so an abort that ends in error is not repeated;
            // its error id can still surface below.
            if (KRC_ABORT_1.ERROR || KRC_ABORT_1.DONE)
            {
                M_EXECUTEABORT = false;
            }
            if (ERRORID == 0) ERRORID = KRC_ABORT_1.ERRORID;
            ERROR = ERRORID > 0;

            // BUSY rises only in cycles where the abort block reports no error and no abort is
            // pending. The finish flag is set on the release edge, where the abort is latched.
            if (KRC_ABORT_1.ERRORID == 0 && !M_EXECUTEABORT)
            {
                // True only on the cycle of the first press, when active just rose and a move is
                // commanded. If the abort latch is still set here, that edge is missed and BUSY
                // stays unset for the whole hold.
                if (M_CMDINPUTACTIVECHANGED && M_EXECUTECMD)
                {
                    BUSY = true;
                }
            }

            // After a release, BUSY stays set until the group's external state reports
            // ROB_STOPPED. EXECUTE_CMD_FINISHED keeps this check alive across cycles until then.
            if (EXECUTE_CMD_FINISHED && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.ROB_STOPPED)
            {
                EXECUTE_CMD_FINISHED = false;
                BUSY = false;
            }
        }
    }
}
