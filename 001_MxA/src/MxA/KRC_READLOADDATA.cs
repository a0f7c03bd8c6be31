/*
 * Reads ten values for a given tool on one axis group through a kept MXA_EXECUTECOMMAND instance,
 * stepped once per OnCycle call. After the index check the executor is set for direct execution.
 * TOOL is written as the command parameter when the executor requests it, and ten values are
 * copied from the group's return slots when it signals that data is ready. Between those signals
 * the outputs keep their last values.
 */
namespace MxA
{
    public class KRC_READLOADDATA
    {
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();

        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short TOOL;
        public bool DONE { private set; get; }
        public float M { private set; get; }
        public float X { private set; get; }
        public float Y { private set; get; }
        public float Z { private set; get; }
        public float A { private set; get; }
        public float B { private set; get; }
        public float C { private set; get; }
        public float JX { private set; get; }
        public float JY { private set; get; }
        public float JZ { private set; get; }
        public bool ERROR { private set; get; }
        public int ERRORID { private set; get; }

        public void OnCycle()
        {
            ERRORID = 0;
            // Indices outside 1 to 5 set ERRORID 506 and return before the executor runs, so DONE
            // and the ten values are left unchanged.
            if(AXISGROUPIDX<1 || AXISGROUPIDX>5)
            {
                ERRORID = 506;
                ERROR = true;
                return;
            };
            MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            MXA_EXECUTECOMMAND_1.CMDID=0xE;
            MXA_EXECUTECOMMAND_1.BUFFERMODE=0;
            MXA_EXECUTECOMMAND_1.COMMANDSIZE=1;
            MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE=true;
            MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE=false;
            MXA_EXECUTECOMMAND_1.IGNOREINIT=false;
            MXA_EXECUTECOMMAND_1.OnCycle();
            DONE = MXA_EXECUTECOMMAND_1.DONE;
            if(MXA_EXECUTECOMMAND_1.WRITECMDPAR)
            {
                // TOOL is widened to 32 bits and placed in parameter slot 1 only on the cycle
                // WRITECMDPAR is set.
                GLOBAL.KRC_AXISGROUPREFARR [ AXISGROUPIDX ] . COMMAND.CMDPARINT [ 1 ]=GLOBAL.INT_TO_DINT(TOOL);
            };
            if(MXA_EXECUTECOMMAND_1.READCMDDATARET)
            {
                // Return slots 1 to 10 are copied without conversion: slot 1 to M, slots 2 to 4 to
                // X, Y, Z, slots 5 to 7 to A, B, C, and slots 8 to 10 to JX, JY, JZ.
                M=GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1];
                X=GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[2];
                Y=GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[3];
                Z=GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[4];
                A=GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[5];
                B=GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[6];
                C=GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[7];
                JX=GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[8];
                JY=GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[9];
                JZ=GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[10];
            };
            ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
            ERROR = (ERRORID > 0);
        }
    }
}
