/*
 * Reads the current acceleration of an axis group by running command 26 through a private
 * MXA_EXECUTECOMMAND instance on each OnCycle call. When that instance signals that return data is
 * ready, elements 1 to 7 of the group's CMDDATARETURN array are copied into ACC_ABS and X through
 * C. Between those signals, the outputs keep their previous readings.
 */
using Newtonsoft.Json; 
// PROGRAM: KRC_READACTUALACCELERATION
// FILE: KRC_READACTUALACCELERATION.cs
namespace MxA { 
public class KRC_READACTUALACCELERATION {
public short AXISGROUPIDX;
public bool EXECUTECMD;
public bool DONE {get; private set;}
public bool ERROR {get; private set;}
public int ERRORID {get; private set;}
public float ACC_ABS {get; private set;}
public float X {get; private set;}
public float Y {get; private set;}
public float Z {get; private set;}
public float A {get; private set;}
public float B {get; private set;}
public float C {get; private set;}
public void OnCycle(){
if ( AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5 ) {
MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD ;
MXA_EXECUTECOMMAND_1.CMDID = 26 ;
// The command has size 1 and runs directly, not through the queue, with buffer mode 0.
MXA_EXECUTECOMMAND_1.BUFFERMODE = 0 ;
MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1 ;
MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = false;
MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
MXA_EXECUTECOMMAND_1.OnCycle();
// Element 0 is never read, so element 1 maps to ACC_ABS and element 7 to C.
if ( MXA_EXECUTECOMMAND_1.READCMDDATARET == true) {
ACC_ABS = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1];
X = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[2];
Y = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[3];
Z = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[4];
A = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[5];
B = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[6];
C = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[7];}}
else {
// An index outside 1 to 5 sets ERRORID 506 and returns, leaving DONE and the readings from the
// last accepted cycle in place.
ERROR = true;
ERRORID = 506;
return;}
DONE = MXA_EXECUTECOMMAND_1.DONE;
ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
// ERROR is recomputed from the command's ERRORID, so a 506 clears on the next accepted cycle that
// reports 0.
ERROR = ERRORID > 0;}
private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND();
}
}
