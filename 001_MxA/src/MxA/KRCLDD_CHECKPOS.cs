/*
 * Runs one direct-execution command for an axis group through an MXA_EXECUTECOMMAND instance and
 * turns the status value the controller returns into a local error number. Each OnCycle call
 * checks the group index and feeds the executor. Once the executor signals returned data, it
 * latches slot 9 of that group's CMDDATARETURN into ERR_STATUS and moves NSTATE from 0 to 1. The
 * latch holds until EXECUTECMD drops, so the status is read once per request, and DONE is reported
 * only after that read.
 */
using static MxA.GLOBAL;

namespace MxA
{
    public class KRCLDD_CHECKPOS
    {
        /// <summary>
        /// Valid values are 1 to 5; any other value makes OnCycle report ERRORID 506 and return
        /// without touching the executor.
        /// </summary>
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public bool BUSY;
        public bool DONE;
        public bool ERROR;
        public int ERRORID;

        MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
        /// <summary>
        /// Raw status copied from the group's CMDDATARETURN[9]. It is kept across cycles, so the
        /// mapping below repeats on each call while NSTATE is 1.
        /// </summary>
        float ERR_STATUS;
        short NERR;
        /// <summary>
        /// 0 means no status has been read for the current request, and 1 means ERR_STATUS holds
        /// this request's value; only a low EXECUTECMD sets it back to 0.
        /// </summary>
        short NSTATE;
        public void Oncycle()
        {
            ERRORID = 0;//RESET ERROR
            // ERROR stays true on this early return, and BUSY and DONE keep their last values
            // until a call with a valid index recomputes them.
            if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }

            // Clearing NSTATE when the request drops lets the next rising EXECUTECMD read a fresh
            // status instead of reusing the old one.
            if (!EXECUTECMD) NSTATE = 0;

            //'InputValues
            MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            MXA_EXECUTECOMMAND_1.CMDID = 61;
            MXA_EXECUTECOMMAND_1.BUFFERMODE = 0;
            MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
            // Direct execution only; the queue path is switched off.
            MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = false;
            MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            MXA_EXECUTECOMMAND_1.OnCycle();

            // The NSTATE == 0 test makes the read happen once, so a later cycle cannot overwrite
            // ERR_STATUS while the executor still reports returned data.
            if (MXA_EXECUTECOMMAND_1.READCMDDATARET && NSTATE == 0)
            {
                ERR_STATUS = KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[9];
                NSTATE = 1;
            }

            if (NSTATE == 1)
            {
                // For example, a returned -126.0 becomes -126 here and is mapped to ERRORID 572
                // below.
                NERR = REAL_TO_INT(ERR_STATUS);

                //'ERROR IDs
                switch (NERR)
                {
                    case -126:
                        ERRORID = 572;
                        break;
                    case -125:
                        ERRORID = 571;
                        break;
                    case -123:
                        ERRORID = 570;
                        break;
                    case -122:
                        ERRORID = 569;
                        break;
                    case -121:
                        ERRORID = 568;
                        break;
                    case -116:
                        ERRORID = 567;
                        break;
                    case -115:
                        ERRORID = 566;
                        break;
                    case -113:
                        ERRORID = 565;
                        break;
                    case -112:
                        ERRORID = 564;
                        break;
                    case -111:
                        ERRORID = 563;
                        break;
                    case -106:
                        ERRORID = 562;
                        break;
                    case -105:
                        ERRORID = 561;
                        break;
                    case -104:
                        ERRORID = 560;
                        break;
                    case -103:
                        ERRORID = 559;
                        break;
                    case -102:
                        ERRORID = 558;
                        break;
                    case -46:
                        ERRORID = 557;
                        break;
                    case -45:
                        ERRORID = 556;
                        break;
                    case -42:
                        ERRORID = 555;
                        break;
                    case -41:
                        ERRORID = 554;
                        break;
                    case -40:
                        ERRORID = 553;
                        break;
                    case -6:
                        ERRORID = 576;
                        break;
                    case -5:
                        ERRORID = 575;
                        break;
                    case -4:
                        ERRORID = 574;
                        break;
                    case -3:
                        ERRORID = 552;
                        break;
                    case -2:
                        ERRORID = 551;
                        break;
                    case -1:
                        ERRORID = 550;
                        break;
                    case 1:
                        ERRORID = 577;
                        break;
                    case 2:
                        ERRORID = 578;
                        break;
                    case 3:
                        ERRORID = 579;
                        break;
                    case 4:
                        ERRORID = 580;
                        break;
                    default:
                        // Zero and any value not listed, such as 5 or -7, give no error.
                        ERRORID = 0;
                        break;
                }
            }

            BUSY = MXA_EXECUTECOMMAND_1.BUSY;
            // DONE also waits for the latched status, so a finished command whose data has not
            // been read yet is not reported as done.
            DONE = MXA_EXECUTECOMMAND_1.DONE && NSTATE == 1;
            // ERROR follows the mapped code or a fault reported by the executor itself.
            if (MXA_EXECUTECOMMAND_1.ERROR && ERRORID == 0) ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
            ERROR = MXA_EXECUTECOMMAND_1.ERROR || ERRORID > 0;
        }
    }
}
