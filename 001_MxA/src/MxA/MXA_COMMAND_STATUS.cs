/*
 * Holds the reply read back for an axis group: returned command and order IDs, a transmission
 * number, a state-return array and command return data with the CMDDATARETCSKRC and
 * CMDDATARETCSPLC values. MXA_EXECUTECOMMAND matches the IDs against its order and requires those
 * two values to be equal.
 */
namespace MxA
{
    public class MXA_COMMAND_STATUS
    {
        public int CMDIDRET;
        public int ORDERIDRET;
        public short TRANSMISSIONNORET;
        private MXA_CMD_SR_ARR _STATERETURN = new MXA_CMD_SR_ARR();

        public MXA_CMD_SR_ARR STATERETURN
        {
            get { return _STATERETURN; }
            // Like the other block setters, this copies into the existing object, so held
            // references stay current.
            set { _STATERETURN.CopyFrom(value); }
        }
        public int CMDDATARETCSKRC;
        public int CMDDATARETCSPLC;
        private MXA_CMD_DATA_RET _CMDDATARETURN = new MXA_CMD_DATA_RET();

        public MXA_CMD_DATA_RET CMDDATARETURN
        {
            get { return _CMDDATARETURN; }
            set { _CMDDATARETURN.CopyFrom(value); }
        }

        /// <summary>
        /// Nested blocks are filled through their own CopyFrom rather than shared with rhs.
        /// </summary>
        public void CopyFrom(MXA_COMMAND_STATUS rhs)
        {
            CMDIDRET = rhs.CMDIDRET;
            ORDERIDRET = rhs.ORDERIDRET;
            TRANSMISSIONNORET = rhs.TRANSMISSIONNORET;
            STATERETURN.CopyFrom(rhs.STATERETURN);
            CMDDATARETCSKRC = rhs.CMDDATARETCSKRC;
            CMDDATARETCSPLC = rhs.CMDDATARETCSPLC;
            CMDDATARETURN.CopyFrom(rhs.CMDDATARETURN);
        }
    }
}
