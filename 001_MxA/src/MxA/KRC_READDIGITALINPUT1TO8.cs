/*
 * Decodes the first eight digital inputs of an axis group from the bitmask in its controller
 * state, without sending any command. OnCycle must be called each cycle to refresh the outputs.
 * VALID shows whether the group is online and initialized, and the bits are still decoded when it
 * is false.
 */
using CalriBex;
namespace MxA
{
	public class KRC_READDIGITALINPUT1TO8
	{
		public short AXISGROUPIDX;

		public bool VALID { get; private set; }


		public bool IN1 { get; private set; }
		public bool IN2 { get; private set; }
		public bool IN3 { get; private set; }
		public bool IN4 { get; private set; }
		public bool IN5 { get; private set; }
		public bool IN6 { get; private set; }
		public bool IN7 { get; private set; }
		public bool IN8 { get; private set; }

		public bool ERROR { get; private set; }
		public int ERRORID { get; private set; }


		public void OnCycle()
		{
			// An index outside 1 to 5 reports error 506 and returns early. VALID and the inputs
			// then keep their previous values.
			if(AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
			{
				ERRORID = 506;
				ERROR = true;
				return;
			}

			ERRORID = 0;
			ERROR = false;
			VALID = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED;
			// Bit positions 0 through 7 of the same mask are passed in order for IN1 through IN8.
			IN1 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.IN_VAL_1TO8, 0);
			IN2 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.IN_VAL_1TO8, 1);
			IN3 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.IN_VAL_1TO8, 2);
			IN4 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.IN_VAL_1TO8, 3);
			IN5 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.IN_VAL_1TO8, 4);
			IN6 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.IN_VAL_1TO8, 5);
			IN7 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.IN_VAL_1TO8, 6);
			IN8 = BitUtil.IsBitSet((int)GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.IN_VAL_1TO8, 7);
		}
	}
}
