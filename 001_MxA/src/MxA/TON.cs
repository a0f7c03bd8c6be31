namespace MxA
{
    // -------------------------------------------------
    // TON
    // Is a TON Timer (Type 1)
    // -------------------------------------------------
    public class TON
    {
        // DCL (These are inputs to the node)
        public bool                 IN { private get; set; }
        /// <summary>
        /// With PT = 100, Q turns true only once ET reaches 101, because the check is strictly
        /// greater.
        /// </summary>
        public int                  PT { private get; set; }    // Timer Time [ms]

        // DCL (These are outputs from the node)
        public bool                 Q { get; private set; }     // Timer Has Exceeded The Preset Time
        public int                  ET { get; private set; }    // Elapsed Time

        // DCL Local Variables
        private bool                m_PrevIn = false;            // Stores the previous In
        private uint                m_PrevTime = 0;              // Stores the previous time
        private bool                m_Active = false;            // Stores status if timer is active
        private CrossPlatformTime crossPlatformTime = null;
          
        /// <summary>
        /// Q stays true while IN stays true. Only a falling edge clears Q and ET.
        /// </summary>
        public void OnCycle()
        {
            // On rising edge of IN, record current time and set timer to active
            if ((IN == true) && (m_PrevIn == false))
            {
                // ET is not cleared here. It is already 0 on the first start, and the falling edge
                // resets it.
                m_PrevTime = CURTIME();
                m_Active = true;
                m_PrevIn = IN;
            }
            // On falling edge of IN, reset the timer
            else if ((IN == false) && (m_PrevIn == true))
            {
                Q = false;
                m_Active = false;
                ET = 0;
                m_PrevIn = IN;
            }

            // Elapsed time accumulates from per-cycle differences, so ET grows only while IN stays
            // true.
            if (m_Active == true)
            {
                uint m_now = CURTIME();
                // The uint subtraction wraps, so the difference stays right across a counter
                // rollover. For example, previous 4294967290 and now 5 give 11 ms.
                ET += (int)(m_now - m_PrevTime);
                m_PrevTime = m_now;
                bool m_Exc = ET > PT;
                if (m_Exc == true)
                {
                    Q = true;
                }
            }
        }

        private uint CURTIME()
        {
            uint returnvalue = 0;
            // The stopwatch starts on the first call. Times count from then, not from
            // construction.
            if (crossPlatformTime == null)
            {
                crossPlatformTime = new CrossPlatformTime();
            }
            returnvalue = crossPlatformTime.GetCurrentTime();
            return returnvalue;
        }


        private class CrossPlatformTime
        {
            private readonly System.Diagnostics.Stopwatch _stopwatch;

            public CrossPlatformTime()
            {
                _stopwatch = new System.Diagnostics.Stopwatch();
                _stopwatch.Start();
            }

            // works on linux, windows, etc
            public uint GetCurrentTime()
            {
                // The cast keeps the low 32 bits, so the value rolls over about every 49.7 days.
                return (uint)_stopwatch.ElapsedMilliseconds;
            }
        }
    }
}
