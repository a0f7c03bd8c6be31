/*
 * Queues command 6 for one axis group, taking the interrupt number and buffer mode from the
 * caller. Each OnCycle call runs an MXA_EXECUTECOMMAND block and mirrors its status, without an
 * ACTIVE output.
 */
namespace MxA {
	public class KRC_ACTIVATEINTERRUPT {
		public short AXISGROUPIDX;
		public bool EXECUTECMD;
		public short INTERRUPT;
		public short BUFFERMODE;
		public bool BUSY {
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
			// An index outside 1 to 5 sets error 506 and returns, so no command is issued and the
			// other outputs stay as they were.
			if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5) {
				ERRORID = 506;
				ERROR = true;
				return;
			}
			ERRORID = 0;
			ERROR = false;
			MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
			MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
			MXA_EXECUTECOMMAND_1.CMDID = 6;
			MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
			MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
			MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = false;
			MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
			MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
			MXA_EXECUTECOMMAND_1.OnCycle();
			bool flag = MXA_EXECUTECOMMAND_1.WRITECMDPAR;
			// The interrupt number is written to parameter slot 1 of the shared command record
			// only when the inner block asks for parameters via WRITECMDPAR.
			if (flag) {
				GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(INTERRUPT);
			}
			BUSY = MXA_EXECUTECOMMAND_1.BUSY;
			DONE = MXA_EXECUTECOMMAND_1.DONE;
			ABORTED = MXA_EXECUTECOMMAND_1.ABORTED;
			ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
			ERROR = (ERRORID > 0);
		}
	}
}
