/*
 * Queues an abort (command id 2, buffer mode 1) for one axis group through an MXA_EXECUTECOMMAND
 * block and copies its status into this block's outputs, which change only when OnCycle runs.
 */
namespace MxA {
	public class KRC_ABORT {
		public short AXISGROUPIDX;
		public bool EXECUTECMD;
		public bool BUSY {
			get;
			private set;
		}

		public bool DONE {
			get;
			private set;
		}

		public bool ERROR {
			get;
			private set;
		}

		public bool ACTIVE {
			get;
			private set;
		}

		public int ERRORID {
			get;
			private set;
		}

		private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
		public void OnCycle() {
			// An index outside 1 to 5 sets error 506 and returns before the inner command runs, so
			// BUSY, DONE and ACTIVE keep their previous values.
			if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5) {
				ERRORID = 506;
				ERROR = true;
				return;
			}
			ERRORID = 0;
			ERROR = false;
			MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
			MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
			MXA_EXECUTECOMMAND_1.CMDID = 2;
			MXA_EXECUTECOMMAND_1.BUFFERMODE = 1;
			MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
			MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = false;
			MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
			MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
			MXA_EXECUTECOMMAND_1.OnCycle();
			BUSY = MXA_EXECUTECOMMAND_1.BUSY;
			ACTIVE = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.ABORTACTIVE;
			// An aborted inner command also counts as done, while ACTIVE comes from the group's
			// shared state, not from the inner command.
			DONE = MXA_EXECUTECOMMAND_1.DONE || MXA_EXECUTECOMMAND_1.ABORTED;
			ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
			ERROR = (ERRORID > 0);
		}
	}
}
