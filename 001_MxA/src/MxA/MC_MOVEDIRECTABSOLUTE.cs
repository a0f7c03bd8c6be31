/*
 * Wraps one inner MC_MOVE instance as a direct move to an absolute Cartesian position in a given
 * coordinate system. Each OnCycle call validates the axis group, sends the caller's position,
 * limits, approximation and queue mode to the inner block, and fills the circle-related inputs
 * with fixed values. It then runs the block and copies its status flags and error id into
 * read-only outputs. The same inner instance is reused on every cycle, so inputs are set before
 * each OnCycle call and outputs are read after it.
 */
namespace MxA
{
  public class MC_MOVEDIRECTABSOLUTE
  {
    public short AXISGROUPIDX;
    public bool EXECUTE;
    public E6POS POSITION
    {
      get { return _POSITION; }
      set { _POSITION.CopyFrom(value); }
    }
    public E6POS _POSITION = new E6POS();
    public COORDSYS COORDINATESYSTEM
    {
      get { return _COORDINATESYSTEM; }
      set { _COORDINATESYSTEM.CopyFrom(value); }
    }
    public COORDSYS _COORDINATESYSTEM = new COORDSYS();
    public float VELOCITY;
    public float ACCELERATION;
    public APO APPROXIMATE
    {
      get { return _APPROXIMATE; }
      set { _APPROXIMATE.CopyFrom(value); }
    }
    public APO _APPROXIMATE = new APO();
    public short QUEUEMODE;
    public bool COMACPT { get; private set; }
    public bool COMBUSY { get; private set; }
    public bool BUSY { get; private set; }
    public bool ACTIVE { get; private set; }
    public bool DONE { get; private set; }
    public bool COMMANDABORTED { get; private set; }
    public bool ERROR { get; private set; }
    public int ERRORID { get; private set; }
    private MC_MOVE MC_MOVE_1 = new MC_MOVE();
    private E6POS M_CIRCHP
    {
      get { return _M_CIRCHP; }
      set { _M_CIRCHP.CopyFrom(value); }
    }
    private E6POS _M_CIRCHP = new E6POS();
    private E6AXIS M_AXISPOSITION
    {
      get { return _M_AXISPOSITION; }
      set { _M_AXISPOSITION.CopyFrom(value); }
    }
    private E6AXIS _M_AXISPOSITION = new E6AXIS();
    public void OnCycle()
    {
      // Only groups 1 to 5 pass. For example, 0 or 6 yields ERRORID 506 without running the inner
      // block, and the remaining outputs keep their previous values.
      if (AXISGROUPIDX < 1 || (AXISGROUPIDX > 5)) {
        ERRORID = 506;
        ERROR = true;
      }
      else {
        MC_MOVE_1.AXISGROUPIDX = AXISGROUPIDX;
        MC_MOVE_1.CMDID = (int)MxA.MOVECOMMAND.MC_AXMOVEABSOLUTE;
        MC_MOVE_1.EXECUTE = EXECUTE;
        MC_MOVE_1.MOVETYPE = (int)MxA.MOVETYPE.DIRECTMOVE;
        MC_MOVE_1.POSITION = POSITION;
        // Both the axis position and the auxiliary point come from private members that this class
        // never writes, so the inner block receives their default-constructed contents.
        MC_MOVE_1.AXISPOSITION = M_AXISPOSITION;
        MC_MOVE_1.CIRCHP = M_CIRCHP;
        // Unlike the circular wrappers, this move sets the inner block's plain VELOCITY and
        // ACCELERATION inputs.
        MC_MOVE_1.VELOCITY = VELOCITY;
        MC_MOVE_1.ACCELERATION = ACCELERATION;
        MC_MOVE_1.COORDINATESYSTEM = COORDINATESYSTEM;
        // Orientation is fixed to VAR, circle type to PATH and angle to 0, whatever the caller
        // wants; this wrapper exposes no inputs for them.
        MC_MOVE_1.ORITYPE = (int)MxA.ORITYPE.VAR;
        MC_MOVE_1.CIRCTYPE = (int)MxA.CIRCTYPE.PATH;
        MC_MOVE_1.CIRCANGLE = 0f;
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
        MC_MOVE_1.POSVALIDS = true;
        MC_MOVE_1.POSVALIDT = true;
        MC_MOVE_1.QUEUEMODE = QUEUEMODE;
        MC_MOVE_1.OnCycle();
        COMACPT = MC_MOVE_1.COMACPT;
        COMBUSY = MC_MOVE_1.COMBUSY;
        BUSY = MC_MOVE_1.BUSY;
        ACTIVE = MC_MOVE_1.ACTIVE;
        DONE = MC_MOVE_1.DONE;
        COMMANDABORTED = MC_MOVE_1.COMMANDABORTED;
        ERRORID = MC_MOVE_1.ERRORID;
        // ERROR is true only for a positive inner id, so 0 clears an earlier 506.
        ERROR = ERRORID > 0;
      }
    }
  }
}
