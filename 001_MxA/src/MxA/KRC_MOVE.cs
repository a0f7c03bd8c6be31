/*
 * Validates a motion request, converts its speed and acceleration, and queues it as a command for
 * one axis group through an MXA_EXECUTECOMMAND instance. OnCycle is meant to be called every
 * cycle. While EXECUTECMD is set it checks the velocity and acceleration inputs and scales any
 * absolute values. It then always drives the executor. When the executor raises WRITECMDPAR, it
 * copies target, approximation and circle data into the group's COMMAND parameter arrays in
 * GLOBAL.KRC_AXISGROUPREFARR. Finally it mirrors the executor's status into its own outputs, so
 * the error state from a failed check lasts only until a later cycle passes the checks.
 */
namespace MxA
{
    /// <summary>
    /// Callers set the public inputs and then call OnCycle repeatedly. The outputs only change
    /// inside OnCycle, and a cycle that fails validation returns before updating BUSY, ACTIVE, DONE
    /// or ABORTED.
    /// </summary>
    public class KRC_MOVE
    {
        /// <summary>
        /// One executor instance is kept for the object's lifetime, so its internal state carries
        /// over from one OnCycle call to the next.
        /// </summary>
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        /// <summary>
        /// Status outputs are copied from the executor at the end of each successful cycle.
        /// Validation failures set ERROR and ERRORID directly and leave the others unchanged.
        /// </summary>
        public bool BUSY { get; private set; }
        public bool ACTIVE { get; private set; }
        public bool DONE { get; private set; }
        public bool ABORTED { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        /// <summary>
        /// The default 0 lies outside the accepted range 1 to 5, so OnCycle reports error 506 until
        /// a valid group index is assigned.
        /// </summary>
        public short AXISGROUPIDX = 0;

        /// <summary>
        /// Assigning these properties passes the value to CopyFrom on the existing backing object
        /// instead of replacing the reference. The public backing fields therefore keep pointing at
        /// the same instance.
        /// </summary>
        public E6POS POSITION { get => _POSITION; set => _POSITION.CopyFrom(value); }
        public E6POS _POSITION = new E6POS();
        public E6AXIS AXISPOSITION { get => _AXISPOSITION; set => _AXISPOSITION.CopyFrom(value); }
        public E6AXIS _AXISPOSITION = new E6AXIS();
        public E6POS CIRCHP { get => _CIRCHP; set => _CIRCHP.CopyFrom(value); }
        public E6POS _CIRCHP = new E6POS();
        public COORDSYS COORDINATESYSTEM { get => _COORDINATESYSTEM; set => _COORDINATESYSTEM.CopyFrom(value); }
        public COORDSYS _COORDINATESYSTEM = new COORDSYS();
        public APO APPROXIMATE { get => _APPROXIMATE; set => _APPROXIMATE.CopyFrom(value); }
        public APO _APPROXIMATE = new APO();

        /// <summary>
        /// Handed to the executor unchanged on every cycle.
        /// </summary>
        public int CMDID = 0;

        /// <summary>
        /// Gates the velocity and acceleration validation and scaling, and is forwarded as the
        /// executor's EXECUTE input.
        /// </summary>
        public bool EXECUTECMD = false;
        /// <summary>
        /// The type selects the data layout. Types 0, 9, 10 and 19 send AXISPOSITION and zero the
        /// status, turn and frame integers. Types 7, 8, 17 and 18 also send the CIRCHP point and
        /// angle, using a command size of 2. All other types send the Cartesian POSITION.
        /// </summary>
        public short MOVETYPE = 0;
        /// <summary>
        /// VELOCITY and ABSOLUTEVELOCITY must not both be positive. Only one of them may be used
        /// per command.
        /// </summary>
        public short VELOCITY = 0;
        public float ABSOLUTEVELOCITY = 0;
        public short ACCELERATION = 0;
        public float ABSOLUTEACCELERATION = 0;

        public short ORITYPE = 0;
        public short CIRCTYPE = 0;
        public float CIRCANGLE = 0;

        /// <summary>
        /// These fourteen flags go, in order, into CMDPARBOOL[1] to CMDPARBOOL[14].
        /// </summary>
        public bool POSVALIDX = false;
        public bool POSVALIDY = false;
        public bool POSVALIDZ = false;
        public bool POSVALIDA = false;
        public bool POSVALIDB = false;
        public bool POSVALIDC = false;
        public bool POSVALIDE1 = false;
        public bool POSVALIDE2 = false;
        public bool POSVALIDE3 = false;
        public bool POSVALIDE4 = false;
        public bool POSVALIDE5 = false;
        public bool POSVALIDE6 = false;
        public bool POSVALIDS = false;
        public bool POSVALIDT = false;

        /// <summary>
        /// These hold the values sent in CMDPARINT[7] and CMDPARINT[8]. They are recomputed only
        /// while EXECUTECMD is true, so a later parameter write without EXECUTECMD reuses the last
        /// computed values.
        /// </summary>
        int M_VELOCITY = 0;
        int M_ACCELERATION = 0;
        public short BUFFERMODE = 0;
        /// <summary>
        /// Number of command slots requested from the executor: 2 for the move types that carry a
        /// circle auxiliary point, otherwise 1.
        /// </summary>
        short COMMANDSIZE = 0;

        public void OnCycle()
        {
            // The range check happens before any indexing into KRC_AXISGROUPREFARR. An
            // out-of-range group therefore reports 506 without touching the shared group entry or
            // running the executor.
            if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
            {
                ERROR = true; ERRORID = 506;
                return;
            }

            if (EXECUTECMD)
            {
                // Each failure in this block also copies the error into the group's INTFBERRORID.
                // It then returns before the executor runs, so no command is queued on that cycle.
                if (VELOCITY > 0 && ABSOLUTEVELOCITY > 0)
                {
                    ERROR = true; ERRORID = 520; GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                    return;
                }

                M_VELOCITY = VELOCITY;
                // Move types in this list accept only the VELOCITY input. A positive
                // ABSOLUTEVELOCITY with them is rejected with 519.
                switch (MOVETYPE)
                {
                    case 0:
                    case 1:
                    case 6:
                    case 9:
                    case 10:
                    case 11:
                    case 16:
                    case 19:
                    case 20:
                    case 21:
                        if (ABSOLUTEVELOCITY > 0)
                        {
                            ERROR = true; ERRORID = 519; GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                            return;
                        }
                        break;
                }
                if (ABSOLUTEVELOCITY > 0)
                {
                    // A non-positive DEF_VEL_CP would make the division below meaningless, so it
                    // is rejected with 544 first.
                    if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].DEF_VEL_CP <= 0)
                    {
                        ERROR = true; ERRORID = 544; GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        return;
                    }
                    // An absolute velocity is scaled against the group's DEF_VEL_CP and negated.
                    // For example, 0.5 with DEF_VEL_CP 2 gives 0.5 × -100000 / 2 = -25000.
                    // Absolute requests therefore always produce a negative value, while a plain
                    // VELOCITY stays non-negative.
                    M_VELOCITY = GLOBAL.REAL_TO_DINT(ABSOLUTEVELOCITY * -100000f / GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].DEF_VEL_CP);
                }

                M_ACCELERATION = ACCELERATION;
                // Uses the same move-type list as the velocity check. Here an absolute
                // acceleration is rejected with 545.
                switch (MOVETYPE)
                {
                    case 0:
                    case 1:
                    case 6:
                    case 9:
                    case 10:
                    case 11:
                    case 16:
                    case 19:
                    case 20:
                    case 21:
                        if (ABSOLUTEACCELERATION > 0)
                        {
                            ERROR = true; ERRORID = 545; GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                            return;
                        }
                        break;
                }
                if (ABSOLUTEACCELERATION > 0)
                {
                    // A non-positive DEF_ACC_CP is rejected with 546 before it can be used as a
                    // divisor.
                    if (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].DEF_ACC_CP <= 0)
                    {
                        ERROR = true; ERRORID = 546; GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
                        return;
                    }
                    // Same scaling as velocity, but computed in double and truncated toward zero
                    // by the int cast. For example, 1.5 with DEF_ACC_CP 4 gives -37500.
                    M_ACCELERATION = (int)(ABSOLUTEACCELERATION * -100000d / GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].DEF_ACC_CP);
                }
            }

            // Evaluated on every cycle, not only while EXECUTECMD is set, so the executor always
            // receives a size that matches the current MOVETYPE.
            if (MOVETYPE == 7 || MOVETYPE == 8 || MOVETYPE == 17 || MOVETYPE == 18)
                COMMANDSIZE = 2;
            else
                COMMANDSIZE = 1;

            // All executor inputs must be assigned before its OnCycle call, because WRITECMDPAR
            // and the status outputs are read from it afterward.
            MXA_EXECUTECOMMAND_1.AXISGROUPIDX = this.AXISGROUPIDX;
            MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            MXA_EXECUTECOMMAND_1.CMDID = this.CMDID;
            MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
            MXA_EXECUTECOMMAND_1.COMMANDSIZE = COMMANDSIZE;
            // Commands are only ever queued here. Direct execution is always disabled for this
            // block.
            MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = false;
            MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
            MXA_EXECUTECOMMAND_1.OnCycle();

            // The parameter arrays are filled only on cycles where the executor raises
            // WRITECMDPAR. The arrays are indexed from 1 throughout.
            if (MXA_EXECUTECOMMAND_1.WRITECMDPAR)
            {
                //Position validity booleans
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[1] = POSVALIDX;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[2] = POSVALIDY;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[3] = POSVALIDZ;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[4] = POSVALIDA;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[5] = POSVALIDB;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[6] = POSVALIDC;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[7] = POSVALIDE1;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[8] = POSVALIDE2;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[9] = POSVALIDE3;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[10] = POSVALIDE4;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[11] = POSVALIDE5;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[12] = POSVALIDE6;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[13] = POSVALIDS;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[14] = POSVALIDT;
                // For circular move types, flags 15 to 28 are all forced to true, alongside the
                // auxiliary point data written further down.
                if (MOVETYPE == 7 || MOVETYPE == 8 || MOVETYPE == 17 || MOVETYPE == 18)
                {
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[15] = true;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[16] = true;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[17] = true;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[18] = true;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[19] = true;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[20] = true;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[21] = true;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[22] = true;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[23] = true;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[24] = true;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[25] = true;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[26] = true;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[27] = true;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[28] = true;
                }

                // Axis-position move types carry no status, turn, tool, base or IPO mode. Slots 1
                // to 5 are zeroed for them instead of being left with stale values.
                if (MOVETYPE == 0 || MOVETYPE == 9 || MOVETYPE == 10 || MOVETYPE == 19)
                {
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(0);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2] = GLOBAL.INT_TO_DINT(0);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[3] = GLOBAL.INT_TO_DINT(0);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[4] = GLOBAL.INT_TO_DINT(0);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[5] = GLOBAL.INT_TO_DINT(0);
                }
                else
                {
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(this.POSITION.STATUS);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2] = GLOBAL.INT_TO_DINT(this.POSITION.TURN);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[3] = GLOBAL.INT_TO_DINT(COORDINATESYSTEM.TOOL);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[4] = GLOBAL.INT_TO_DINT(COORDINATESYSTEM.BASE);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[5] = GLOBAL.INT_TO_DINT(COORDINATESYSTEM.IPO_MODE);
                }

                // Slots 6 to 14 are written for every move type: the type, the scaled velocity and
                // acceleration, the four approximation values, ORITYPE and CIRCTYPE.
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[6] = GLOBAL.INT_TO_DINT(MOVETYPE);
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[7] = M_VELOCITY;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[8] = M_ACCELERATION;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[9] = GLOBAL.INT_TO_DINT(APPROXIMATE.PTP_MODE);
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[10] = GLOBAL.INT_TO_DINT(APPROXIMATE.CP_MODE);
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[11] = GLOBAL.INT_TO_DINT(APPROXIMATE.CPTP);
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[12] = GLOBAL.INT_TO_DINT(APPROXIMATE.CVEL);
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[13] = GLOBAL.INT_TO_DINT(ORITYPE);
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[14] = GLOBAL.INT_TO_DINT(CIRCTYPE);
                // Status and turn of the auxiliary point are written only for circular types. For
                // other types, slots 15 and 16 keep whatever a previous command left there.
                if (MOVETYPE == 7 || MOVETYPE == 8 || MOVETYPE == 17 || MOVETYPE == 18)
                {
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[15] = GLOBAL.INT_TO_DINT(CIRCHP.STATUS);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[16] = GLOBAL.INT_TO_DINT(CIRCHP.TURN);
                }

                // Real slots 1 to 12 take either the six robot axes plus E1 to E6 from
                // AXISPOSITION, or X, Y, Z, A, B, C plus E1 to E6 from POSITION. The choice uses
                // the same axis-type test as the integer slots.
                if (MOVETYPE == 0 || MOVETYPE == 9 || MOVETYPE == 10 || MOVETYPE == 19)
                {
                    //Axis position
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[1] = AXISPOSITION.A1;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[2] = AXISPOSITION.A2;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[3] = AXISPOSITION.A3;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[4] = AXISPOSITION.A4;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[5] = AXISPOSITION.A5;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[6] = AXISPOSITION.A6;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[7] = AXISPOSITION.E1;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[8] = AXISPOSITION.E2;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[9] = AXISPOSITION.E3;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[10] = AXISPOSITION.E4;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[11] = AXISPOSITION.E5;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[12] = AXISPOSITION.E6;
                }
                else
                {
                    //Cartesian position
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[1] = this.POSITION.X;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[2] = this.POSITION.Y;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[3] = this.POSITION.Z;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[4] = this.POSITION.A;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[5] = this.POSITION.B;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[6] = this.POSITION.C;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[7] = this.POSITION.E1;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[8] = this.POSITION.E2;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[9] = this.POSITION.E3;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[10] = this.POSITION.E4;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[11] = this.POSITION.E5;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[12] = this.POSITION.E6;
                }

                // Approximation distance and orientation go into slots 13 and 14 regardless of
                // move type.
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[13] = APPROXIMATE.CDIS;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[14] = APPROXIMATE.CORI;
                // Slots 15 to 26 receive the auxiliary point and slot 27 the circle angle, only
                // for the two-slot circular commands.
                if (MOVETYPE == 7 || MOVETYPE == 8 || MOVETYPE == 17 || MOVETYPE == 18)
                {
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[15] = CIRCHP.X;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[16] = CIRCHP.Y;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[17] = CIRCHP.Z;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[18] = CIRCHP.A;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[19] = CIRCHP.B;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[20] = CIRCHP.C;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[21] = CIRCHP.E1;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[22] = CIRCHP.E2;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[23] = CIRCHP.E3;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[24] = CIRCHP.E4;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[25] = CIRCHP.E5;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[26] = CIRCHP.E6;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[27] = CIRCANGLE;
                }
            }

            // Outputs are refreshed from the executor even when no parameters were written on this
            // cycle.
            BUSY = MXA_EXECUTECOMMAND_1.BUSY;
            ACTIVE = MXA_EXECUTECOMMAND_1.ACTIVE;
            DONE = MXA_EXECUTECOMMAND_1.DONE;
            ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
            ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
            // ERROR is derived from ERRORID here. An error from an earlier validation failure is
            // therefore cleared once a later cycle passes validation and the executor reports 0.
            ERROR = ERRORID > 0;
        }
    }
}
