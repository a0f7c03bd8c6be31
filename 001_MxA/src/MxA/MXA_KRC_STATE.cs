namespace MxA
{
    // -------------------------------------------------
    // MXA_KRC_STATE
    // Contains a snapshot of some important variables of the robot (e.g. if it's busy, paused...).
    // -------------------------------------------------
    public class MXA_KRC_STATE
    {
        // DCL
        public short                    TOOLACT = 0;                        // Activ tool
        public short                    BASEACT = 0;                        // Activ base
        public short                    IPOMODEACT = 0;                     // Overlap-CP, 1 = SYNCHCP, || 0=Synch-ptp,1=Basic,2=Combined
        public bool                     POSACTVALID = false;                // Posact is updated/or not
        public bool                     AXISACTVALID = false;               // Axisact is updated/or not
        public short                    OVPROACT = 0;                       // The Actually PRO_IT from teach should be 0-100
        public float                    VELACT = 0.0f;                      // Actual velocity from robot
        public bool                     BRAKEACTIVE = false;                // Brake status
        public short                    WORKSTATES = 0;                     // Robot state
        public short                    AXWORKSTATES = 0;                   // Programs started or not on Axes
        public short                    GROUPSTATE = 0;                     // Changes to 1 if Robot is moving
        public int                      ERRORID = 0;                        // Error Code of Robot
        public int                      ERRORIDSUB = 0;                     // Additional error code of Robot
        public int                      ERRORIDPCOS = 0;                    // Additional PCOS code of Robot
        public int                      ACTIVEPOSORDERID = 0;               // Pos Act OrderID (Only Pos! Move Cmd OrderID will be send with RunState MSG)
        public int                      ACTIVEORDERIDB = 0;                 // Iso Act OrderID
        public short                    HEARTBEAT = 0;                      // Heartbeat
        public short                    HEARTBEATPCOS = 0;                  // Heartbeat PCOS
        public short                    QUEUECOUNT = 0;                     // Number of Queued Cmd Move, etc
        public bool                     TOUCHUP = false;                    // Is Robot is in TouchUp 
        public short                    TOUCHUP_INDEX = 0;                  // Is Opt:Touchup is on (0 = off, 1 = on)
        public short                    IN_VAL_1TO8 = 0;                    // Bitorderd: val_1_to_8 a'la S8I1 S8I2 .. S8I8

        // Interrupt State
        public MXA_IR_STATE INTERRUPTSTATE                                  // An Interrupt State structure
        {
            get
            {
                return _INTERRUPTSTATE;
            }
            // Copies into the existing instance instead of replacing it, so references already
            // taken from the getter stay current.
            set
            {
                _INTERRUPTSTATE.CopyFrom(value);
            }
        }

        /// <summary>
        /// Created once per state object. The setter copies values in, so this reference never
        /// changes.
        /// </summary>
        private E6POS _POSACT = new E6POS();
        public E6POS POSACT
        {
            get
            {
                return _POSACT;
            }
            set
            {
                _POSACT.CopyFrom(value);
            }
        }

        /// <summary>
        /// Same pattern as POSACT: one instance for the object's lifetime, and values are copied
        /// in.
        /// </summary>
        private E6AXIS _AXISACT = new E6AXIS();
        public E6AXIS AXISACT
        {
            get
            {
                return _AXISACT;
            }
            set
            {
                _AXISACT.CopyFrom(value);
            }
        }

        /// <summary>
        /// Copies rhs value by value. Nested structures are copied member by member, so this object
        /// shares no instances with rhs. rhs must not be null.
        /// </summary>
        public void CopyFrom(
            MXA_KRC_STATE rhs
        ) {
            this.POSACT.CopyFrom(rhs.POSACT);
            this.TOOLACT = rhs.TOOLACT;
            this.BASEACT = rhs.BASEACT;
            this.IPOMODEACT = rhs.IPOMODEACT;
            this.POSACTVALID = rhs.POSACTVALID;
            this.AXISACT.CopyFrom(rhs.AXISACT);
            this.AXISACTVALID = rhs.AXISACTVALID;
            this.OVPROACT = rhs.OVPROACT;
            this.VELACT = rhs.VELACT;
            this.BRAKEACTIVE = rhs.BRAKEACTIVE;
            this.WORKSTATES = rhs.WORKSTATES;
            this.AXWORKSTATES = rhs.AXWORKSTATES;
            this.GROUPSTATE = rhs.GROUPSTATE;
            this.ERRORID = rhs.ERRORID;
            this.ERRORIDSUB = rhs.ERRORIDSUB;
            this.ERRORIDPCOS = rhs.ERRORIDPCOS;
            this.ACTIVEPOSORDERID = rhs.ACTIVEPOSORDERID;
            this.ACTIVEORDERIDB = rhs.ACTIVEORDERIDB;
            this.HEARTBEAT = rhs.HEARTBEAT;
            this.HEARTBEATPCOS = rhs.HEARTBEATPCOS;
            // Fills the existing interrupt state rather than taking rhs's instance.
            this.INTERRUPTSTATE.CopyFrom(rhs.INTERRUPTSTATE);
            this.QUEUECOUNT = rhs.QUEUECOUNT;
            this.TOUCHUP = rhs.TOUCHUP;
            this.TOUCHUP_INDEX = rhs.TOUCHUP_INDEX;
            this.IN_VAL_1TO8 = rhs.IN_VAL_1TO8;
            this.ABORTACTIVE = rhs.ABORTACTIVE;
        }
        /// <summary>
        /// Declared after its property. Field initializers run before any constructor body, so the
        /// INTERRUPTSTATE getter never returns null.
        /// </summary>
        private MXA_IR_STATE _INTERRUPTSTATE = new MXA_IR_STATE();
        public bool ABORTACTIVE = false;
    }
}
