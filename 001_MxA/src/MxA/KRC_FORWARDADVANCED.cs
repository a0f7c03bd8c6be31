/*
 * Sends one group's axis values and coordinate-system numbers to a controller as command 56 and
 * reads back a Cartesian position plus a status code, driven one step per call of OnCycle. Each
 * cycle checks the group index, then runs an inner MXA_EXECUTECOMMAND block whose WRITECMDPAR,
 * READCMDDATARET, DONE and ERROR flags decide when parameters are written into, and results read
 * from, the group's shared GLOBAL.KRC_AXISGROUPREFARR entry. NSTATE records progress: 0 before
 * return data is captured, 1 after capture, 2 once the inner block reports done, 9 after an inner
 * error. Dropping EXECUTECMD resets the state and zeroes POSITION, so a new request needs
 * EXECUTECMD to go false and then true.
 */
namespace MxA
{
    public class KRC_FORWARDADVANCED
    {
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public bool CHECKSOFTEND;
        /// <summary>
        /// Only the reset branch while EXECUTECMD is false sets this back to 0, so states 2 and 9
        /// persist as long as the command stays on.
        /// </summary>
        private short NSTATE;
        private int NORDERID;
        /// <summary>
        /// Twelfth return slot, kept until state 2 converts it to NERR and maps it to an ERRORID.
        /// </summary>
        private float ERR_STATUS;
        private short NERR;

        /// <summary>
        /// The property setters call CopyFrom on these existing instances instead of replacing the
        /// fields.
        /// </summary>
        public E6AXIS _AXIS_VALUES = new E6AXIS();
        public COORDSYS _COORDINATESYSTEM = new COORDSYS();
        public E6POS _POSITION = new E6POS();
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_0 = new MXA_EXECUTECOMMAND();
        private E6POS _M_POSITION = new E6POS();

        public E6AXIS AXIS_VALUES
        {
            get { return _AXIS_VALUES; }
            set { _AXIS_VALUES.CopyFrom(value); }
        }
        public COORDSYS COORDINATESYSTEM
        {
            get { return _COORDINATESYSTEM; }
            set { _COORDINATESYSTEM.CopyFrom(value); }
        }
        public bool BUSY { get; private set; } public bool DONE { get; private set; } public E6POS POSITION {
            get { return _POSITION; }
            private set { _POSITION.CopyFrom(value); }
        }
        public bool ABORTED { get; private set; } public bool ERROR { get; private set; } public int ERRORID
        {
            get; private set;
        } private E6POS M_POSITION
        {
            get { return _M_POSITION; }
            set { _M_POSITION.CopyFrom(value); }
        }

        public void OnCycle() {
            ERRORID = 0;
            if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }
            if (!EXECUTECMD)
            {
                ERRORID = 0;
            }
            if (!EXECUTECMD)
            {
                // Clears the working position and publishes it, so POSITION reads all zeros
                // whenever the command is off.
                NSTATE = 0; NORDERID = 0; M_POSITION.X = 0f; M_POSITION.Y = 0f; M_POSITION.Z = 0f; M_POSITION.A = 0f; M_POSITION.B = 0f; M_POSITION.C = 0f; M_POSITION.STATUS = 0; M_POSITION.TURN = 0; M_POSITION.E1 = 0f; M_POSITION.E2 = 0f; M_POSITION.E3 = 0f; M_POSITION.E4 = 0f; M_POSITION.E5 = 0f; M_POSITION.E6 = 0f; POSITION = M_POSITION;
            }
            MXA_EXECUTECOMMAND_0.AXISGROUPIDX = AXISGROUPIDX;
            // EXECUTE is true only in state 0, so once return data has been captured the inner
            // block sees EXECUTE go false.
            MXA_EXECUTECOMMAND_0.EXECUTE = (EXECUTECMD && NSTATE == 0); MXA_EXECUTECOMMAND_0.CMDID = 56; MXA_EXECUTECOMMAND_0.BUFFERMODE = 0; MXA_EXECUTECOMMAND_0.COMMANDSIZE = 1; MXA_EXECUTECOMMAND_0.ENABLEDIRECTEXE = true;
            MXA_EXECUTECOMMAND_0.ENABLEQUEUEEXE = false; MXA_EXECUTECOMMAND_0.IGNOREINIT = false; MXA_EXECUTECOMMAND_0.OnCycle();
            if (MXA_EXECUTECOMMAND_0.WRITECMDPAR && NSTATE == 0)
            {
                // Parameter layout: BOOL slot 1 carries CHECKSOFTEND, REAL slots 1–6 carry A1–A6
                // and 7–12 carry E1–E6, INT slot 2 echoes the group's ORDERID, INT slots 3–5 carry
                // TOOL, BASE and IPO_MODE.
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[1] = CHECKSOFTEND;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[1] = AXIS_VALUES.A1;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[2] = AXIS_VALUES.A2; GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[3] = AXIS_VALUES.A3; GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[4] = AXIS_VALUES.A4;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[5] = AXIS_VALUES.A5;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[6] = AXIS_VALUES.A6; GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[7] = AXIS_VALUES.E1; GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[8] = AXIS_VALUES.E2;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[9] = AXIS_VALUES.E3;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[10] = AXIS_VALUES.E4;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[11] = AXIS_VALUES.E5;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[12] = AXIS_VALUES.E6; GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2] = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.ORDERID; GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[3] = GLOBAL.INT_TO_DINT(COORDINATESYSTEM.TOOL);
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[4] = GLOBAL.INT_TO_DINT(COORDINATESYSTEM.BASE);
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[5] = GLOBAL.INT_TO_DINT(COORDINATESYSTEM.IPO_MODE);
            }
            if (MXA_EXECUTECOMMAND_0.READCMDDATARET && NSTATE == 0)
            {
                // Return slots 1–6 fill X through C, slots 7–8 are rounded to STATUS and TURN via
                // REAL_TO_INT, 9–11 fill E1–E3, and 12 is the status code; E4–E6 are not filled
                // here.
                M_POSITION.X = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1]; M_POSITION.Y = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[2]; M_POSITION.Z = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[3]; M_POSITION.A = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[4];
                M_POSITION.B = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[5]; M_POSITION.C = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[6]; M_POSITION.STATUS = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[7]); M_POSITION.TURN = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[8]);
                M_POSITION.E1 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[9];
                M_POSITION.E2 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[10]; M_POSITION.E3 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[11]; ERR_STATUS = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[12];
                NSTATE = 1;
            }
            if (MXA_EXECUTECOMMAND_0.DONE && NSTATE == 1)
            {
                NSTATE = 2;
            }
            // An inner error overrides any state; with NSTATE at 9 neither the read nor the done
            // check matches again until a reset.
            if (MXA_EXECUTECOMMAND_0.ERROR)
            {
                NSTATE = 9; ERROR = true; ERRORID = MXA_EXECUTECOMMAND_0.ERRORID;
            }
            BUSY = MXA_EXECUTECOMMAND_0.BUSY;
            DONE = MXA_EXECUTECOMMAND_0.DONE;
            if (NSTATE == 2)
            {
                // POSITION is published only in state 2, so it never shows a partially captured
                // result.
                this.POSITION = M_POSITION;
                NERR = GLOBAL.REAL_TO_INT(ERR_STATUS);
                // Example: a status of -1 gives 533 and 4 gives 549; -2, 3 and any value not
                // listed leave ERRORID as it already stands this cycle.
                switch (NERR)
                {
                    case -4: ERRORID = 535; break;
                    case -3: ERRORID = 534; break;
                    case -2: break;
                    case -1: ERRORID = 533; break;
                    case 0: ERRORID = 0; break;
                    case 1: ERRORID = 536; break;
                    case 2: ERRORID = 537; break;
                    case 3: break;
                    case 4: ERRORID = 549; break;
                }
            }
            // Recomputed every cycle from ERRORID, so a mapped status code or inner error sets
            // ERROR and a zero ERRORID clears it.
            ERROR = (ERRORID > 0);
        }
    }
}
