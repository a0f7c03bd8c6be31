/*
 * Runs a three-step command sequence on one axis group as a state machine in NSTATE. A queued
 * command carries the axis values and soft-end flag. Two direct commands carrying the captured
 * order number then read back, first, the Cartesian part with STATUS, TURN and a calculation
 * status, and second, the external axes E1 to E6. Each cycle all three execute-command blocks are
 * called in order, so a step that finishes can start the next one in the same cycle. The position
 * is published and the status turned into an error number only in state 3; an error from any block
 * moves to state 9, and dropping EXECUTECMD resets the whole sequence.
 */
using MxA;

namespace MxA
{
    public class KRC_FORWARD
    {
        MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_0 = new MXA_EXECUTECOMMAND();
        MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_2 = new MXA_EXECUTECOMMAND();

     // VAR_OUTPUT 
        public bool BUSY { get; private set; }        		
	    public bool DONE{ get; private set;}        		
	    /// <summary>
	    /// Public backing object; the setter below calls CopyFrom on it instead of replacing it, so
	    /// a reference held by a caller stays attached.
	    /// </summary>
	    public E6POS _POSITION = new E6POS();
        public E6POS POSITION
        {
            get { return this._POSITION; }
            private set { this._POSITION.CopyFrom(value); }
        }
	    public bool ABORTED{ get; private set;}        		
	    public bool ERROR{ get; private set;}        		
	    public int ERRORID{ get; private set;}        	
        /// <summary>
        /// Work buffer filled piece by piece in states 1 and 2; POSITION receives it only in state
        /// 3, so callers never see a half-read position.
        /// </summary>
        private E6POS _M_POSITION = new E6POS();
        private E6POS M_POSITION
        {
            get { return this._M_POSITION; }
            set { this._M_POSITION.CopyFrom(value); }
        }

    // VAR_INPUT 
        public short AXISGROUPIDX;
	    public bool EXECUTECMD;	
	    public E6AXIS _AXIS_VALUES = new E6AXIS();
        public E6AXIS AXIS_VALUES
        {
            get { return this._AXIS_VALUES; }
            set { this._AXIS_VALUES.CopyFrom(value); }
        }
        public bool CHECKSOFTEND;	
        public short BUFFERMODE;	
	    /// <summary>
	    /// 0 first command, 1 second, 2 third, 3 all read, 9 error; no other value is assigned.
	    /// </summary>
	    private short NSTATE;	
	    /// <summary>
	    /// Order number of the queued first command, passed to both reading commands.
	    /// </summary>
	    private int NORDERID;	
	    /// <summary>
	    /// Raw status returned with the Cartesian part, held as a real until state 3 converts it.
	    /// </summary>
	    private float ERR_STATUS;	
	    private short NERR;	

       public void OnCycle()
        {
		    // ERRORID is cleared every cycle except in state 9, where it keeps the error of the
		    // failing step, and set again only by the steps below, so in state 3
		    // it is rebuilt from ERR_STATUS on each cycle.
		    if ( NSTATE != 9 )
		        this.ERRORID = 0;		
		    // Every access to GLOBAL.KRC_AXISGROUPREFARR below uses this index.
		    if( AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5 )
            {	
                // reset the state machine while no command is requested
                if ( !EXECUTECMD )
                {
                    ERRORID = 0;
                    NSTATE = 0;
                    NORDERID = 0;	
                    M_POSITION.X = 0;
                    M_POSITION.Y = 0;
                    M_POSITION.Z = 0;
                    M_POSITION.A = 0;
                    M_POSITION.B = 0;
                    M_POSITION.C = 0;
                    M_POSITION.STATUS = 0;
                    M_POSITION.TURN = 0;
                    M_POSITION.E1 = 0;
                    M_POSITION.E2 = 0;
                    M_POSITION.E3 = 0;
                    M_POSITION.E4 = 0;
                    M_POSITION.E5 = 0;
                    M_POSITION.E6 = 0;
                    this.POSITION = M_POSITION;
                }

	            // call kuka mxAutomation
                MXA_EXECUTECOMMAND_0.AXISGROUPIDX = AXISGROUPIDX;
                // Requested only in state 0, so the block sees its execute drop once the sequence
                // moves on.
                MXA_EXECUTECOMMAND_0.EXECUTE = EXECUTECMD && NSTATE == 0;
                MXA_EXECUTECOMMAND_0.CMDID = 52;
                MXA_EXECUTECOMMAND_0.BUFFERMODE = BUFFERMODE;
                MXA_EXECUTECOMMAND_0.COMMANDSIZE = 1;
                MXA_EXECUTECOMMAND_0.ENABLEDIRECTEXE = false;
                MXA_EXECUTECOMMAND_0.ENABLEQUEUEEXE = true;
                MXA_EXECUTECOMMAND_0.IGNOREINIT = false;
                MXA_EXECUTECOMMAND_0.OnCycle();

                // write the axis values for the first part of the command
                if ( MXA_EXECUTECOMMAND_0.WRITECMDPAR && NSTATE == 0 )
                {
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[1] = this.CHECKSOFTEND;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[1] = this.AXIS_VALUES.A1;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[2] = this.AXIS_VALUES.A2;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[3] = this.AXIS_VALUES.A3;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[4] = this.AXIS_VALUES.A4;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[5] = this.AXIS_VALUES.A5;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[6] = this.AXIS_VALUES.A6;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[7] = this.AXIS_VALUES.E1;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[8] = this.AXIS_VALUES.E2;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[9] = this.AXIS_VALUES.E3;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[10] = this.AXIS_VALUES.E4;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[11] = this.AXIS_VALUES.E5;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[12] = this.AXIS_VALUES.E6;
                    // Captured at parameter-write time so the two later reads can name this
                    // command.
                    NORDERID = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.ORDERID;				
                }
                else if ( MXA_EXECUTECOMMAND_0.DONE && NSTATE == 0 )
                {
                    // Setting state 1 here lets block 1 get its execute in this same cycle, since
                    // it is evaluated next.
                    NSTATE = 1;
                }
                else if ( MXA_EXECUTECOMMAND_0.ERROR )
                {
                    NSTATE = 9;
                    ERROR = true;
                    ERRORID = MXA_EXECUTECOMMAND_0.ERRORID;
                }
                
                MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
                MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD && NSTATE == 1;
                MXA_EXECUTECOMMAND_1.CMDID = 53;
                MXA_EXECUTECOMMAND_1.BUFFERMODE = 0;
                MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
                MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
                MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = false;
                MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
                MXA_EXECUTECOMMAND_1.OnCycle();

                // read data for second part of command
                if ( MXA_EXECUTECOMMAND_1.WRITECMDPAR && NSTATE == 1 )
                {
                    // The part number is 1 here and 2 in the third step; it is the only parameter
                    // that differs between the two reads.
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = 1;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2] = NORDERID;
                }
                else if ( MXA_EXECUTECOMMAND_1.READCMDDATARET && NSTATE == 1 )
                {
                    M_POSITION.X = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1];
                    M_POSITION.Y = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[2];
                    M_POSITION.Z = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[3];
                    M_POSITION.A = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[4];
                    M_POSITION.B = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[5];
                    M_POSITION.C = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[6];
                    // The return array holds reals, so STATUS and TURN are converted to integers.
                    M_POSITION.STATUS = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[7]);
                    M_POSITION.TURN = GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[8]);
                    ERR_STATUS = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[9];
                    NSTATE = 2;
                }
                else if ( MXA_EXECUTECOMMAND_1.ERROR )
                {
                    NSTATE = 9;
                    ERROR = true;
                    ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
                }
                
                MXA_EXECUTECOMMAND_2.AXISGROUPIDX = AXISGROUPIDX;
                // Stays requested in state 3 as well, so the request remains after the last read
                // until EXECUTECMD drops; DONE follows this block only.
                MXA_EXECUTECOMMAND_2.EXECUTE = EXECUTECMD && ( NSTATE == 2 || NSTATE == 3 );
                MXA_EXECUTECOMMAND_2.CMDID = 53;
                MXA_EXECUTECOMMAND_2.BUFFERMODE = 0;
                MXA_EXECUTECOMMAND_2.COMMANDSIZE = 1;
                MXA_EXECUTECOMMAND_2.ENABLEDIRECTEXE = true;
                MXA_EXECUTECOMMAND_2.ENABLEQUEUEEXE = false;
                MXA_EXECUTECOMMAND_2.IGNOREINIT = false;
                MXA_EXECUTECOMMAND_2.OnCycle();

                // read data for third part of command
                if ( MXA_EXECUTECOMMAND_2.WRITECMDPAR && NSTATE == 2 )
                {
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = 2;
                    GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2] = NORDERID;
                }
                else if ( MXA_EXECUTECOMMAND_2.READCMDDATARET && NSTATE == 2 )
                {
                    M_POSITION.E1 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1];
                    M_POSITION.E2 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[2];
                    M_POSITION.E3 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[3];
                    M_POSITION.E4 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[4];
                    M_POSITION.E5 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[5];
                    M_POSITION.E6 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[6];
                    NSTATE = 3;
                }
                else if ( MXA_EXECUTECOMMAND_2.ERROR )
                {
                    NSTATE = 9;
                    ERROR = true;
                    ERRORID = MXA_EXECUTECOMMAND_2.ERRORID;
                }
            
                // combine all mxa busy signals
                this.BUSY = ( MXA_EXECUTECOMMAND_0.BUSY || MXA_EXECUTECOMMAND_1.BUSY || MXA_EXECUTECOMMAND_2.BUSY );
                this.DONE = MXA_EXECUTECOMMAND_2.DONE;
            
                // all data read, evaluate the status of the calculation
                if ( NSTATE == 3 )
                {
                    this.POSITION = M_POSITION;
                    NERR = GLOBAL.REAL_TO_INT(ERR_STATUS);
                    // Mapped nonzero codes are also written to the axis group's INTFBERRORID,
                    // while case 0 leaves that field alone. Example: a returned 1 gives NERR 1 and
                    // ERRORID 536, so ERROR becomes true at the end of the cycle. Code -2 and any
                    // value not listed leave ERRORID at the 0 set at the start of the cycle.
                    switch ( NERR )
                    {
                        case 0:
                            // all ok
                            ERRORID = 0;
                            break;
                        case 1:
                            ERRORID = 536;
                            GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = this.ERRORID;
                            break;
                        case 2:
                            ERRORID = 537;
                            GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = this.ERRORID;
                            break;
                        case -1:
                            ERRORID = 533;
                            GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = this.ERRORID;
                            break;
                        case -2:
                            break;
                        case -3:
                            ERRORID = 534;
                            GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = this.ERRORID;
                            break;
                        case -4:
                            ERRORID = 535;
                            GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = this.ERRORID;
                            break;
                    }        
                }

                // ERROR is recomputed from ERRORID here, overriding the assignments in the error
                // branches above.
                ERROR = ERRORID > 0;
            }
            else
            {
			    // For an invalid index NSTATE and all outputs other than ERROR and ERRORID stay
			    // unchanged.
			    ERROR = true;
			    ERRORID = 506;		
		    }
        }
    }
}
