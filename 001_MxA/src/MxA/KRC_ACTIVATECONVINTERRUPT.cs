/*
 * Queues command 46 for one axis group with a caller-chosen buffer mode and hands the conveyor
 * number over as its parameter. Each OnCycle call runs an MXA_EXECUTECOMMAND block and copies its
 * status into this block's outputs.
 */
namespace MxA {
	public class KRC_ACTIVATECONVINTERRUPT {
		public short AXISGROUPIDX;
		public bool EXECUTECMD;
		public short CONVEYORNUMBER;
		public short BUFFERMODE;
		public bool BUSY {
			get;
			private set;
		}

		public bool ACTIVE {
			get;
			private set;
		}

		public bool DONE {
			get;
			private set;
		}

		public bool ABORTED {
			get;
			private set;
		}

		public bool ERROR {
			get;
			private set;
		}

		public int ERRORID {
			get;
			private set;
		}

		private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
		public void OnCycle() {
			// Group indices outside 1 to 5 give error 506 and skip the inner command for this
			// cycle, leaving earlier status outputs unchanged.
			if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5) {
				ERRORID = 506;
				ERROR = true;
				return;
			}
			ERRORID = 0;
			ERROR = false;
			MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
			MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
			MXA_EXECUTECOMMAND_1.CMDID = 46;
			MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
			MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
			MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = false;
			MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
			// IGNOREINIT is true here, unlike the abort and interrupt blocks beside it.
			MXA_EXECUTECOMMAND_1.IGNOREINIT = true;
			MXA_EXECUTECOMMAND_1.OnCycle();
			bool flag = MXA_EXECUTECOMMAND_1.WRITECMDPAR;
			// The conveyor number goes into parameter slot 1 of the group's shared command record,
			// via GLOBAL.INT_TO_DINT, only on cycles where the inner block raises WRITECMDPAR.
			if (flag) {
				GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(CONVEYORNUMBER);
			}
			BUSY = MXA_EXECUTECOMMAND_1.BUSY;
			ACTIVE = MXA_EXECUTECOMMAND_1.ACTIVE;
			DONE = MXA_EXECUTECOMMAND_1.DONE;
			ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
			ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
			ERROR = (ERRORID > 0);
		}
	}
}
