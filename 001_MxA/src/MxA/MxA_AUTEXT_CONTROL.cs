/*
 * Holds a program number byte and ten boolean flags as public fields, with CopyFrom to copy them
 * between instances.
 */
namespace MxA 
{

	public class MXA_AUTEXT_CONTROL
	{
		public byte PGNO; 
		public bool PGNO_PARITY; 
		public bool PGNO_VALID; 
		public bool EXT_START; 
		public bool MOVE_ENABLE; 
		public bool MOVE_DISABLE; 
		public bool CONF_MESS; 
		public bool DRIVESON; 
		public bool DRIVESOFF; 
		public bool BRAKETEST_REQ_EXT; 
		public bool MASTERINGTEST_REQ_EXT; 

		/// <summary>
		/// Copies all eleven fields by value; a null rhs throws a NullReferenceException.
		/// </summary>
		public void CopyFrom(MXA_AUTEXT_CONTROL rhs)
		{
			PGNO = rhs.PGNO;
			PGNO_PARITY = rhs.PGNO_PARITY;
			PGNO_VALID = rhs.PGNO_VALID;
			EXT_START = rhs.EXT_START;
			MOVE_ENABLE = rhs.MOVE_ENABLE;
			MOVE_DISABLE = rhs.MOVE_DISABLE;
			CONF_MESS = rhs.CONF_MESS;
			DRIVESON = rhs.DRIVESON;
			DRIVESOFF = rhs.DRIVESOFF;
			BRAKETEST_REQ_EXT = rhs.BRAKETEST_REQ_EXT;
			MASTERINGTEST_REQ_EXT = rhs.MASTERINGTEST_REQ_EXT;
		}

	}
}
