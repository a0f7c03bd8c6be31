/*
 * Runs a two-step command exchange for one axis group, one step per OnCycle call, while EXECUTECMD
 * is held. The first MXA_EXECUTECOMMAND instance queues command 66 with the caller's BUFFERMODE,
 * writes TOOL as its parameter and records the assigned order ID. After that command is DONE, the
 * second instance sends command 67 directly, passing the order ID, and reads return element 9.
 * That value is mapped to one of six error IDs, and clearing EXECUTECMD resets the sequence.
 */
using MxA;

namespace MxA
{
public class KRC_LDDWRITELOAD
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
	/// Scope: I, O
	/// </summary>
	public short BUFFERMODE;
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
	/// Widened through GLOBAL.INT_TO_DINT into parameter slot 2 of the first command.
	/// </summary>
	public short TOOL;
	/// <summary>
	/// Step: 0 first command, 1 second command, 2 return data read, 9 failed; state 9 keeps both
	/// EXECUTE inputs false until EXECUTECMD drops.
	/// </summary>
	private short NSTATE;
	private short COPY_OF_NSTATE;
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
			// EXECUTE
			MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
			MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD && (NSTATE == 0);
			MXA_EXECUTECOMMAND_1.CMDID = 66;
			// Only this command takes the caller's BUFFERMODE; the second always uses 0 with
			// direct execution.
			MXA_EXECUTECOMMAND_1.BUFFERMODE = BUFFERMODE;
			MXA_EXECUTECOMMAND_1.COMMANDSIZE = (short)(1);
			MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = false;
			MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
			MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
			MXA_EXECUTECOMMAND_1.OnCycle();
			// Written only in the cycle the command asks for parameters while in state 0. Slot 2
			// carries TOOL here and is reused for the order ID by the second command.
			if(true == MXA_EXECUTECOMMAND_1.WRITECMDPAR && NSTATE == 0)
			{
				GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[2] = (int)GLOBAL.INT_TO_DINT(TOOL);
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
			MXA_EXECUTECOMMAND_2.CMDID = 67;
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
		// Each listed status has its own ERRORID, also posted to INTFBERRORID. A stored 5.0 gives
		// 581, while -5.0 or any other value gives 0. ERRORID is zeroed every cycle, so the
		// mapping holds only while NSTATE stays 2.
		if(NSTATE == 2)
		{
			NERR = GLOBAL.REAL_TO_INT(ERR_STATUS);
			if(NERR == -20)
			{
				ERRORID = 588;
				GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
			}
			else
			{
				if(NERR == -13)
				{
					ERRORID = 584;
					GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
				}
				else
				{
					if(NERR == -12)
					{
						ERRORID = 583;
						GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
					}
					else
					{
						if(NERR == -11)
						{
							ERRORID = 582;
							GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
						}
						else
						{
							if(NERR == -10)
							{
								ERRORID = 587;
								GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
							}
							else
							{
								if(NERR == 5)
								{
									ERRORID = 581;
									GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
								}
								else
								{
									ERRORID = 0;
								}
							}
						}
					}
				}
			}
		}
		// Errors from either command set ERROR earlier in the cycle, but this line recomputes it
		// from ERRORID alone.
		ERROR = ERRORID > 0;
	}

	private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
	private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_2 = new MXA_EXECUTECOMMAND();
}
}
