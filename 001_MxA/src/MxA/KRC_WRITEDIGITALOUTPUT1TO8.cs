using static MxA.GLOBAL;
namespace MxA
{
    /// <summary>
    /// Uses no executor. Outputs 1 to 8 are copied into the group's KRCCONTROL on every valid
    /// cycle, with no execute input and no busy or done state.
    /// </summary>
    public class KRC_WRITEDIGITALOUTPUT1TO8
    {
        /// <summary>ID of the axis group</summary>
        public short AXISGROUPIDX;
        /// <summary>Value for OUT 1</summary>
        public bool OUT1;
        /// <summary>Value for OUT 2</summary>
        public bool OUT2;
        /// <summary>Value for OUT 3</summary>
        public bool OUT3;
        /// <summary>Value for OUT 4</summary>
        public bool OUT4;
        /// <summary>Value for OUT 5</summary>
        public bool OUT5;
        /// <summary>Value for OUT 6</summary>
        public bool OUT6;
        /// <summary>Value for OUT 7</summary>
        public bool OUT7;
        /// <summary>Value for OUT 8</summary>
        public bool OUT8;
        /// <summary>Function error occurred (ErrorID valid)</summary>
        public bool ERROR { get; private set; }
        /// <summary>Error value</summary>
        public int ERRORID { get; private set; }
        public void OnCycle()
        {
            // ERRORID is cleared only after the check passes, so error 506 stays reported until a
            // valid group is given.
            if (!(AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5))
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            // Set output values
            ERRORID = 0;
            ERROR = false;
            KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OUT_VAL_1 = this.OUT1;
            KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OUT_VAL_2 = this.OUT2;
            KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OUT_VAL_3 = this.OUT3;
            KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OUT_VAL_4 = this.OUT4;
            KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OUT_VAL_5 = this.OUT5;
            KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OUT_VAL_6 = this.OUT6;
            KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OUT_VAL_7 = this.OUT7;
            KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OUT_VAL_8 = this.OUT8;
            // Set after the eight values. This block only ever sets the flag to true and never
            // clears it.
            KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.WRITE_OUT_1TO8 = true;
        }
        #region Ctor
        #endregion Ctor
    }
}
