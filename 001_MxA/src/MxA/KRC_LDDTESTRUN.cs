/*
 * Runs a two-step command exchange for one axis group, one step per OnCycle call, for as long as
 * EXECUTECMD is held. The first MXA_EXECUTECOMMAND instance queues command 62 and records the
 * order ID assigned when its parameters are written. Once that command is DONE, the second
 * instance sends command 63 directly with that order ID. Its return element 9 is then mapped to
 * ERRORID, and clearing EXECUTECMD resets the sequence.
 */
using MxA;

namespace MxA
{
public class KRC_LDDTESTRUN
{
	/// <summary>
	/// Scope: I, O
	/// </summary>
	public short AXISGROUPIDX;
	/// <summary>
	/// Scope: I, O
	/// </summary>
	public bool EXECUTECMD;
	/// <summary>
	/// Scope: O
	/// </summary>
	public bool BUSY { get; private set; }
	/// <summary>
	/// Scope: O
	/// </summary>
	public bool DONE { get; private set; }
	/// <summary>
	/// Scope: O
	/// </summary>
	public bool ERROR { get; private set; }
	/// <summary>
	/// Scope: O
	/// </summary>
	public int ERRORID { get; private set; }
	/// <summary>
	/// Sequence step: 0 sends the first command, 1 the second, 2 means return data was read, and 9
	/// means a command failed; 9 disables both commands until EXECUTECMD is cleared.
	/// </summary>
	private short NSTATE;
	private short NERR;
	private float ERR_STATUS;
	private int NORDERID;

	public void OnCycle()
	{
		// Initialization
		ERRORID = 0;

		// Operation
		if(AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
		{
			ERRORID = 506;
			ERROR = true;
			return;
		}

		if(!(EXECUTECMD))
		{
			ERRORID = 0;
		}

		// PRECOND
		if(EXECUTECMD)
		{
			// An OVERRIDE above 10 stops before either command runs and also posts 586 to the
			// group's INTFBERRORID.
			if(EXECUTECMD && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.OVERRIDE > 10)
			{
				ERRORID = 586;
				ERROR = true;
				GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
				return;
			}

			// EXECUTE
			MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
			MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD && (NSTATE == 0);
			MXA_EXECUTECOMMAND_1.CMDID = 62;
			MXA_EXECUTECOMMAND_1.BUFFERMODE = (short)(1);
			MXA_EXECUTECOMMAND_1.COMMANDSIZE = (short)(1);
			MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = false;
			MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
			MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
			MXA_EXECUTECOMMAND_1.OnCycle();
			if(true == MXA_EXECUTECOMMAND_1.WRITECMDPAR && NSTATE == 0)
			{
				NORDERID = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.ORDERID;
			}
			if(true == MXA_EXECUTECOMMAND_1.DONE && NSTATE == 0)
			{
				NSTATE = 1;
			}
			if(MXA_EXECUTECOMMAND_1.ERROR)
			{
				NSTATE = 9;
				ERROR = true;
				ERRORID = (int)MXA_EXECUTECOMMAND_1.ERRORID;
			}

			// INBUSY
			MXA_EXECUTECOMMAND_2.AXISGROUPIDX = AXISGROUPIDX;
			MXA_EXECUTECOMMAND_2.EXECUTE = EXECUTECMD && (NSTATE == 1 || NSTATE == 2);
			MXA_EXECUTECOMMAND_2.CMDID = 63;
			MXA_EXECUTECOMMAND_2.BUFFERMODE = (short)(0);
			MXA_EXECUTECOMMAND_2.COMMANDSIZE = (short)(1);
			MXA_EXECUTECOMMAND_2.ENABLEDIRECTEXE = true;
			MXA_EXECUTECOMMAND_2.ENABLEQUEUEEXE = false;
			MXA_EXECUTECOMMAND_2.IGNOREINIT = false;
			MXA_EXECUTECOMMAND_2.OnCycle();
			if(true == MXA_EXECUTECOMMAND_2.WRITECMDPAR && NSTATE == 1)
			{
				GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2] = (int)(NORDERID);
			}
			if(true == MXA_EXECUTECOMMAND_2.READCMDDATARET && NSTATE == 1)
			{
				ERR_STATUS = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[9];
				NSTATE = 2;
			}
			if(MXA_EXECUTECOMMAND_2.ERROR)
			{
				NSTATE = 9;
				ERROR = true;
				ERRORID = (int)MXA_EXECUTECOMMAND_2.ERRORID;
			}
		}
		else
		{
			// RESET
			NSTATE = 0;
			NORDERID = 0;
		}

		// Communication
		BUSY = MXA_EXECUTECOMMAND_1.BUSY || MXA_EXECUTECOMMAND_2.BUSY;
		DONE = MXA_EXECUTECOMMAND_2.DONE;
		// ERRORID is zeroed at the start of every cycle, so a mapped value lasts only while NSTATE
		// stays 2. A stored -7.0 becomes -7 and gives 585; an unlisted value gives 0.
		if(NSTATE == 2)
		{
			NERR = GLOBAL.REAL_TO_INT(ERR_STATUS);
			if(NERR == -7)
			{
				ERRORID = 585;
				GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
			}
			else
			{
				if(NERR == -4)
				{
					ERRORID = 574;
					GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
				}
				else
				{
					ERRORID = 0;
				}
			}
		}
		// Recomputed from ERRORID, so ERROR clears once ERRORID is back to 0.
		ERROR = ERRORID > 0;
	}

	private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
	private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_2 = new MXA_EXECUTECOMMAND();
}
}
