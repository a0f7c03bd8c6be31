/*
 * Each cycle, this passes an axis-group command request to an MXA_EXECUTECOMMAND instance, writes
 * the conveyor and piece numbers into that group's shared command parameters when asked, and
 * copies the status back out.
 */
namespace MxA
{
 public class KRC_CONVDELWPS
 {
 // IN
 public short AXISGROUPIDX;
 public bool EXECUTECMD;
 public short CONVEYORNUMBER;
 public short PIECENUMBER;
 // OUT
 public bool BUSY { get; private set; }
 public bool ACTIVE { get; private set; }
 public bool DONE { get; private set; }
 public bool ABORTED { get; private set; }
 public bool ERROR { get; private set; }
 public int ERRORID { get; private set; }
 // INTERNAL
 MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
 public void OnCyle()
 {
 // Only indices 1 to 5 run the command; any other value reports error 506 and leaves the status
 // outputs at their last values.
 if ((AXISGROUPIDX >= 1) && !(AXISGROUPIDX > 5))
 {
 ERRORID = 0;
 ERROR = false;
 MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
 MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
 MXA_EXECUTECOMMAND_1.CMDID = 69;
 MXA_EXECUTECOMMAND_1.BUFFERMODE = 0;
 MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
 MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
 MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
 MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
 MXA_EXECUTECOMMAND_1.OnCycle();
 var WRITECMDPAR = MXA_EXECUTECOMMAND_1.WRITECMDPAR;
 // Parameters are written into the shared group command block only in the cycle where the
 // command asks for them.
 if (WRITECMDPAR)
 {
 GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(CONVEYORNUMBER);
 GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2] = GLOBAL.INT_TO_DINT(PIECENUMBER);
 }
 BUSY = MXA_EXECUTECOMMAND_1.BUSY;
 ACTIVE = MXA_EXECUTECOMMAND_1.ACTIVE;
 DONE = MXA_EXECUTECOMMAND_1.DONE;
 ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
 ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
 // ERROR is set from the code, so any positive ERRORID sets it.
 ERROR = ERRORID > 0;
 }
 else
 {
 ERRORID = 506;
 ERROR = true;
 }
 }
 }
}
