/*
 * Sends command ID 33 to an axis group through MXA_EXECUTECOMMAND with direct execution disabled,
 * so only queued execution is enabled. The command carries COORDINATESYSTEM's TOOL, BASE and
 * IPO_MODE as integer parameters. The status outputs are copied from the sub-command on every
 * cycle.
 */
namespace MxA
{
    public class KRC_SETCOORDSYS
    {
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        /// <summary>
        /// The setter hands the value to CopyFrom on _COORDINATESYSTEM instead of replacing the
        /// reference, so this property and the public field always return the same object.
        /// </summary>
        public COORDSYS COORDINATESYSTEM { get => _COORDINATESYSTEM; set => _COORDINATESYSTEM.CopyFrom(value); }
        public short BUFFERMODE;

        public bool BUSY { get; private set; }
        public bool DONE { get; private set; }
        public bool ABORTED { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        public COORDSYS _COORDINATESYSTEM = new COORDSYS();
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        public void OnCycle()
        {
            ERRORID = 0;
            // An index outside 1 to 5 returns with error 506 before the sub-command runs, so the
            // status outputs keep their previous values.
            if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            MXA_EXECUTECOMMAND_1.CMDID = 33;
            MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
            MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
            MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = false;
            MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
            MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            MXA_EXECUTECOMMAND_1.OnCycle();

            if (MXA_EXECUTECOMMAND_1.WRITECMDPAR)
            {
                // This block writes slots 3 to 5 and leaves slots 1 and 2 alone. The values are
                // read from COORDINATESYSTEM in the cycle where WRITECMDPAR is set, so changes
                // made after that cycle are not sent.
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[3] = GLOBAL.INT_TO_DINT(COORDINATESYSTEM.TOOL);
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[4] = GLOBAL.INT_TO_DINT(COORDINATESYSTEM.BASE);
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[5] = GLOBAL.INT_TO_DINT(COORDINATESYSTEM.IPO_MODE);
            }

            BUSY = MXA_EXECUTECOMMAND_1.BUSY;
            DONE = MXA_EXECUTECOMMAND_1.DONE;
            ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
            ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
            ERROR = ERRORID > 0;
        }
    }
}
