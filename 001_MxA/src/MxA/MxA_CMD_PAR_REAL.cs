/*
 * Wraps a float array, 101 elements by default (indexes 0 to 100), behind an indexer.
 */
namespace MxA 
{
	using System;

	public class MXA_CMD_PAR_REAL
	{
		private float[] _var = new float[101];

		public float this[int i] { 
			get {return _var[i];} 
			set{ _var[i] = value;}}

		public void CopyFrom(MXA_CMD_PAR_REAL rhs)
		{
			// Copies as many elements as this instance holds, taken from the start of rhs.
			Array.Copy(rhs._var, _var, _var.Length);
		}

		public static implicit operator MXA_CMD_PAR_REAL(float[] ary)
		{
			MXA_CMD_PAR_REAL ret = new MXA_CMD_PAR_REAL();
			ret._var = ary;
			return ret;
		}

		public static implicit operator float[](MXA_CMD_PAR_REAL ary)
		{ 
			return ary._var; 
		}

	}
}
