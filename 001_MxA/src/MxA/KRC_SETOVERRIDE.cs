namespace MxA
{
    /// <summary>
    /// Writes the speed override for one axis group and reads back the value the controller
    /// reports.
    /// </summary>
    public class KRC_SETOVERRIDE
    {
        /// <summary>Axis group index
        /// </summary>
        public short AXISGROUPIDX;

        /// <summary>Override value (0 - 100%)
        /// </summary>
        public short OVERRIDE;

        /// <summary>TRUE: variable is valid
        /// </summary>
        public bool VALID { get; private set; }

        /// <summary>Actual override value
        /// </summary>
        public short ACTUALOVERRIDE { get; private set; }

        /// <summary>TRUE: function has aborted with an error
        /// </summary>
        public bool ERROR { get; private set; }

        /// <summary>
        /// 504 | The 'OVERRIDE' is greater than 100%.
        /// 506 | The axis group index is not legal - set an index greater than 0 and smaller than 6.
        /// </summary>
        public int ERRORID { get; private set; }

        /// <summary>OnCycle
        /// </summary>
        public void OnCycle()
        {
            ERRORID = 0;

            if (AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5)
            {
                // Negative values are also rejected with 504. The override written earlier then
                // stays in place.
                if (OVERRIDE >= 0 && OVERRIDE <= 100)
                {
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OVERRIDE = OVERRIDE;
                    ERRORID = 0;
                }
                else
                {
                    ERRORID = 504;
                }

                // Read on every call with a valid index, even after 504, so it can differ from
                // OVERRIDE.
                ACTUALOVERRIDE = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.OVPROACT;
                // Also written with 0 on success, which clears an earlier code.
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
            }
            else
            {
                ERRORID = 506;
                ERROR = true;
            }

            VALID = AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5 && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE;
            ERROR = ERRORID > 0;
        }

    }
}
