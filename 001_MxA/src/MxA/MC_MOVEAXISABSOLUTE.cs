/*
 * Wraps one inner MC_MOVE instance as an axis-space absolute move. Each OnCycle call checks the
 * axis group index, copies this object's inputs and some fixed settings into the inner block, runs
 * the block's OnCycle, and copies its status flags back into read-only outputs. Callers set the
 * public inputs, call OnCycle once per cycle, and then read the outputs, which describe that same
 * call. The inner block is created once and reused on every cycle.
 */
namespace MxA
{
  public class MC_MOVEAXISABSOLUTE
  {
    public short AXISGROUPIDX;
    public bool EXECUTE;
    public float VELOCITY;
    public float ACCELERATION;
    public short QUEUEMODE;
    public E6AXIS AXISPOSITION
    {
      get { return _AXISPOSITION; }
      // The setter passes the value to CopyFrom on the existing backing instance instead of
      // replacing the reference, so _AXISPOSITION stays the same object.
      set { _AXISPOSITION.CopyFrom(value); }
    }
    public E6AXIS _AXISPOSITION = new E6AXIS();
    public APO APPROXIMATE
    {
      get { return _APPROXIMATE; }
      set { _APPROXIMATE.CopyFrom(value); }
    }
    public APO _APPROXIMATE = new APO();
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
    private E6POS M_POSITION
    {
      get { return _M_POSITION; }
      set { _M_POSITION.CopyFrom(value); }
    }
    private E6POS _M_POSITION = new E6POS();
    private COORDSYS M_COORDINATESYSTEM
    {
      get { return _M_COORDINATESYSTEM; }
      set { _M_COORDINATESYSTEM.CopyFrom(value); }
    }
    private COORDSYS _M_COORDINATESYSTEM = new COORDSYS();
    public void OnCycle()
    {
      // Only groups 1 to 5 are accepted. For example, 0 or 6 sets ERRORID to 506 and skips the
      // inner block for this cycle, and the other status outputs keep their previous values.
      if (AXISGROUPIDX < 1 || (AXISGROUPIDX > 5)) {
        ERRORID = 506;
        ERROR = true;
      }
      else {
        MC_MOVE_1.AXISGROUPIDX = AXISGROUPIDX;
        MC_MOVE_1.CMDID = (int)MxA.MOVECOMMAND.MC_AXMOVEABSOLUTE;
        MC_MOVE_1.EXECUTE = EXECUTE;
        // This is a basic move with variable orientation, and every position component is marked
        // valid. No Cartesian position, auxiliary point or coordinate system is passed in.
        MC_MOVE_1.MOVETYPE = (int)MxA.MOVETYPE.BASICMOVE;
        MC_MOVE_1.AXISPOSITION = AXISPOSITION;
        MC_MOVE_1.VELOCITY = VELOCITY;
        MC_MOVE_1.ACCELERATION = ACCELERATION;
        MC_MOVE_1.ORITYPE = (int)MxA.ORITYPE.VAR;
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
        // ERROR comes only from the inner error id, so an id of 0 clears an earlier 506.
        ERROR = ERRORID > 0;
      }
    }
  }
}
