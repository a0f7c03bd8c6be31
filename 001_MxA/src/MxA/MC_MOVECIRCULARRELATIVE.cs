/*
 * Wraps one inner MC_MOVE instance as a circular path move whose end point is given as a
 * displacement rather than an absolute target. Each OnCycle call rejects axis groups outside 1 to
 * 5 and otherwise loads the displacement, auxiliary point, coordinate system, arc angle, motion
 * limits and queue mode into the inner block. It then runs the block and copies its status into
 * this object's read-only outputs. Inputs should be set before OnCycle, and outputs read after it.
 */
namespace MxA
{
  public class MC_MOVECIRCULARRELATIVE
  {
    public short AXISGROUPIDX;
    public bool EXECUTE;
    public float ANGLE;
    public float VELOCITY;
    public float ACCELERATION;
    public short ORITYPE;
    public short CIRCTYPE;
    public short QUEUEMODE;
    public E6POS DISTANCE
    {
      get { return _DISTANCE; }
      set { _DISTANCE.CopyFrom(value); }
    }
    public E6POS _DISTANCE = new E6POS();
    public E6POS CIRCHP
    {
      get { return _CIRCHP; }
      set { _CIRCHP.CopyFrom(value); }
    }
    public E6POS _CIRCHP = new E6POS();
    public COORDSYS COORDINATESYSTEM
    {
      get { return _COORDINATESYSTEM; }
      set { _COORDINATESYSTEM.CopyFrom(value); }
    }
    public COORDSYS _COORDINATESYSTEM = new COORDSYS();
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
    private COORDSYS M_COORDINATESYSTEM
    {
      get { return _M_COORDINATESYSTEM; }
      set { _M_COORDINATESYSTEM.CopyFrom(value); }
    }
    private COORDSYS _M_COORDINATESYSTEM = new COORDSYS();
    private E6AXIS M_AXISPOSITION
    {
      get { return _M_AXISPOSITION; }
      set { _M_AXISPOSITION.CopyFrom(value); }
    }
    private E6AXIS _M_AXISPOSITION = new E6AXIS();
    public void OnCycle()
    {
      // For example, AXISGROUPIDX 0 or 6 sets error 506 and skips the inner block entirely, so the
      // other outputs are not refreshed on that cycle.
      if (AXISGROUPIDX < 1 || (AXISGROUPIDX > 5)) {
        ERRORID = 506;
        ERROR = true;
      }
      else {
        MC_MOVE_1.AXISGROUPIDX = AXISGROUPIDX;
        MC_MOVE_1.CMDID = (int)MxA.MOVECOMMAND.MC_AXMOVEABSOLUTE;
        MC_MOVE_1.EXECUTE = EXECUTE;
        // The relative meaning comes only from this move type, because the displacement is sent in
        // the same POSITION slot that the absolute circular move uses for its target.
        MC_MOVE_1.MOVETYPE = (int)MxA.MOVETYPE.AUX_CIRCRELPATH;
        MC_MOVE_1.POSITION = DISTANCE;
        // M_AXISPOSITION is never assigned here, so the inner block gets the default-constructed
        // E6AXIS on every cycle.
        MC_MOVE_1.AXISPOSITION = M_AXISPOSITION;
        MC_MOVE_1.CIRCHP = CIRCHP;
        // Speed and acceleration feed the inner block's absolute-valued inputs.
        MC_MOVE_1.ABSOLUTEVELOCITY = VELOCITY;
        MC_MOVE_1.ABSOLUTEACCELERATION = ACCELERATION;
        MC_MOVE_1.COORDINATESYSTEM = COORDINATESYSTEM;
        MC_MOVE_1.ORITYPE = ORITYPE;
        MC_MOVE_1.CIRCTYPE = CIRCTYPE;
        MC_MOVE_1.CIRCANGLE = ANGLE;
        MC_MOVE_1.APPROXIMATE = APPROXIMATE;
        // Every position component of the displacement is flagged valid.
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
        // ERROR is derived from the inner id, so an id of 0 clears an earlier 506.
        ERROR = ERRORID > 0;
      }
    }
  }
}
