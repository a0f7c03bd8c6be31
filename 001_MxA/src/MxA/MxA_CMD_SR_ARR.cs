/*
 * Keeps 11 MXA_CMD_STATE_RET entries created in the constructor; the indexer setter and CopyFrom
 * copy values into those entries instead of replacing them.
 */
namespace MxA 
{

	public class MXA_CMD_SR_ARR
	{
		private MXA_CMD_STATE_RET[] _var = new MXA_CMD_STATE_RET[11];

		public MXA_CMD_STATE_RET this[int i] { 
			get {return _var[i];} 
			set{ _var[i].CopyFrom(value);}}

		public MXA_CMD_SR_ARR()
		{
			for(int i=0; i< _var.Length; i++)
			{
				_var[i] = new MXA_CMD_STATE_RET();
			}
		}

		public void CopyFrom(MXA_CMD_SR_ARR rhs)
		{
			for(int i=0; i< _var.Length; i++)
			{
				_var[i].CopyFrom(rhs[i]);
			}
		}

		public static implicit operator MXA_CMD_SR_ARR(MXA_CMD_STATE_RET[] ary)
		{
			MXA_CMD_SR_ARR ret = new MXA_CMD_SR_ARR();
			// Converting from an array discards the constructed entries and shares the given
			// array.
			ret._var = ary;
			return ret;
		}

		public static  implicit operator MXA_CMD_STATE_RET[](MXA_CMD_SR_ARR ary)
		{ 
			return ary._var; 
		}

	}
}
