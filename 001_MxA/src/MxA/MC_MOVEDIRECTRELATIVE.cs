/*
 * Drives a relative move through an inner MC_MOVE block, passing DISTANCE as its target with move
 * type 6. Each OnCycle call with a valid axis group index fills the inner block's inputs, runs one
 * cycle of it and mirrors its status outputs; otherwise error 506 is reported. Setters of the
 * object-valued inputs call CopyFrom on instances made at construction, so the held reference
 * never changes.
 */
namespace MxA 
{

	public class MC_MOVEDIRECTRELATIVE
	{
		public E6POS _DISTANCE = new E6POS();
		public short AXISGROUPIDX; 
		public E6POS DISTANCE { 
			get {return _DISTANCE;} 
			set{ _DISTANCE.CopyFrom(value);}}
		public COORDSYS _COORDINATESYSTEM = new COORDSYS();
		public COORDSYS COORDINATESYSTEM { 
			get {return _COORDINATESYSTEM;} 
			set{ _COORDINATESYSTEM.CopyFrom(value);}}
		public bool EXECUTE; 
		public float VELOCITY; 
		public float ACCELERATION; 
		public APO _APPROXIMATE = new APO();
		public APO APPROXIMATE { 
			get {return _APPROXIMATE;} 
			set{ _APPROXIMATE.CopyFrom(value);}}
		public short QUEUEMODE; 
		public bool COMACPT { get; private set; } 
		public bool COMBUSY { get; private set; } 
		public bool BUSY { get; private set; } 
		public bool ACTIVE { get; private set; } 
		public bool DONE { get; private set; } 
		public bool COMMANDABORTED { get; private set; } 
		public bool ERROR { get; private set; } 
		public int ERRORID { get; private set; } 

		MC_MOVE MC_MOVE_1 = new MC_MOVE();

		E6POS _M_CIRCHP = new E6POS();
		private E6POS M_CIRCHP { 
			get {return _M_CIRCHP;} 
			set{ _M_CIRCHP.CopyFrom(value);}}
		E6AXIS _M_AXISPOSITION = new E6AXIS();
		private E6AXIS M_AXISPOSITION { 
			get {return _M_AXISPOSITION;} 
			set{ _M_AXISPOSITION.CopyFrom(value);}}

		public void OnCycle()
		{
			// Only indexes 1 through 5 pass; e.g. 6 fails !(6 > 5) and 0 fails the first test.
			if((AXISGROUPIDX >= 1) && (!(AXISGROUPIDX > 5)))
			{
				MC_MOVE_1.ORITYPE = 0;
				MC_MOVE_1.CIRCTYPE = 0;
				MC_MOVE_1.CIRCANGLE = 0;
				MC_MOVE_1.APPROXIMATE = APPROXIMATE;
				MC_MOVE_1.POSVALIDX = true;
				MC_MOVE_1.POSVALIDY = true;
				MC_MOVE_1.POSVALIDZ = true;
				MC_MOVE_1.POSVALIDA = true;
				MC_MOVE_1.POSVALIDB = true;
				MC_MOVE_1.POSVALIDC = true;
				MC_MOVE_1.POSVALIDE1 = true;
				MC_MOVE_1.POSVALIDE2 = true;
				MC_MOVE_1.POSVALIDE3 = true;
				MC_MOVE_1.POSVALIDE4 = true;
				MC_MOVE_1.POSVALIDE5 = true;
				MC_MOVE_1.POSVALIDE6 = true;
				// S here and T below are the only components marked not valid.
				MC_MOVE_1.POSVALIDS = false;
				MC_MOVE_1.AXISGROUPIDX = AXISGROUPIDX;
				MC_MOVE_1.CMDID = 1;
				MC_MOVE_1.EXECUTE = EXECUTE;
				MC_MOVE_1.MOVETYPE = 6;
				MC_MOVE_1.POSITION = DISTANCE;
				MC_MOVE_1.AXISPOSITION = M_AXISPOSITION;
				MC_MOVE_1.CIRCHP = M_CIRCHP;
				// Unlike the linear wrappers, speed and acceleration go to VELOCITY and
				// ACCELERATION rather than their absolute counterparts.
				MC_MOVE_1.VELOCITY = VELOCITY;
				MC_MOVE_1.ACCELERATION = ACCELERATION;
				MC_MOVE_1.COORDINATESYSTEM = COORDINATESYSTEM;
				MC_MOVE_1.POSVALIDT = false;
				MC_MOVE_1.QUEUEMODE = QUEUEMODE;
				//execute
				MC_MOVE_1.OnCycle();
				COMACPT = MC_MOVE_1.COMACPT;
				COMBUSY = MC_MOVE_1.COMBUSY;
				BUSY = MC_MOVE_1.BUSY;
				ACTIVE = MC_MOVE_1.ACTIVE;
				DONE = MC_MOVE_1.DONE;
				COMMANDABORTED = MC_MOVE_1.COMMANDABORTED;
				ERRORID = MC_MOVE_1.ERRORID;
				// Any positive error code sets ERROR and 0 clears it, so a later valid cycle
				// clears an earlier 506.
				ERROR = ERRORID > 0;
			}
			else
			{
				ERRORID = 506;
				ERROR = true;
			}
		}


	}
}
