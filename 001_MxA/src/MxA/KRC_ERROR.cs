/*
 * Each cycle, for an axis group index from 1 to 5, passes the reset input to a message-reset block
 * and takes the error number from a read-error block. Only when that number is 0 does it run its
 * own check, where a held reset input repeatedly requests message acknowledgement and drive
 * switch-on, and an active stop message gives error 801. It then times how long the two heartbeat
 * counters of the shared axis-group entry stay unchanged, and exposes several of that entry's
 * status bits as inverted flags. An index outside 1 to 5 only reports error 506.
 */
using MxA;

namespace MxA
{
    public class KRC_ERROR
    {
        KRC_READMXAERROR KRC_READMXAERROR_1 = new KRC_READMXAERROR();
        KRC_MESSAGERESET KRC_MESSAGERESET_1 = new KRC_MESSAGERESET();

        /// <summary>
        /// TON_ON and TON_OFF drive each other while MESSAGERESET is held; TON_HBSUB and TON_HBPCOS
        /// time unchanged heartbeats.
        /// </summary>
        TON TON_ON = new TON();	
        TON TON_OFF = new TON();	
        TON TON_HBSUB = new TON();	
        TON TON_HBPCOS = new TON();	

	// VAR_OUTPUT 
        public bool ERROR { get; private set; }        		
	    public int ERRORID{ get; private set;}        		
	    public bool NOHEARTBEATKRC { get; private set; }        		
	    public bool NOHEARTBEATPCOS { get; private set; }        		
	    public bool NOTONLINE{ get; private set;}        		
	    public bool NOTINITIALIZED { get; private set; }        		
	    public bool NOOPMODEEXT { get; private set; }        		
	    public bool NOMOVEENABLE { get; private set; }        		
	    public bool USERSAFENOTOK { get; private set; }
	    public bool KRCERRORACTIVE { get; private set; }
	    public bool DRIVESNOTREADY { get; private set; }
	    public bool NOPROGACTIVE { get; private set; }

	    // VAR_INPUT 
        public short AXISGROUPIDX;
	    public bool MESSAGERESET;	
	    private bool ENABLETONSUBMIT;	
	    private bool ENABLETONPCOS;	
	    /// <summary>
	    /// Heartbeat values from the previous cycle, compared before they are overwritten further
	    /// down.
	    /// </summary>
	    private short M_HEARTBEATLAST;	
	    private short M_HEARTBEATLASTPCOS;
        
        public void OnCycle()
        {
            if ( AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5 )
            {		
		        this.ERRORID = 0;
		        this.ERROR = false;
		
	            // call kuka mxAutomation
                this.KRC_MESSAGERESET_1.AXISGROUPIDX = AXISGROUPIDX;
                this.KRC_MESSAGERESET_1.MESSAGERESET = MESSAGERESET;
                this.KRC_MESSAGERESET_1.OnCycle();
                
                // read errorid from krc by kuka mxAutomation	
                this.KRC_READMXAERROR_1.AXISGROUPIDX = AXISGROUPIDX;
                this.KRC_READMXAERROR_1.OnCycle();
		        // A nonzero number from the controller skips the internal check, so 801 appears
		        // only when the controller reports none.
		        this.ERRORID = KRC_READMXAERROR_1.ERRORID;
		
		        if( this.ERRORID == 0 )
                {
		            // no error from krc so we run the intern error check		

		            // activate tons
		            this.TON_ON.IN = MESSAGERESET && !TON_OFF.Q;
		            this.TON_ON.PT = GLOBAL.MKTIME(1,200,0,0,0,0);
                    this.TON_ON.OnCycle();

		            this.TON_OFF.IN = MESSAGERESET && TON_ON.Q;
		            this.TON_OFF.PT = GLOBAL.MKTIME(1,100,0,0,0,0);
                    this.TON_OFF.OnCycle();		

		            // acknowledge messages and switch drives on while the reset pulse is active
		            if ( MESSAGERESET && !TON_ON.Q )
                    {
		                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.CONF_MESS = true;

                        // drives not on ?
		                if ( !GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.PERI_RDY )
                        {
		                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.DRIVESON = true;
                        }
                    }

                    // krc stop message is active
		            if ( GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.STOPMESS )
                    {
		                this.ERRORID = 801;
                    }
                }

		        // The heartbeat and status flags set below do not feed ERROR.
		        this.ERROR = this.ERRORID > 0;
		
		        // A negative heartbeat never starts the timer. Example: HEARTBEAT stays 7 across
		        // cycles, the input stays true and NOHEARTBEATKRC rises once the preset passes; a
		        // change to 8 drops the input again.
		        this.ENABLETONSUBMIT = M_HEARTBEATLAST == GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.HEARTBEAT && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.HEARTBEAT >= 0;
		        this.ENABLETONPCOS = M_HEARTBEATLASTPCOS == GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.HEARTBEATPCOS && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.HEARTBEATPCOS >= 0;

		        this.TON_HBSUB.IN = ENABLETONSUBMIT;
		        this.TON_HBSUB.PT = GLOBAL.MKTIME(1,0,1,0,0,0);
                this.TON_HBSUB.OnCycle();

		        this.TON_HBPCOS.IN = ENABLETONPCOS;
		        this.TON_HBPCOS.PT = GLOBAL.MKTIME(1,0,1,0,0,0);
                this.TON_HBPCOS.OnCycle();

		        // read variables		
		        this.M_HEARTBEATLAST = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.HEARTBEAT;
		        this.M_HEARTBEATLASTPCOS = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.HEARTBEATPCOS;
		
		        this.NOHEARTBEATKRC = this.TON_HBSUB.Q;
		        this.NOHEARTBEATPCOS = this.TON_HBPCOS.Q;
		        this.NOTONLINE = !GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE;
		        this.NOTINITIALIZED = !GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED;
		        this.NOOPMODEEXT = !GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.EXT;
		        // Read from the control words rather than the state words; a set MOVE_DISABLE also
		        // counts as no move enable.
		        this.NOMOVEENABLE = !GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.MOVE_ENABLE || GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.MOVE_DISABLE;

                // user safety must be ok
                this.USERSAFENOTOK = !GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.USER_SAFE;

                // krc error or warning message is active
                this.KRCERRORACTIVE = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.STOPMESS;

                // drives not on ?
		        this.DRIVESNOTREADY = !GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.PERI_RDY;		

                // no krl program active
		        this.NOPROGACTIVE = !GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.PRO_ACT;
            }
            else
            {
		        // For an invalid index the other outputs keep their previous values.
		        this.ERRORID = 506;
		        this.ERROR = true;	
	        }
        }
    }
}
