/*
 * Wraps a nine-element short array with indexing, element copying and implicit conversions in both
 * directions.
 */
namespace MxA
{
    public class MXA_IR_STATE
    {
        private short[] _var = new short[9];

	public short this[int i]
	{
		get { return _var[i]; }
		set { _var[i] = value; }
	}

        public void CopyFrom(MXA_IR_STATE rhs)
		{
			System.Array.Copy(rhs._var, _var, _var.Length);
		}

	/// <summary>
	/// Both conversions share the array rather than copying it, so writes through either view are
	/// visible in the other.
	/// </summary>
	public static implicit operator MXA_IR_STATE(short[] ary)
	{
	return new MXA_IR_STATE { _var = ary };
	}

	public static implicit operator short[] (MXA_IR_STATE ary)
	{
	return ary._var;
	}
    }
}
