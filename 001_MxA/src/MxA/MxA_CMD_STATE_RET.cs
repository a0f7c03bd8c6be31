/*
 * Pairs an order id with a state code; CopyFrom copies both.
 */
namespace MxA 
{

	public class MXA_CMD_STATE_RET
	{
		public int SR_ORDERID; 
		public short SR_STATE; 

		public void CopyFrom(MXA_CMD_STATE_RET rhs)
		{
			SR_ORDERID = rhs.SR_ORDERID;
			SR_STATE = rhs.SR_STATE;
		}

	}
}
