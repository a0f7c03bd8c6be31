/*
 * Copies an axis group's actual axis values from the shared GLOBAL state on each OnCycle call,
 * with no command sent. The values go into AXISPOSITION and into twelve separate floats, A1 to A6
 * and E1 to E6. VALID is true only when the state's AXISACTVALID, INITIALIZED and ONLINE flags are
 * all true.
 */
using Newtonsoft.Json; 
// PROGRAM: KRC_READACTUALAXISPOSITION
// FILE: KRC_READACTUALAXISPOSITION.cs
namespace MxA { 
public class KRC_READACTUALAXISPOSITION {
public short AXISGROUPIDX;
public bool VALID {get; private set;}
public E6AXIS _AXISPOSITION = new E6AXIS();
public E6AXIS AXISPOSITION {
get { return _AXISPOSITION ; }
// The private setter writes through CopyFrom, so the public _AXISPOSITION reference stays the same
// object every cycle.
private set { _AXISPOSITION.CopyFrom(value) ; } }
public float A1 {get; private set;}
public float A2 {get; private set;}
public float A3 {get; private set;}
public float A4 {get; private set;}
public float A5 {get; private set;}
public float A6 {get; private set;}
public float E1 {get; private set;}
public float E2 {get; private set;}
public float E3 {get; private set;}
public float E4 {get; private set;}
public float E5 {get; private set;}
public float E6 {get; private set;}
public void OnCycle(){
if ( AXISGROUPIDX >= 1 && AXISGROUPIDX <= 5 ) {
// The values below are copied even when VALID comes out false, so readers should check VALID
// before using them.
VALID = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXISACTVALID && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE;
// KRC_AXISGROUPREFARR is indexed directly by AXISGROUPIDX, so it must hold an element at every
// index from 1 to 5.
AXISPOSITION = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXISACT;
A1 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXISACT.A1;
A2 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXISACT.A2;
A3 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXISACT.A3;
A4 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXISACT.A4;
A5 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXISACT.A5;
A6 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXISACT.A6;
E1 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXISACT.E1;
E2 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXISACT.E2;
E3 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXISACT.E3;
E4 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXISACT.E4;
E5 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXISACT.E5;
E6 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.AXISACT.E6;}
else {
// For an index outside 1 to 5, only VALID changes, and every axis value keeps its last reading.
VALID = false;}}
}
}
