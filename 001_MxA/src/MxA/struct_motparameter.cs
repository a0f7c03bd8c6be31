using CalriBex;
namespace MxA
{
	//----------------
	// AXIS BOX
	//----------------
	public class AXBOX
	{
		public float A1_N;
		public float A2_N;
		public float A3_N;
		public float A4_N;
		public float A5_N;
		public float A6_N;
		public float A1_P;
		public float A2_P;
		public float A3_P;
		public float A4_P;
		public float A5_P;
		public float A6_P;
		public float E1_N;
		public float E2_N;
		public float E3_N;
		public float E4_N;
		public float E5_N;
		public float E6_N;
		public float E1_P;
		public float E2_P;
		public float E3_P;
		public float E4_P;
		public float E5_P;
		public float E6_P;

		/// <summary>
		/// Copies all 24 fields one by one; a field added to the class is only copied if it is
		/// added here too.
		/// </summary>
		public void CopyFrom(AXBOX rhs)
		{
			A1_N = rhs.A1_N;
			A2_N = rhs.A2_N;
			A3_N = rhs.A3_N;
			A4_N = rhs.A4_N;
			A5_N = rhs.A5_N;
			A6_N = rhs.A6_N;

			A1_P = rhs.A1_P;
			A2_P = rhs.A2_P;
			A3_P = rhs.A3_P;
			A4_P = rhs.A4_P;
			A5_P = rhs.A5_P;
			A6_P = rhs.A6_P;

			E1_N = rhs.E1_N;
			E2_N = rhs.E2_N;
			E3_N = rhs.E3_N;
			E4_N = rhs.E4_N;
			E5_N = rhs.E5_N;
			E6_N = rhs.E6_N;

			E1_P = rhs.E1_P;
			E2_P = rhs.E2_P;
			E3_P = rhs.E3_P;
			E4_P = rhs.E4_P;
			E5_P = rhs.E5_P;
			E6_P = rhs.E6_P;
		}
	}
	//----------------
	// AXIS_GROUP_REF
	//----------------
	public class AXIS_GROUP_REF
	{
		/// <summary>
		/// Setters copy into the existing object instead of replacing it, so references taken
		/// earlier from the getter stay valid.
		/// </summary>
		public MXA_COMMAND COMMAND
		{
			get { return _COMMAND; }
			set { _COMMAND.CopyFrom(value); }
		}
		private MXA_COMMAND _COMMAND = new MXA_COMMAND();
		public MXA_COMMAND_STATUS CMDSTATE
		{
			get { return _CMDSTATE; }
			set { _CMDSTATE.CopyFrom(value); }
		}
		private MXA_COMMAND_STATUS _CMDSTATE = new MXA_COMMAND_STATUS();
		public MXA_AUTEXT_CONTROL AUTEXTCONTROL
		{
			get { return _AUTEXTCONTROL; }
			set { _AUTEXTCONTROL.CopyFrom(value); }
		}
		private MXA_AUTEXT_CONTROL _AUTEXTCONTROL = new MXA_AUTEXT_CONTROL();
		public MXA_AUTEXT_STATE AUTEXTSTATE
		{
			get { return _AUTEXTSTATE; }
			set { _AUTEXTSTATE.CopyFrom(value); }
		}
		private MXA_AUTEXT_STATE _AUTEXTSTATE = new MXA_AUTEXT_STATE();

		public MXA_KRC_STATE KRCSTATE
		{
			get { return _KRCSTATE; }
			set { _KRCSTATE.CopyFrom(value); }
		}
		private MXA_KRC_STATE _KRCSTATE = new MXA_KRC_STATE();

		public MXA_KRC_CONTROL KRCCONTROL
		{
			get { return _KRCCONTROL; }
			set { _KRCCONTROL.CopyFrom(value); }
		}
		private MXA_KRC_CONTROL _KRCCONTROL = new MXA_KRC_CONTROL();

		public MXA_JOGADVANCED JOG_ADVANCED
		{
			get { return _JOG_ADVANCED; }
			set { _JOG_ADVANCED.CopyFrom(value); }
		}
		private MXA_JOGADVANCED _JOG_ADVANCED = new MXA_JOGADVANCED();

		public bool INITIALIZED;
		public bool ONLINE;
		public int LASTORDERID;
		public bool READAXISGROUPINIT;
		public bool READDONE;
		public int INTERRORID;
		public int INTFBERRORID;
		public int HEARTBEATTO;
		public int PLC_MAJOR;
		public int PLC_MINOR;
		public float DEF_VEL_CP;
		public float DEF_ACC_CP;

		/// <summary>
		/// Nested objects are copied into the existing instances, keeping references to them valid.
		/// </summary>
		public void CopyFrom(AXIS_GROUP_REF rhs)
		{
			INITIALIZED = rhs.INITIALIZED;
			ONLINE = rhs.ONLINE;
			LASTORDERID = rhs.LASTORDERID;
			READAXISGROUPINIT = rhs.READAXISGROUPINIT;
			READDONE = rhs.READDONE;
			INTERRORID = rhs.INTERRORID;
			INTFBERRORID = rhs.INTFBERRORID;
			HEARTBEATTO = rhs.HEARTBEATTO;
			PLC_MAJOR = rhs.PLC_MAJOR;
			PLC_MINOR = rhs.PLC_MINOR;
			DEF_VEL_CP = rhs.DEF_VEL_CP;
			DEF_ACC_CP = rhs.DEF_ACC_CP;

			COMMAND.CopyFrom(rhs.COMMAND);
			CMDSTATE.CopyFrom(rhs.CMDSTATE);
			AUTEXTCONTROL.CopyFrom(rhs.AUTEXTCONTROL);
			AUTEXTSTATE.CopyFrom(rhs.AUTEXTSTATE);
			KRCSTATE.CopyFrom(rhs.KRCSTATE);
			KRCCONTROL.CopyFrom(rhs.KRCCONTROL);
			JOG_ADVANCED.CopyFrom(rhs.JOG_ADVANCED);
		}
	}
	public class AXIS_GROUP_REF_ARR
	{
		/// <summary>
		/// Valid indices are 0 to 5 by default; the setter copies into the slot's existing object.
		/// </summary>
		public AXIS_GROUP_REF this[int i]
		{
			get { return _var[i]; }
			set { _var[i].CopyFrom(value); }
		}
		/// <summary>
		/// The constructor fills every slot, so an index read never returns null.
		/// </summary>
		private AXIS_GROUP_REF[] _var = new AXIS_GROUP_REF[6];

		public AXIS_GROUP_REF_ARR()
		{
			for (int i = 0; i < _var.Length; ++i)
			{
				_var[i] = new AXIS_GROUP_REF();
			}
		}

		public void CopyFrom(AXIS_GROUP_REF_ARR rhs)
		{
			// Runs over this object's length; rhs must hold at least as many slots, or rhs[i]
			// throws.
			for (int i = 0; i < _var.Length; ++i)
			{
				_var[i].CopyFrom(rhs[i]);
			}
		}

		/// <summary>
		/// Wraps the given array itself, not a copy, so its length and contents become this
		/// object's.
		/// </summary>
		public static implicit operator AXIS_GROUP_REF_ARR(AXIS_GROUP_REF[] ary)
		{
			return new AXIS_GROUP_REF_ARR() { _var = ary };
		}
		/// <summary>
		/// Returns the internal array, so writes through it change this object.
		/// </summary>
		public static implicit operator AXIS_GROUP_REF[](AXIS_GROUP_REF_ARR ary)
		{
			return ary._var;
		}

	}

	public class AXIS_VEL
	{
		public short this[int i]
		{
			get { return _var[i]; }
			set { _var[i] = value; }
		}
		/// <summary>
		/// 13 entries by default, indices 0 to 12.
		/// </summary>
		private short[] _var = new short[13];

		public void CopyFrom(AXIS_VEL rhs)
		{
			// Copies this object's length; a shorter rhs array makes Array.Copy throw
			// ArgumentException.
			System.Array.Copy(rhs._var, _var, _var.Length);
		}

		/// <summary>
		/// Wraps the array itself, so its length replaces the default of 13.
		/// </summary>
		public static implicit operator AXIS_VEL(short[] ary)
		{
			return new AXIS_VEL() { _var = ary };
		}
		public static implicit operator short[] (AXIS_VEL ary)
		{
			return ary._var;
		}

	}

}
