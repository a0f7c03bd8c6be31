/*
 * Reads a block of message values for one axis group by running a single command through a kept
 * MXA_EXECUTECOMMAND instance each time OnCycle is called. The index is checked first. The
 * executor is then set for direct execution and stepped. Its flags decide whether this cycle
 * writes OFFSET into the group's command slot or reads the returned data. Both live in the shared
 * GLOBAL.KRC_AXISGROUPREFARR entry selected by AXISGROUPIDX. Outputs keep their last values on
 * cycles where the executor does not signal a read.
 */
namespace MxA
{
    public class KRC_READKRCERROR
    {
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();

        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short OFFSET;
        public bool DONE { private set; get; }
        public bool ERROR { private set; get; }
        public int ERRORID { private set; get; }
        public bool STOPMESS { private set; get; }
        public short MESSAGECOUNT { private set; get; }
        public int MESSAGE1 { private set; get; }
        public int MESSAGE2 { private set; get; }
        public int MESSAGE3 { private set; get; }
        public int MESSAGE4 { private set; get; }
        public int MESSAGE5 { private set; get; }
        public int MESSAGE6 { private set; get; }
        public int MESSAGE7 { private set; get; }
        public int MESSAGE8 { private set; get; }
        public int MESSAGE9 { private set; get; }
        public int MESSAGE10 { private set; get; }

        public void OnCycle()
        {
            ERRORID = 0;
            // Only indices 1 to 5 pass; otherwise ERRORID 506 is set and the method returns before
            // the executor is stepped, so DONE and the message outputs keep their previous values.
            if(AXISGROUPIDX<1 || AXISGROUPIDX>5)
            {
                ERRORID = 506;
                ERROR = true;
                return;
            };
            MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            MXA_EXECUTECOMMAND_1.CMDID=0x18;
            MXA_EXECUTECOMMAND_1.BUFFERMODE=0;
            MXA_EXECUTECOMMAND_1.COMMANDSIZE=1;
            MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE=true;
            MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE=false;
            MXA_EXECUTECOMMAND_1.IGNOREINIT=false;
            MXA_EXECUTECOMMAND_1.OnCycle();
            DONE = MXA_EXECUTECOMMAND_1.DONE;
            // OFFSET is widened to 32 bits into parameter slot 1 only on the cycle the executor
            // asks for parameters.
            if(MXA_EXECUTECOMMAND_1.WRITECMDPAR)
            {
                GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . COMMAND.CMDPARINT [ 1 ]=GLOBAL.INT_TO_DINT(OFFSET);
            };
            // Slot 1 holds the count, converted with REAL_TO_INT; MESSAGEn comes from slot n+1 via
            // REAL_TO_DINT, e.g. MESSAGE10 from slot 11.
            if(MXA_EXECUTECOMMAND_1.READCMDDATARET)
            {
                MESSAGECOUNT=GLOBAL.REAL_TO_INT(GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 1 ]);
                MESSAGE1=GLOBAL.REAL_TO_DINT(GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 2 ]);
                MESSAGE2=GLOBAL.REAL_TO_DINT(GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 3 ]);
                MESSAGE3=GLOBAL.REAL_TO_DINT(GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 4 ]);
                MESSAGE4=GLOBAL.REAL_TO_DINT(GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 5 ]);
                MESSAGE5=GLOBAL.REAL_TO_DINT(GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 6 ]);
                MESSAGE6=GLOBAL.REAL_TO_DINT(GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 7 ]);
                MESSAGE7=GLOBAL.REAL_TO_DINT(GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 8 ]);
                MESSAGE8=GLOBAL.REAL_TO_DINT(GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 9 ]);
                MESSAGE9=GLOBAL.REAL_TO_DINT(GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 10 ]);
                MESSAGE10=GLOBAL.REAL_TO_DINT(GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . CMDSTATE.CMDDATARETURN [ 11 ]);
            };
            // Read on every valid call, whether or not the executor has data.
            STOPMESS = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.STOPMESS;
            ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
            ERROR = (ERRORID > 0);
        }
    }
}
