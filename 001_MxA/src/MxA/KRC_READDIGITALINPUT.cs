/*
 * Reads one digital input of a robot controller through a command executor. Each OnCycle call
 * checks the axis-group index and drives the executor with fixed settings for command 8. When the
 * executor asks, it writes the input number into the group's command parameters. When data is
 * ready, it copies the returned value back.
 */
namespace MxA
{
	public class KRC_READDIGITALINPUT
	{
		public short AXISGROUPIDX;
		public bool EXECUTECMD;
		public short NUMBER;

		public bool DONE { get; private set; }


		public bool VALUE { get; private set; }

		public bool ERROR { get; private set; }
		public int ERRORID { get; private set; }

		private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();


		public void OnCycle()
		{
			ERRORID = 0;
			// Valid groups are 1 through 5. Any other index reports error 506 without calling the
			// executor.
			if(AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
			{
				ERRORID = 506;
				ERROR = true;
				return;
			}

			MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
			MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
			MXA_EXECUTECOMMAND_1.CMDID = 8;
			MXA_EXECUTECOMMAND_1.BUFFERMODE = 0;
			MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
			MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
			MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = false;
			MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
			MXA_EXECUTECOMMAND_1.OnCycle();
			if(MXA_EXECUTECOMMAND_1.WRITECMDPAR)
			{
				// The input number goes into parameter slot 1, widened to a 32-bit integer.
				GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(NUMBER);
			}
			if(MXA_EXECUTECOMMAND_1.READCMDDATARET)
			{
				VALUE = GLOBAL.REAL_TO_BOOL(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1]);
			}
			DONE = MXA_EXECUTECOMMAND_1.DONE;
			ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
			ERROR = ERRORID > 0;
		}
	}
}
