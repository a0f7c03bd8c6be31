/*
 * Runs one jog step for an axis group on every call, so OnCycle is meant to be called repeatedly.
 * It checks the group index, conflicting direction buttons and the move type, then drives an
 * internal KRC_MOVE instance with fixed parameters and a KRC_ABORT instance. The abort command is
 * latched whenever the move type, base, tool or interpolation mode differs from the previous full
 * cycle. The pressed button is encoded as a state number and published, together with the
 * jog-enable flag, to the group's entry in GLOBAL.KRC_AXISGROUPREFARR. The previous-cycle values
 * are stored only at the end of a call, so the early error returns skip that bookkeeping.
 */
namespace MxA
{
	public class KRC_JOGADVANCED
	{
		/*
		* Set input
		*/
		
		public short AXISGROUPIDX;
		public short MOVETYPE;
		public short VELOCITY;
		public short ACCELERATION;
		public COORDSYS COORDINATESYSTEM
		{
			get
			{
				return _COORDINATESYSTEM;
			}
			set
			{
				_COORDINATESYSTEM.CopyFrom(value);
			}
		}
		/// <summary>
		/// Backing field. The setter calls CopyFrom on this existing instance instead of replacing
		/// it, so the reference returned by the getter stays the same object.
		/// </summary>
		public COORDSYS _COORDINATESYSTEM = new COORDSYS();
		/// <summary>
		/// Jog enable: the move command is only executed while this is true, and BUSY only changes
		/// while it is true.
		/// </summary>
		public bool JOGADVANCED;
		/// <summary>
		/// Each _P/_M pair is the plus and minus button of one axis. Having both of a pair true at
		/// once is rejected with error 548.
		/// </summary>
		public bool B_A1_JA_P;
		public bool B_A1_JA_M;
		public bool B_A2_JA_P;
		public bool B_A2_JA_M;
		public bool B_A3_JA_P;
		public bool B_A3_JA_M;
		public bool B_A4_JA_P;
		public bool B_A4_JA_M;
		public bool B_A5_JA_P;
		public bool B_A5_JA_M;
		public bool B_A6_JA_P;
		public bool B_A6_JA_M;
		public bool B_E1_JA_P;
		public bool B_E1_JA_M;
		public bool B_E2_JA_P;
		public bool B_E2_JA_M;
		public bool B_E3_JA_P;
		public bool B_E3_JA_M;
		public bool B_E4_JA_P;
		public bool B_E4_JA_M;
		public bool B_E5_JA_P;
		public bool B_E5_JA_M;
		public bool B_E6_JA_P;
		public bool B_E6_JA_M;
		public bool B_X_JA_P;
		public bool B_X_JA_M;
		public bool B_Y_JA_P;
		public bool B_Y_JA_M;
		public bool B_Z_JA_P;
		public bool B_Z_JA_M;
		public bool B_A_JA_P;
		public bool B_A_JA_M;
		public bool B_B_JA_P;
		public bool B_B_JA_M;
		public bool B_C_JA_P;
		public bool B_C_JA_M;
		
		/*
		* Get output
		*/
		
		public bool BUSY { get; private set; }
		public bool ACTIVE { get; private set; }
		public bool ERROR { get; private set; }
		public int ERRORID { get; private set; }
		private int JA_STATE_VAL;
		
		/*
		* Internal variables
		*/
		
		private short M_MOVETYPE;
		/// <summary>
		/// Latched true by any detected change and cleared only once the abort block reports DONE
		/// or ERROR. While it is set, the move command is held off.
		/// </summary>
		private bool M_EXECUTEABORT;
		private KRC_MOVE KRC_MOVE_1 = new KRC_MOVE();
		private KRC_ABORT KRC_ABORT_1 = new KRC_ABORT();
		private E6POS M_POSITION
		{
			get
			{
				return _M_POSITION;
			}
			set
			{
				_M_POSITION.CopyFrom(value);
			}
		}
		private E6POS _M_POSITION = new E6POS();
		private E6AXIS M_AXISPOSITION
		{
			get
			{
				return _M_AXISPOSITION;
			}
			set
			{
				_M_AXISPOSITION.CopyFrom(value);
			}
		}
		private E6AXIS _M_AXISPOSITION = new E6AXIS();
		private bool JA_ButtonActive;
		private bool JA_ButtonChanged;
		private bool JA_ButtonLast;
		private COORDSYS JA_CoordSysActive
		{
			get
			{
				return _JA_CoordSysActive;
			}
			set
			{
				_JA_CoordSysActive.CopyFrom(value);
			}
		}
		private COORDSYS _JA_CoordSysActive = new COORDSYS();
		private COORDSYS JA_CoordSysLast
		{
			get
			{
				return _JA_CoordSysLast;
			}
			set
			{
				_JA_CoordSysLast.CopyFrom(value);
			}
		}
		private COORDSYS _JA_CoordSysLast = new COORDSYS();
		private int JA_MoveTypeActive;
		private int JA_MoveTypeLast;
		private bool JA_MoveTypeChanged;
		private bool JA_BaseChanged;
		private bool JA_ToolChanged;
		private bool JA_IpoChanged;
		
		public void OnCycle()
		{
			// Only ERRORID is reset here. ERROR is recomputed later from the move block, so the
			// early returns below leave ERROR true.
			ERRORID = 0;
			
			// Valid indices are 1 to 5, and this check runs before any GLOBAL array access. For
			// example, AXISGROUPIDX 0 returns with error 506.
			if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
			{
				ERRORID = 506;
				ERROR = true;
				return;
			}
			
			// Conflicting directions, for example B_X_JA_P and B_X_JA_M together, give error 548,
			// which is also stored in the group's shared INTFBERRORID.
			if ((B_A1_JA_P && B_A1_JA_M) || (B_A2_JA_P && B_A2_JA_M) || (B_A3_JA_P && B_A3_JA_M) || (B_A4_JA_P && B_A4_JA_M) ||
				(B_A5_JA_P && B_A5_JA_M) || (B_A6_JA_P && B_A6_JA_M) || (B_E1_JA_P && B_E1_JA_M) || (B_E2_JA_P && B_E2_JA_M) ||
				(B_E3_JA_P && B_E3_JA_M) || (B_E4_JA_P && B_E4_JA_M) || (B_E5_JA_P && B_E5_JA_M) || (B_E6_JA_P && B_E6_JA_M) ||
				(B_X_JA_P && B_X_JA_M) || (B_Y_JA_P && B_Y_JA_M) || (B_Z_JA_P && B_Z_JA_M) || (B_A_JA_P && B_A_JA_M) ||
				(B_B_JA_P && B_B_JA_M) || (B_C_JA_P && B_C_JA_M))
			{
				ERRORID = 548;
				GLOBAL.KRC_AXISGROUPREFARR[(int)AXISGROUPIDX].INTFBERRORID = ERRORID;
				ERROR = true;
				return;
			}
			
			// User move type 1 maps to move type 20 and 2 maps to 21. Any other value returns with
			// error 590. JA_MoveTypeActive keeps the user value for change detection.
			if (MOVETYPE == 1)
			{
				M_MOVETYPE = 20;
				JA_MoveTypeActive = 1;
			}
			else if (MOVETYPE == 2)
			{
				M_MOVETYPE = 21;
				JA_MoveTypeActive = 2;
			}
			else
			{
				ERRORID = 590;
				ERROR = true;
				return;
			}
			
			// Compared with the previous full cycle. On the first call JA_MoveTypeLast is 0, so
			// MOVETYPE 1 gives 1 != 0, and the abort is latched once.
			JA_MoveTypeChanged = (JA_MoveTypeActive != JA_MoveTypeLast);
			if (JA_MoveTypeChanged)
				M_EXECUTEABORT = true;
			
			// Only BASE, TOOL and IPO_MODE are tracked, each copied and compared field by field
			// against the previous cycle.
			JA_CoordSysActive.BASE = COORDINATESYSTEM.BASE;
			JA_BaseChanged = (JA_CoordSysLast.BASE != JA_CoordSysActive.BASE);
			if (JA_BaseChanged)
				M_EXECUTEABORT = true;
			
			JA_CoordSysActive.TOOL = COORDINATESYSTEM.TOOL;
			JA_ToolChanged = (JA_CoordSysLast.TOOL != JA_CoordSysActive.TOOL);
			if (JA_ToolChanged)
				M_EXECUTEABORT = true;
			
			JA_CoordSysActive.IPO_MODE = COORDINATESYSTEM.IPO_MODE;
			JA_IpoChanged = (JA_CoordSysLast.IPO_MODE != JA_CoordSysActive.IPO_MODE);
			if (JA_IpoChanged)
				M_EXECUTEABORT = true;
			
			if (JOGADVANCED)
			{
				JA_ButtonActive = (B_A1_JA_P || B_A1_JA_M || B_A2_JA_P || B_A2_JA_M || B_A3_JA_P || B_A3_JA_M || B_A4_JA_P || B_A4_JA_M || B_A5_JA_P || B_A5_JA_M || B_A6_JA_P ||
								   B_A6_JA_M || B_E1_JA_P || B_E1_JA_M || B_E2_JA_P || B_E2_JA_M || B_E3_JA_P || B_E3_JA_M || B_E4_JA_P || B_E4_JA_M || B_E5_JA_P || B_E5_JA_M ||
								   B_E6_JA_P || B_E6_JA_M || B_X_JA_P || B_X_JA_M || B_Y_JA_P || B_Y_JA_M || B_Z_JA_P || B_Z_JA_M || B_A_JA_P || B_A_JA_M || B_B_JA_P || B_B_JA_M ||
								   B_C_JA_P || B_C_JA_M);
				
				if (JA_ButtonActive)
				{
					// Later assignments overwrite earlier ones, so with several buttons held the
					// last matching line wins. For example, B_A1_JA_P with B_X_JA_M gives 1, then
					// 26, so the result is 26. Plus buttons get odd numbers and minus buttons even
					// ones, in the order A1 to A6, E1 to E6, X, Y, Z, A, B, C.
					JA_STATE_VAL = (B_A1_JA_P ? 1 : JA_STATE_VAL);
					JA_STATE_VAL = (B_A1_JA_M ? 2 : JA_STATE_VAL);
					JA_STATE_VAL = (B_A2_JA_P ? 3 : JA_STATE_VAL);
					JA_STATE_VAL = (B_A2_JA_M ? 4 : JA_STATE_VAL);
					JA_STATE_VAL = (B_A3_JA_P ? 5 : JA_STATE_VAL);
					JA_STATE_VAL = (B_A3_JA_M ? 6 : JA_STATE_VAL);
					JA_STATE_VAL = (B_A4_JA_P ? 7 : JA_STATE_VAL);
					JA_STATE_VAL = (B_A4_JA_M ? 8 : JA_STATE_VAL);
					JA_STATE_VAL = (B_A5_JA_P ? 9 : JA_STATE_VAL);
					JA_STATE_VAL = (B_A5_JA_M ? 10 : JA_STATE_VAL);
					JA_STATE_VAL = (B_A6_JA_P ? 11 : JA_STATE_VAL);
					JA_STATE_VAL = (B_A6_JA_M ? 12 : JA_STATE_VAL);
					JA_STATE_VAL = (B_E1_JA_P ? 13 : JA_STATE_VAL);
					JA_STATE_VAL = (B_E1_JA_M ? 14 : JA_STATE_VAL);
					JA_STATE_VAL = (B_E2_JA_P ? 15 : JA_STATE_VAL);
					JA_STATE_VAL = (B_E2_JA_M ? 16 : JA_STATE_VAL);
					JA_STATE_VAL = (B_E3_JA_P ? 17 : JA_STATE_VAL);
					JA_STATE_VAL = (B_E3_JA_M ? 18 : JA_STATE_VAL);
					JA_STATE_VAL = (B_E4_JA_P ? 19 : JA_STATE_VAL);
					JA_STATE_VAL = (B_E4_JA_M ? 20 : JA_STATE_VAL);
					JA_STATE_VAL = (B_E5_JA_P ? 21 : JA_STATE_VAL);
					JA_STATE_VAL = (B_E5_JA_M ? 22 : JA_STATE_VAL);
					JA_STATE_VAL = (B_E6_JA_P ? 23 : JA_STATE_VAL);
					JA_STATE_VAL = (B_E6_JA_M ? 24 : JA_STATE_VAL);
					JA_STATE_VAL = (B_X_JA_P ? 25 : JA_STATE_VAL);
					JA_STATE_VAL = (B_X_JA_M ? 26 : JA_STATE_VAL);
					JA_STATE_VAL = (B_Y_JA_P ? 27 : JA_STATE_VAL);
					JA_STATE_VAL = (B_Y_JA_M ? 28 : JA_STATE_VAL);
					JA_STATE_VAL = (B_Z_JA_P ? 29 : JA_STATE_VAL);
					JA_STATE_VAL = (B_Z_JA_M ? 30 : JA_STATE_VAL);
					JA_STATE_VAL = (B_A_JA_P ? 31 : JA_STATE_VAL);
					JA_STATE_VAL = (B_A_JA_M ? 32 : JA_STATE_VAL);
					JA_STATE_VAL = (B_B_JA_P ? 33 : JA_STATE_VAL);
					JA_STATE_VAL = (B_B_JA_M ? 34 : JA_STATE_VAL);
					JA_STATE_VAL = (B_C_JA_P ? 35 : JA_STATE_VAL);
					JA_STATE_VAL = (B_C_JA_M ? 36 : JA_STATE_VAL);
				}
				else
					JA_STATE_VAL = 0;
				
				GLOBAL.KRC_AXISGROUPREFARR[(int)AXISGROUPIDX].JOG_ADVANCED.JOG_AD_STATE_VAL = JA_STATE_VAL;
				
				// Edge detection on the combined button flag. When all buttons are released, the
				// published state is set to 0 again.
				JA_ButtonChanged = (JA_ButtonLast != JA_ButtonActive);
				JA_ButtonLast = JA_ButtonActive;
				
				if (JA_ButtonChanged && !JA_ButtonActive)
				{
					JA_STATE_VAL = 0;
					GLOBAL.KRC_AXISGROUPREFARR[(int)AXISGROUPIDX].JOG_ADVANCED.JOG_AD_STATE_VAL = JA_STATE_VAL;
				}
			}
			
			// Written even when JOGADVANCED is false, so disabling jog also publishes false.
			GLOBAL.KRC_AXISGROUPREFARR[(int)AXISGROUPIDX].JOG_ADVANCED.JOG_AD_ACTIVE = JOGADVANCED;
			
			KRC_MOVE_1.AXISGROUPIDX = AXISGROUPIDX;
			KRC_MOVE_1.CMDID = 1;
			// The move runs only with jog enabled, no error and no pending abort.
			KRC_MOVE_1.EXECUTECMD = (JOGADVANCED && ERRORID == 0 && !M_EXECUTEABORT);
			KRC_MOVE_1.MOVETYPE = M_MOVETYPE;
			KRC_MOVE_1.POSITION = M_POSITION;
			KRC_MOVE_1.AXISPOSITION = M_AXISPOSITION;
			KRC_MOVE_1.VELOCITY = VELOCITY;
			KRC_MOVE_1.ACCELERATION = ACCELERATION;
			KRC_MOVE_1.COORDINATESYSTEM = COORDINATESYSTEM;
			// Fixed move settings: command id 1, ORITYPE 0, X to C and E1 to E6 marked valid, S
			// and T not valid, buffer mode 1.
			KRC_MOVE_1.ORITYPE = 0;
			KRC_MOVE_1.POSVALIDX = true;
			KRC_MOVE_1.POSVALIDY = true;
			KRC_MOVE_1.POSVALIDZ = true;
			KRC_MOVE_1.POSVALIDA = true;
			KRC_MOVE_1.POSVALIDB = true;
			KRC_MOVE_1.POSVALIDC = true;
			KRC_MOVE_1.POSVALIDE1 = true;
			KRC_MOVE_1.POSVALIDE2 = true;
			KRC_MOVE_1.POSVALIDE3 = true;
			KRC_MOVE_1.POSVALIDE4 = true;
			KRC_MOVE_1.POSVALIDE5 = true;
			KRC_MOVE_1.POSVALIDE6 = true;
			KRC_MOVE_1.POSVALIDS = false;
			KRC_MOVE_1.POSVALIDT = false;
			KRC_MOVE_1.BUFFERMODE = 1;
			KRC_MOVE_1.OnCycle();
			
			// Taken from the move block, then possibly replaced below by an abort error and by the
			// group's PRO_MOVE flag.
			ACTIVE = KRC_MOVE_1.ACTIVE;
			ERRORID = KRC_MOVE_1.ERRORID;
			ERROR = (ERRORID > 0);

			KRC_ABORT_1.AXISGROUPIDX = AXISGROUPIDX;
			KRC_ABORT_1.EXECUTECMD = M_EXECUTEABORT;
			KRC_ABORT_1.OnCycle();

			// Releasing the latch lets the move command execute again on the next cycle, provided
			// nothing else changed.
			if (KRC_ABORT_1.ERROR || KRC_ABORT_1.DONE)
				M_EXECUTEABORT = false;
			
			// The abort block's ERRORID overwrites the move's ERRORID only when the abort block
			// reports one, and ERROR is then set to match it.
			if (KRC_ABORT_1.ERRORID > 0)
			{
				ERRORID = KRC_ABORT_1.ERRORID;
				ERROR = true;
			}
			
			// When JOGADVANCED is false, neither branch runs, so BUSY keeps its last value.
			if (JOGADVANCED && !KRC_MOVE_1.ABORTED)
				BUSY = true;
			else if (JOGADVANCED && KRC_MOVE_1.ABORTED)
				BUSY = false;
			
			// The MOVETYPE test always holds here, because other values returned earlier. While
			// busy, ACTIVE is taken from the group's AUTEXTSTATE.PRO_MOVE.
			if (JOGADVANCED && (MOVETYPE == 1 || MOVETYPE == 2) && BUSY)
				ACTIVE = GLOBAL.KRC_AXISGROUPREFARR[(int)AXISGROUPIDX].AUTEXTSTATE.PRO_MOVE;
			
			// Saved only at the end of a full cycle. If an earlier cycle returned with an error, a
			// change made then is still detected by the next cycle that gets this far.
			JA_MoveTypeLast = JA_MoveTypeActive;
			JA_CoordSysLast.BASE = JA_CoordSysActive.BASE;
			JA_CoordSysLast.TOOL = JA_CoordSysActive.TOOL;
			JA_CoordSysLast.IPO_MODE = JA_CoordSysActive.IPO_MODE;
		}
	}
}
