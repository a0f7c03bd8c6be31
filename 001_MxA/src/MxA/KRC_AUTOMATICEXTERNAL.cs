/*
 * Mirrors, once per call of OnCycle, the automatic-external status of one axis group in the shared
 * GLOBAL.KRC_AXISGROUPREFARR into this object's output properties, and passes the input fields
 * back into that group's AUTEXTCONTROL and KRCCONTROL. AXISGROUPIDX must be set before OnCycle
 * runs, and no other state is kept between calls. The MOVE_ENABLE decision at the end uses the
 * mode outputs copied earlier in the same call, so the mode flags are checked against the status
 * just read.
 */
namespace MxA
{
   public class KRC_AUTOMATICEXTERNAL
   {
      //TYPE ..: Input 
      public short AXISGROUPIDX;

      //TYPE ..: Input 
      public bool MOVE_ENABLE;

      //TYPE ..: Input 
      public bool CONF_MESS;

      //TYPE ..: Input 
      public bool DRIVES_ON;

      //TYPE ..: Input 
      public bool DRIVES_OFF;

      //TYPE ..: Input 
      public bool EXT_START;

      //TYPE ..: Input 
      public bool RESET;

      //TYPE ..: Input 
      public bool ENABLE_T1;

      //TYPE ..: Input 
      public bool ENABLE_T2;

      //TYPE ..: Input 
      public bool ENABLE_AUT;

      //TYPE ..: Input 
      public bool ENABLE_EXT;

      //TYPE ..: Output 
      public bool VALID { get; private set; }

      //TYPE ..: Output 
      public bool RC_RDY1 { get; private set; }

      //TYPE ..: Output 
      public bool ALARM_STOP { get; private set; }

      //TYPE ..: Output 
      public bool USER_SAFE { get; private set; }

      //TYPE ..: Output 
      public bool PERI_RDY { get; private set; }

      //TYPE ..: Output 
      public bool ROB_CAL { get; private set; }

      //TYPE ..: Output 
      public bool IO_ACTCONF { get; private set; }

      //TYPE ..: Output 
      public bool STOPMESS { get; private set; }

      //TYPE ..: Output 
      public bool INT_E_STOP { get; private set; }

      //TYPE ..: Output 
      public bool PRO_ACT { get; private set; }

      //TYPE ..: Output 
      public bool APPL_RUN { get; private set; }

      //TYPE ..: Output 
      public bool PRO_MOVE { get; private set; }

      //TYPE ..: Output 
      public bool ON_PATH { get; private set; }

      //TYPE ..: Output 
      public bool NEAR_POSRET { get; private set; }

      //TYPE ..: Output 
      public bool ROB_STOPPED { get; private set; }

      //TYPE ..: Output 
      public bool T1 { get; private set; }

      //TYPE ..: Output 
      public bool T2 { get; private set; }

      //TYPE ..: Output 
      public bool AUT { get; private set; }

      //TYPE ..: Output 
      public bool EXT { get; private set; }



      public void OnCycle()
      {
         // Indices outside 1 to 5 return with VALID false; every other output keeps its value from
         // the last in-range call, and nothing is written to the group.
         if(AXISGROUPIDX<1||AXISGROUPIDX>5)
         {
            VALID = false;
            return;
         }

         ALARM_STOP = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.ALARM_STOP;
         APPL_RUN = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.APPL_RUN;
         AUT = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.AUT;
         EXT = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.EXT;
         INT_E_STOP = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.INTNOTAUS;
         IO_ACTCONF = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.IO_ACTCONF;
         NEAR_POSRET = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.NEAR_POSRET;
         ON_PATH = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.ON_PATH;
         PERI_RDY = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.PERI_RDY;
         PRO_ACT = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.PRO_ACT;
         PRO_MOVE = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.PRO_MOVE;
         RC_RDY1 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.RC_RDY1;
         ROB_CAL = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.ROB_CAL;
         ROB_STOPPED = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.ROB_STOPPED;
         STOPMESS = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.STOPMESS;
         T1 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.T1;
         T2 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.T2;
         USER_SAFE = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.USER_SAFE;
         // VALID needs the group to be both initialized and online; the status fields above are
         // copied even when it is not.
         VALID = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED&&GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE;

         // CONF_MESS, DRIVES_ON and RESET are only ever set true here and never cleared, so
         // dropping the input does not withdraw a request; DRIVES_OFF and EXT_START instead follow
         // their inputs on every call.
         if(CONF_MESS==true)
            GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.CONF_MESS = true;

         GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.DRIVESOFF = DRIVES_OFF;
         if(DRIVES_ON==true)
            GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.DRIVESON = true;

         GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.EXT_START = EXT_START;
         if(RESET==true)
            GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.RESET = true;

         MXA_AUTEXT_CONTROL autExtControl = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL;
         bool moveEnable;

         // Movement is enabled only when MOVE_ENABLE is set and, for each mode flag T1, T2, AUT or
         // EXT that is true, the matching ENABLE_ input is also true; modes that are not active
         // pass. Example: MOVE_ENABLE true, AUT true and ENABLE_AUT false gives false, and with no
         // mode flag set the result equals MOVE_ENABLE.
         if(MOVE_ENABLE==true?(ENABLE_T1==true&&T1==true||T1==false)&&(ENABLE_T2==true&&T2==true||T2==false)&&(ENABLE_AUT==true&&AUT==true||AUT==false)&&(ENABLE_EXT==true&&EXT==true||EXT==false):false)
         {
            moveEnable = true;
         }
         else
         {
            moveEnable = false;
         }
         autExtControl.MOVE_ENABLE = moveEnable;
      }

   }
}
