/*
 * Wraps a float array, 13 elements by default, behind an indexer.
 */
namespace MxA 
{
	using System;

	public class MXA_CMD_DATA_RET
	{
		private float[] _var = new float[13];

		public float this[int i] { 
			get {return _var[i];} 
			set{ _var[i] = value;}}

		public void CopyFrom(MXA_CMD_DATA_RET rhs)
		{
			Array.Copy(rhs._var, _var, _var.Length);
		}

		public static implicit operator MXA_CMD_DATA_RET(float[] ary)
		{
			MXA_CMD_DATA_RET ret = new MXA_CMD_DATA_RET();
			// Adopts the given array itself, so both sides share it and its length need not be 13.
			ret._var = ary;
			return ret;
		}

		public static implicit operator float[](MXA_CMD_DATA_RET ary)
		{ 
			return ary._var; 
		}

	}
}
