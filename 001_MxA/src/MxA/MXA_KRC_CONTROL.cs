/*
 * Carries controller control values: reset, an override number, the BRAKE, BRAKEF and RELEASEBRAKE
 * flags, trace and message-reset flags, plus eight output values with a WRITE_OUT_1TO8 flag.
 */
namespace MxA
{
    public class MXA_KRC_CONTROL
    {
        public bool RESET;
        public short OVERRIDE;
        public bool BRAKE;
        public bool BRAKEF;
        public bool RELEASEBRAKE;
        public bool SHOWTRACE;
        public bool MESSAGERESET;
        public bool OUT_VAL_1;
        public bool OUT_VAL_2;
        public bool OUT_VAL_3;
        public bool OUT_VAL_4;
        public bool OUT_VAL_5;
        public bool OUT_VAL_6;
        public bool OUT_VAL_7;
        public bool OUT_VAL_8;
        public bool WRITE_OUT_1TO8;

        /// <summary>
        /// Copies all sixteen fields by value; the type holds no nested objects, so this flat
        /// assignment fully duplicates rhs.
        /// </summary>
        public void CopyFrom(MXA_KRC_CONTROL rhs)
        {
            RESET = rhs.RESET;
            OVERRIDE = rhs.OVERRIDE;
            BRAKE = rhs.BRAKE;
            BRAKEF = rhs.BRAKEF;
            RELEASEBRAKE = rhs.RELEASEBRAKE;
            SHOWTRACE = rhs.SHOWTRACE;
            MESSAGERESET = rhs.MESSAGERESET;
            OUT_VAL_1 = rhs.OUT_VAL_1;
            OUT_VAL_2 = rhs.OUT_VAL_2;
            OUT_VAL_3 = rhs.OUT_VAL_3;
            OUT_VAL_4 = rhs.OUT_VAL_4;
            OUT_VAL_5 = rhs.OUT_VAL_5;
            OUT_VAL_6 = rhs.OUT_VAL_6;
            OUT_VAL_7 = rhs.OUT_VAL_7;
            OUT_VAL_8 = rhs.OUT_VAL_8;
            WRITE_OUT_1TO8 = rhs.WRITE_OUT_1TO8;
        }
    }
}
