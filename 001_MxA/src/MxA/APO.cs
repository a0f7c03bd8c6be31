namespace MxA
{
	public class APO
	{
		public short PTP_MODE;
		public short CP_MODE;
		public short CPTP;
		/// <summary>
		/// Approximate Distance in mm
		/// </summary>
		public float CDIS;
		public float CORI;
		/// <summary>
		/// Approximate Velocity in % of CP velocity (10% to 100%)
		/// </summary>
		public short CVEL;

		/// <summary>
		/// Copies into this existing object, so references held elsewhere see the new values.
		/// </summary>
		public void CopyFrom(APO rhs)
		{
			PTP_MODE = rhs.PTP_MODE;
			CP_MODE = rhs.CP_MODE;
			CPTP = rhs.CPTP;
			CDIS = rhs.CDIS;
			CORI = rhs.CORI;
			CVEL = rhs.CVEL;
		}
	}
}
