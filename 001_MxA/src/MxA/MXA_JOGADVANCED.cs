/*
 * Pairs the JOG_AD_ACTIVE flag with the JOG_AD_STATE_VAL number; CopyFrom assigns both fields.
 */
namespace MxA
{
    public class MXA_JOGADVANCED
    {
        public bool JOG_AD_ACTIVE;
        public int JOG_AD_STATE_VAL;

        public void CopyFrom(MXA_JOGADVANCED rhs)
        {
            JOG_AD_ACTIVE = rhs.JOG_AD_ACTIVE;
            JOG_AD_STATE_VAL = rhs.JOG_AD_STATE_VAL;
        }
    }
}
