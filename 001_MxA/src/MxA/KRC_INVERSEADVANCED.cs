/*
 * Runs one cyclic step of a command that sends a Cartesian target, a start axis set and tool, base
 * and IPO_MODE selections to an axis group, then reads back joint positions plus a status code.
 * Each OnCycle call configures and cycles an inner MXA_EXECUTECOMMAND with command 57. It then
 * uses the inner block's WRITECMDPAR, READCMDDATARET, DONE and ERROR flags to move NSTATE from 0
 * to 1 once results are read, to 2 when finished, or to 9 on error. Parameters and results pass
 * through GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX]. The caller sets the inputs, holds EXECUTECMD
 * true and keeps calling OnCycle; a cycle with EXECUTECMD false resets the step and the output.
 */
namespace MxA
{
    public class KRC_INVERSEADVANCED
    {
        /// <summary>
        /// Inner command block; it is configured and cycled on every OnCycle call that has a valid
        /// axis group.
        /// </summary>
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_0 = new MXA_EXECUTECOMMAND();
        /// <summary>
        /// Working copy of the returned axes, copied into AXISPOSITION only at step 2 or as zeros
        /// when idle, so callers never see a half-filled result.
        /// </summary>
        private E6AXIS _M_POSITION = new E6AXIS();
        /// <summary>
        /// The backing objects are public and also exposed through properties whose setters copy
        /// values in, so OnCycle always reads the same instances.
        /// </summary>
        public E6POS _POSITION = new E6POS();
        public E6AXIS _START_AXIS = new E6AXIS();
        public COORDSYS _COORDINATESYSTEM = new COORDSYS();
        /// <summary>
        /// Valid only from 1 to 5; any other value sets ERRORID 506 and skips the command for that
        /// cycle.
        /// </summary>
        public short AXISGROUPIDX = 0;
        /// <summary>
        /// Held true to run the command; a cycle with it false clears ERRORID, NSTATE and the
        /// output axes.
        /// </summary>
        public bool EXECUTECMD = false;
        public bool POSVALIDS = false;
        public bool POSVALIDT = false;
        public bool CHECKSOFTEND = false;
        public E6AXIS _AXISPOSITION = new E6AXIS();
        /// <summary>
        /// Step counter: 0 before results are read, 1 after, 2 once the inner block reports done, 9
        /// after an inner error; 9 stays until EXECUTECMD is false.
        /// </summary>
        short NSTATE = 0;
        int NORDERID = 0;
        /// <summary>
        /// Status from return slot 12, kept as a float until step 2 maps it to ERRORID.
        /// </summary>
        float ERR_STATUS = 0.0f;
        short NERR = 0;
        int ACTUALPOSITION = 0;

        /// <summary>
        /// The getter hands out the live object, so changing its fields changes what the next
        /// parameter write sends.
        /// </summary>
        public E6POS POSITION
        {
            get
            {
                return _POSITION;
            }

            set
            {
                // Copies into the existing object instead of storing the caller's reference;
                // assigning null throws NullReferenceException.
                _POSITION.CopyFrom(value);
            }
        }

        public E6AXIS START_AXIS
        {
            get
            {
                return _START_AXIS;
            }

            set
            {
                _START_AXIS.CopyFrom(value);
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

        /// <summary>
        /// Mirrors the inner block's BUSY from its most recent call.
        /// </summary>
        public bool BUSY { get; private set; }

        public bool DONE { get; private set; }

        public bool ABORTED { get; private set; }

        public bool ERROR { get; private set; }

        /// <summary>
        /// Keeps its value across cycles until a cycle with EXECUTECMD false sets it to 0; ERROR is
        /// derived from it at the end of OnCycle.
        /// </summary>
        public int ERRORID { get; private set; }

        public E6AXIS AXISPOSITION
        {
            get
            {
                return _AXISPOSITION;
            }

            // Only OnCycle writes this output, always by value through CopyFrom.
            private set
            {
                _AXISPOSITION.CopyFrom(value);
            }
        }

        private E6AXIS M_POSITION
        {
            get
            {
                return _M_POSITION;
            }

            set
            {
                _M_POSITION.CopyFrom(value);
            }
        }

        public void OnCycle()
        {
            bool invalidAxisGroup = (AXISGROUPIDX < 1) || (AXISGROUPIDX > 5);
            if (invalidAxisGroup)
            {
                ERRORID = 506;
                ERROR = true;
            }
            else
            {
                // Idle cycle: clears the step, order id and error and publishes all-zero axes, so
                // the next run starts at step 0.
                if (!EXECUTECMD)
                {
                    ERRORID = 0;
                    NSTATE = 0;
                    NORDERID = 0;
                    M_POSITION.A1 = 0.0f;
                    M_POSITION.A2 = 0.0f;
                    M_POSITION.A3 = 0.0f;
                    M_POSITION.A4 = 0.0f;
                    M_POSITION.A5 = 0.0f;
                    M_POSITION.A6 = 0.0f;
                    M_POSITION.E1 = 0.0f;
                    M_POSITION.E2 = 0.0f;
                    M_POSITION.E3 = 0.0f;
                    M_POSITION.E4 = 0.0f;
                    M_POSITION.E5 = 0.0f;
                    M_POSITION.E6 = 0.0f;
                    AXISPOSITION = M_POSITION;
                }

                // Set on every cycle; only AXISGROUPIDX and EXECUTE vary, while the rest fix
                // command 57, buffer mode 0, size 2 and direct rather than queued execution.
                MXA_EXECUTECOMMAND_0.AXISGROUPIDX = AXISGROUPIDX;
                MXA_EXECUTECOMMAND_0.EXECUTE = EXECUTECMD;
                MXA_EXECUTECOMMAND_0.CMDID = 57;
                MXA_EXECUTECOMMAND_0.BUFFERMODE = 0;
                MXA_EXECUTECOMMAND_0.COMMANDSIZE = 2;
                MXA_EXECUTECOMMAND_0.ENABLEDIRECTEXE = true;
                MXA_EXECUTECOMMAND_0.ENABLEQUEUEEXE = false;
                MXA_EXECUTECOMMAND_0.IGNOREINIT = false;
                MXA_EXECUTECOMMAND_0.OnCycle();

                // Written only at step 0, so a WRITECMDPAR seen after results are read changes
                // nothing. Layout: booleans 1 to 3, integers 1 and 2 for STATUS and TURN, reals 1
                // to 12 for the pose and external axes, reals 13 to 24 for the start axes, and
                // integers 3 to 5 for TOOL, BASE and IPO_MODE.
                if ((MXA_EXECUTECOMMAND_0.WRITECMDPAR) && (NSTATE == 0))
                {
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[1] = CHECKSOFTEND;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[2] = POSVALIDS;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[3] = POSVALIDT;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = this.POSITION.STATUS;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2] = this.POSITION.TURN;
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
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[13] = START_AXIS.A1;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[14] = START_AXIS.A2;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[15] = START_AXIS.A3;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[16] = START_AXIS.A4;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[17] = START_AXIS.A5;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[18] = START_AXIS.A6;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[19] = START_AXIS.E1;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[20] = START_AXIS.E2;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[21] = START_AXIS.E3;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[22] = START_AXIS.E4;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[23] = START_AXIS.E5;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[24] = START_AXIS.E6;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[3] = GLOBAL.INT_TO_DINT(COORDINATESYSTEM.TOOL);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[4] = GLOBAL.INT_TO_DINT(COORDINATESYSTEM.BASE);
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[5] = GLOBAL.INT_TO_DINT(COORDINATESYSTEM.IPO_MODE);
                }

                // Checked after the parameter write, so if both flags are raised in one cycle the
                // write still happens first. Return slots 1 to 6 fill A1 to A6, slots 9 to 11 fill
                // E1 to E3, and slot 12 holds the status.
                if ((MXA_EXECUTECOMMAND_0.READCMDDATARET) && (NSTATE == 0))
                {
                    M_POSITION.A1 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1];
                    M_POSITION.A2 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[2];
                    M_POSITION.A3 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[3];
                    M_POSITION.A4 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[4];
                    M_POSITION.A5 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[5];
                    M_POSITION.A6 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[6];
                    M_POSITION.E1 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[9];
                    M_POSITION.E2 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[10];
                    M_POSITION.E3 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[11];
                    ERR_STATUS = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[12];
                    NSTATE = 1;
                }

                // Finishing needs both the inner DONE and a prior read, so a DONE without returned
                // data leaves the step at 0.
                if ((MXA_EXECUTECOMMAND_0.DONE) && (NSTATE == 1))
                {
                    NSTATE = 2;
                }

                // Checked at any step; the inner ERRORID is copied, and the final line keeps ERROR
                // true only while that value is above 0.
                if (MXA_EXECUTECOMMAND_0.ERROR)
                {
                    NSTATE = 9;
                    ERROR = true;
                    ERRORID = MXA_EXECUTECOMMAND_0.ERRORID;
                }

                // Runs on every cycle spent at step 2, publishing M_POSITION and mapping the
                // status again each time. Example: ERR_STATUS 2.0 gives NERR 2 and ERRORID 542, so
                // ERROR becomes true and DONE false at the end of the cycle.
                if (NSTATE == 2)
                {
                    AXISPOSITION = M_POSITION;
                    NERR = GLOBAL.REAL_TO_INT(ERR_STATUS);
                    // Codes without a case, such as -2 or 5, leave ERRORID at its previous value.
                    switch (NERR)
                    {
                        case -4:
                            ERRORID = 540;
                            break;
                        case -3:
                            ERRORID = 539;
                            break;
                        case -1:
                            ERRORID = 538;
                            break;
                        case 0:
                            ERRORID = 0;
                            break;
                        case 1:
                            ERRORID = 541;
                            break;
                        case 2:
                            ERRORID = 542;
                            break;
                        case 3:
                            ERRORID = 547;
                            break;
                        case 4:
                            ERRORID = 549;
                            break;
                    }
                }
            }

            // Derived last, so any ERROR = true set earlier in the cycle is replaced by whether
            // ERRORID is positive.
            ERROR = ERRORID > 0;
            BUSY = MXA_EXECUTECOMMAND_0.BUSY;
            // DONE needs the inner DONE and no error, e.g. an invalid axis group sets ERRORID 506,
            // which keeps DONE false while BUSY still shows the inner block's last state.
            DONE = (MXA_EXECUTECOMMAND_0.DONE) && (!ERROR);
        }
    }
}
