/*
 * Each call to OnCycle runs one step of a handshake that sends command 60 for one axis group
 * through an inner MXA_EXECUTECOMMAND block and reports the result. The caller sets the public
 * inputs and keeps EXECUTECMD true over repeated cycles. When the inner block asks for parameters,
 * the inputs are copied into that group's entry in the shared GLOBAL.KRC_AXISGROUPREFARR. When it
 * signals returned data, a status value is read back from the same entry, latched in NSTATE and
 * mapped to an ERRORID. BUSY, DONE and ERROR are then recomputed at the end of each valid cycle.
 */
namespace MxA
{
    
    
    public class KRC_LDDCONFIG
    {
        
        public bool BUSY { get; private set; }
        
        public bool DONE { get; private set; }
        
        public bool ERROR { get; private set; }
        
        public int ERRORID { get; private set; }
        
        public short AXISGROUPIDX = 0;
        
        public bool EXECUTECMD = false;
        
        public short LOADA3SETTINGS = 0;
        
        public bool WARMUP = false;
        
        public float M_A3 = 0F;
        
        public float X_A3 = 0F;
        
        public float Y_A3 = 0F;
        
        public float Z_A3 = 0F;
        
        public float A_A3 = 0F;
        
        public float B_A3 = 0F;
        
        public float C_A3 = 0F;
        
        public float JX_A3 = 0F;
        
        public float JY_A3 = 0F;
        
        public float JZ_A3 = 0F;
        
        public float MASS = 0F;
        
        /// <summary>
        /// Raw status read from the command's return data; it is kept between cycles so the mapping
        /// below can repeat while NSTATE stays 1.
        /// </summary>
        private float ERR_STATUS = 0F;
        
        private short NERR = ((short)(0));
        
        private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        
        /// <summary>
        /// Stays 0 until return data has been read, then 1 until EXECUTECMD goes false; DONE and
        /// the error mapping depend on it.
        /// </summary>
        private short NSTATE = ((short)(0));
        
        private int NORDERID = 0;
        
        public void OnCycle()
        {
            // Cleared at the start of every call, so an error code lasts only as long as the code
            // that sets it keeps running each cycle.
            this.ERRORID = 0;
            // Only indexes 1 to 5 are accepted. Any other value, including the default 0, sets
            // ERRORID 506 and ERROR and returns before the inner block runs, which leaves BUSY and
            // DONE at their previous values.
            switch (AXISGROUPIDX)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    break;
                default:
                    this.ERRORID = 506;
                    this.ERROR = true;
                    return;
            }
            // Dropping EXECUTECMD clears the latch, so the next execution starts with DONE false
            // and no old status mapped.
            if ((this.EXECUTECMD == false))
            {
                this.NSTATE = 0;
            }
            this.MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            this.MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            this.MXA_EXECUTECOMMAND_1.CMDID = ((short)(60));
            this.MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
            this.MXA_EXECUTECOMMAND_1.BUFFERMODE = 0;
            this.MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            this.MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = false;
            this.MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            this.MXA_EXECUTECOMMAND_1.OnCycle();
            // Parameters are written only in the cycle the inner block asks for them: integer slot
            // 1, boolean slot 1, and real slots 1 to 11 in field order from M_A3 to MASS.
            if ((this.MXA_EXECUTECOMMAND_1.WRITECMDPAR == true))
            {
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(LOADA3SETTINGS);
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARBOOL[1] = WARMUP;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[1] = M_A3;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[2] = X_A3;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[3] = Y_A3;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[4] = Z_A3;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[5] = A_A3;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[6] = B_A3;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[7] = C_A3;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[8] = JX_A3;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[9] = JY_A3;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[10] = JZ_A3;
                GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARREAL[11] = MASS;
                NORDERID = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.ORDERID;
            }
            // Slot 9 of the returned data holds the status checked below. Setting NSTATE keeps the
            // result after READCMDDATARET falls.
            if ((this.MXA_EXECUTECOMMAND_1.READCMDDATARET == true))
            {
                this.ERR_STATUS = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[9];
                this.NSTATE = 1;
            }
            if ((this.NSTATE == 1))
            {
                this.NERR = GLOBAL.REAL_TO_INT(this.ERR_STATUS);
                // Negative status codes map to ERRORID 550 to 572; for example -1 gives 550, -40
                // gives 553 and -121 gives 568. Any other value, including 0, gives no error.
                switch (this.NERR)
                {
                    case -126:
                        this.ERRORID = 572;
                        break;
                    case -125:
                        this.ERRORID = 571;
                        break;
                    case -123:
                        this.ERRORID = 570;
                        break;
                    case -122:
                        this.ERRORID = 569;
                        break;
                    case -121:
                        this.ERRORID = 568;
                        break;
                    case -116:
                        this.ERRORID = 567;
                        break;
                    case -115:
                        this.ERRORID = 566;
                        break;
                    case -113:
                        this.ERRORID = 565;
                        break;
                    case -112:
                        this.ERRORID = 564;
                        break;
                    case -111:
                        this.ERRORID = 563;
                        break;
                    case -106:
                        this.ERRORID = 562;
                        break;
                    case -105:
                        this.ERRORID = 561;
                        break;
                    case -104:
                        this.ERRORID = 560;
                        break;
                    case -103:
                        this.ERRORID = 559;
                        break;
                    case -102:
                        this.ERRORID = 558;
                        break;
                    case -3:
                        this.ERRORID = 552;
                        break;
                    case -2:
                        this.ERRORID = 551;
                        break;
                    case -1:
                        this.ERRORID = 550;
                        break;
                    case -46:
                        this.ERRORID = 557;
                        break;
                    case -45:
                        this.ERRORID = 556;
                        break;
                    case -42:
                        this.ERRORID = 555;
                        break;
                    case -41:
                        this.ERRORID = 554;
                        break;
                    case -40:
                        this.ERRORID = 553;
                        break;
                    default:
                        this.ERRORID = 0;
                        break;
                }
            }
            this.BUSY = this.MXA_EXECUTECOMMAND_1.BUSY;
            // Completion is reported only after the status has been read, not just when the inner
            // block is done.
            this.DONE = ((this.MXA_EXECUTECOMMAND_1.DONE == true) 
                        && (this.NSTATE == 1));
            // ERROR follows ERRORID alone, so an unmapped status yields DONE without ERROR.
            this.ERROR = (ERRORID > 0);
        }
    }
}
