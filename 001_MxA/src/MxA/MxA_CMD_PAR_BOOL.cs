/*
 * Wraps a bool array, 51 elements by default, behind an indexer with conversions to and from
 * bool[].
 */
namespace MxA 
{
	using System;

	public class MXA_CMD_PAR_BOOL
	{
		private bool[] _var = new bool[51];

		public bool this[int i] { 
			get {return _var[i];} 
			set{ _var[i] = value;}}

		public void CopyFrom(MXA_CMD_PAR_BOOL rhs)
		{
			// Copies this instance's length; a shorter source array throws ArgumentException.
			Array.Copy(rhs._var, _var, _var.Length);
		}

		public static implicit operator MXA_CMD_PAR_BOOL(bool[] ary)
		{
			MXA_CMD_PAR_BOOL ret = new MXA_CMD_PAR_BOOL();
			ret._var = ary;
			return ret;
		}

		public static implicit operator bool[](MXA_CMD_PAR_BOOL ary)
		{ 
			return ary._var; 
		}

	}
}
