/*
 * Wraps one motion request for an axis group in a cyclic call. Each OnCycle checks the group index
 * and picks a move type code from SPLINEMODE. It then passes the target, speed, acceleration,
 * coordinate system, approximation and buffer mode to a private KRC_MOVE instance, runs it once
 * and copies its status back. That instance lives as long as this object, so OnCycle is meant to
 * be called again every cycle while BUSY, DONE, ABORTED and ERROR are watched. Orientation, circle
 * type and circle angle are fixed at zero.
 */
using Newtonsoft.Json; 
// PROGRAM: KRC_MOVEDIRECTRELATIVE
// FILE: KRC_MOVEDIRECTRELATIVE.cs
namespace MxA { 
public class KRC_MOVEDIRECTRELATIVE {
public E6POS _POSITION = new E6POS();
public E6POS POSITION {
get { return _POSITION ; }
// The setter passes the value to CopyFrom on the existing _POSITION object rather than swapping
// the reference, so code holding _POSITION sees updates.
set { _POSITION.CopyFrom(value) ; } }
public short AXISGROUPIDX;
public COORDSYS _COORDINATESYSTEM = new COORDSYS();
public COORDSYS COORDINATESYSTEM {
get { return _COORDINATESYSTEM ; }
set { _COORDINATESYSTEM.CopyFrom(value) ; } }
public APO _APPROXIMATE = new APO();
public APO APPROXIMATE {
get { return _APPROXIMATE ; }
set { _APPROXIMATE.CopyFrom(value) ; } }
public bool EXECUTECMD;
public short VELOCITY;
public short ACCELERATION;
public bool BUSY {get; private set;}
public bool ACTIVE {get; private set;}
public bool DONE {get; private set;}
public bool ABORTED {get; private set;}
public bool ERROR {get; private set;}
public int ERRORID {get; private set;}
public short BUFFERMODE;
public bool SPLINEMODE;
private short SWITCHMOVETYPE;
public void OnCycle(){
// Only indexes 1 to 5 are accepted, and the default 0 is not. Any other index sets ERRORID 506 and
// returns before KRC_MOVE_1 runs, so BUSY, ACTIVE, DONE and ABORTED keep their last values.
if ( AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5 ) {
if ( SPLINEMODE == false) {
SWITCHMOVETYPE = 6; }
else {
SWITCHMOVETYPE = 16; }}
else {
ERROR = true;
ERRORID = 506;
return;}
KRC_MOVE_1.AXISGROUPIDX = AXISGROUPIDX;
KRC_MOVE_1.CMDID = 1 ;
KRC_MOVE_1.EXECUTECMD = EXECUTECMD ;
KRC_MOVE_1.MOVETYPE = SWITCHMOVETYPE ;
KRC_MOVE_1.POSITION = POSITION ;
// OnCycle never assigns these two, so KRC_MOVE_1 gets the instances created at construction.
KRC_MOVE_1.AXISPOSITION = M_AXISPOSITION ;
KRC_MOVE_1.CIRCHP = M_CIRCHP ;
KRC_MOVE_1.VELOCITY = VELOCITY ;
KRC_MOVE_1.ACCELERATION = ACCELERATION ;
KRC_MOVE_1.COORDINATESYSTEM = COORDINATESYSTEM ;
KRC_MOVE_1.ORITYPE = 0 ;
KRC_MOVE_1.CIRCTYPE = 0 ;
KRC_MOVE_1.CIRCANGLE = 0 ;
KRC_MOVE_1.APPROXIMATE = APPROXIMATE ;
KRC_MOVE_1.POSVALIDX = true;
KRC_MOVE_1.POSVALIDY = true;
KRC_MOVE_1.POSVALIDZ = true;
KRC_MOVE_1.POSVALIDA = true;
KRC_MOVE_1.POSVALIDB = true;
KRC_MOVE_1.POSVALIDC = true;
KRC_MOVE_1.POSVALIDE1 = true;
KRC_MOVE_1.POSVALIDE2 = true;
KRC_MOVE_1.POSVALIDE3 = true;
KRC_MOVE_1.POSVALIDE4 = true;
KRC_MOVE_1.POSVALIDE5 = true;
KRC_MOVE_1.POSVALIDE6 = true;
// S and T are flagged invalid here, while all other components are flagged valid.
KRC_MOVE_1.POSVALIDS = false;
KRC_MOVE_1.POSVALIDT = false;
KRC_MOVE_1.BUFFERMODE = BUFFERMODE;
KRC_MOVE_1.OnCycle();
BUSY = KRC_MOVE_1.BUSY ;
ACTIVE = KRC_MOVE_1.ACTIVE ;
DONE = KRC_MOVE_1.DONE ;
ABORTED = KRC_MOVE_1.ABORTED ;
ERRORID = KRC_MOVE_1.ERRORID;
// ERROR follows the inner ERRORID, so an earlier 506 clears on the first accepted cycle whose
// inner call reports 0.
ERROR = ERRORID > 0;}
private KRC_MOVE KRC_MOVE_1 = new KRC_MOVE();
private E6POS M_CIRCHP {
get { return _M_CIRCHP ; }
set { _M_CIRCHP.CopyFrom(value) ; } }
private E6POS _M_CIRCHP = new E6POS();
private E6AXIS M_AXISPOSITION {
get { return _M_AXISPOSITION ; }
set { _M_AXISPOSITION.CopyFrom(value) ; } }
private E6AXIS _M_AXISPOSITION = new E6AXIS();
}
}
