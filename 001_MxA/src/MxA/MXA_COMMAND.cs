/*
 * Holds one command record: command and order IDs, buffer mode, size and three parameter blocks
 * (real, int, bool). CopyFrom gives value-style assignment, so the nested parameter objects are
 * filled in place rather than replaced.
 */
namespace MxA
{
    public class MXA_COMMAND
    {
        public int COMMANDID;
        public int ORDERID;
        public int BUFFERMODE;
        public short COMMANDSIZE;
        private MXA_CMD_PAR_REAL _CMDPARREAL = new MXA_CMD_PAR_REAL();

        public MXA_CMD_PAR_REAL CMDPARREAL
        {
            get { return _CMDPARREAL; }
            // The setter copies the given block into the existing object instead of swapping the
            // reference, so code holding the getter's result keeps seeing current values.
            set { _CMDPARREAL.CopyFrom(value); }
        }
        private MXA_CMD_PAR_INT _CMDPARINT = new MXA_CMD_PAR_INT();

        public MXA_CMD_PAR_INT CMDPARINT
        {
            get { return _CMDPARINT; }
            set { _CMDPARINT.CopyFrom(value); }
        }
        private MXA_CMD_PAR_BOOL _CMDPARBOOL = new MXA_CMD_PAR_BOOL();

        public MXA_CMD_PAR_BOOL CMDPARBOOL
        {
            get { return _CMDPARBOOL; }
            set { _CMDPARBOOL.CopyFrom(value); }
        }

        /// <summary>
        /// Scalars are assigned directly; the three blocks are filled through their own CopyFrom,
        /// so this instance keeps its own block objects.
        /// </summary>
        public void CopyFrom(MXA_COMMAND rhs)
        {
            COMMANDID = rhs.COMMANDID;
            ORDERID = rhs.ORDERID;
            BUFFERMODE = rhs.BUFFERMODE;
            COMMANDSIZE = rhs.COMMANDSIZE;
            CMDPARREAL.CopyFrom(rhs.CMDPARREAL);
            CMDPARINT.CopyFrom(rhs.CMDPARINT);
            CMDPARBOOL.CopyFrom(rhs.CMDPARBOOL);
        }
    }
}
