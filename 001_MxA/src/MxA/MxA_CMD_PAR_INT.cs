/*
 * Wraps an int array, 51 elements by default, behind an indexer.
 */
namespace MxA 
{
	using System;

	public class MXA_CMD_PAR_INT
	{
		private int[] _var = new int[51];

		public int this[int i] { 
			get {return _var[i];} 
			set{ _var[i] = value;}}

		public void CopyFrom(MXA_CMD_PAR_INT rhs)
		{
			Array.Copy(rhs._var, _var, _var.Length);
		}

		public static implicit operator MXA_CMD_PAR_INT(int[] ary)
		{
			MXA_CMD_PAR_INT ret = new MXA_CMD_PAR_INT();
			// The conversion shares the given array instead of copying it, so writes through
			// either side are seen by both.
			ret._var = ary;
			return ret;
		}

		public static implicit operator int[](MXA_CMD_PAR_INT ary)
		{ 
			return ary._var; 
		}

	}
}
