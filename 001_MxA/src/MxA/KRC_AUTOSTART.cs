/*
 * Runs a start-up sequence for one axis group over many calls of OnCycle, keeping its step in
 * M_STATE (0 to 5) between calls while the method's locals are rebuilt on each call. Each call
 * loops, dispatching on a key derived from a working state value, until a key matches no case.
 * Through the shared group entry it reads status such as PERI_RDY, STOPMESS and PRO_ACT and raises
 * requests such as CONF_MESS, DRIVESON and RESET. It uses TON_1 to TON_4 to time the steps and the
 * TON_ON/TON_OFF pair for pulsing. BUSY covers steps 1 to 4, DONE covers step 5, and ERRORID feeds
 * ERROR.
 */
namespace MxA
{
   public class KRC_AUTOSTART
   {
      //TYPE ..: Input 
      //TOOLTIP.: Achsgruppenindex im KUKA Roboter
      public short AXISGROUPIDX;

      //TYPE ..: Output 
      public bool BUSY { get; private set; }

      //TYPE ..: Output 
      public bool DONE { get; private set; }

      //TYPE ..: Output 
      public bool DISPACTIVE { get; private set; }

      //TYPE ..: Output 
      public bool RESETVALID { get; private set; }

      //TYPE ..: Output 
      public bool ERROR { get; private set; }

      //TYPE ..: Output 
      public int ERRORID { get; private set; }

      //TYPE ..: Input 
      public bool EXECUTERESET;

      //TYPE ..: Local 
      private KRC_READMXAERROR KRC_READMXAERROR_1 = new KRC_READMXAERROR();

      //TYPE ..: Local 
      private KRC_MESSAGERESET KRC_MESSAGERESET_1 = new KRC_MESSAGERESET();

      //TYPE ..: Local 
      private TON TON_ON = new TON();

      //TYPE ..: Local 
      private TON TON_OFF = new TON();

      //TYPE ..: Local 
      private TON TON_1 = new TON();

      //TYPE ..: Local 
      private TON TON_2 = new TON();

      //TYPE ..: Local 
      private TON TON_3 = new TON();

      //TYPE ..: Local 
      private TON TON_4 = new TON();

      //TYPE ..: Local 
      private int M_STATE;

      //TYPE ..: Local 
      private bool M_CONFMESS;

      //TYPE ..: Local 
      private bool M_RESET;

      //TYPE ..: Local 
      private bool M_RE_EXECUTERESET;

      //TYPE ..: Local 
      private bool M_EXECUTERESETLAST;

      public void OnCycle()
      {
         // These flags start false on every call; only fields of the object carry over to the next
         // call.
         bool confMessPulse=false,notInitialized=false,notOnline=false,notUserSafe=false,notAlarmStop=false,noMxaError=false,executeResetReleased=false;
         int state;
         // Indices below 1 enter with a different state value than the others; case 72 later
         // routes indices above 5 to that same state value.
         if(AXISGROUPIDX<1)
            state=-748143368;
         else
            state=1699834456;
         for(;;)
         {
            // Two fixed multiplications, which wrap in the default unchecked context, turn state
            // into key; the switch below is chosen by key modulo 84, and a remainder with no case
            // reaches the default and ends the call.
            uint key = (uint)(state*-521275389*-1691589965);
            switch(key%84)
            {
            // Cases that only assign state, like this one, do no work of their own and just pass
            // control on.
            case 42:
               state=1699834456;
               break;
            case 49:
               if(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.EXT==false)
                  state=834761992;
               else
                  state=1734904936;
               break;
            case 50:
               if(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.PERI_RDY==false)
                  state=-334108527;
               else
                  state=-681140805;
               break;
            case 75:
               // TON_3 and TON_4 run only while the sequence sits in step 3 or 4, so their Q
               // reports that the step has lasted for the preset; leaving the step drops the input
               // and resets them.
               TON_3.IN = M_STATE==3;
               TON_3.PT = GLOBAL.MKTIME(1,0,5,0,0,0);
               TON_3.OnCycle();
               TON_4.IN = M_STATE==4;
               TON_4.PT = GLOBAL.MKTIME(1,0,5,0,0,0);
               TON_4.OnCycle();
               if(TON_1.Q==false)
                  state=-633479123;
               else
                  state=-384077197;
               // Branches that end in state = state ^ key * constant mix the chosen value with the
               // current key, so the next state depends on both.
               state = state^(int)key*1761945651;
               break;
            case 71:
               // Only raises the group's CONF_MESS request; nothing in this class clears it.
               GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.CONF_MESS = true;
               state = (int)key*1440143846^-874874890;
               break;
            case 45:
               // ERRORID values set in this method are kept until a step resets them, and ERROR,
               // the group's INTFBERRORID and later branches all read them.
               ERRORID = 526;
               state = (int)key*644466253^-529521916;
               break;
            case 36:
               if(TON_4.Q==true)
                  state=-461072653;
               else
                  state=1903188693;
               break;
            case 46:
               state = (int)key*-561123908^118024812;
               break;
            case 17:
               if(EXECUTERESET==true)
                  state=-2022470339;
               else
                  state=-1184927363;
               state = state^(int)key*1092228755;
               break;
            case 18:
               state = (int)key*-470972080^138173036;
               break;
            case 32:
               // The pulse is high while TON_ON has not yet elapsed, which is the first phase of
               // each on/off cycle.
               confMessPulse = TON_ON.Q==false;
               state=-1742516825;
               break;
            case 21:
               // ERROR follows ERRORID > 0, so a cleared or negative ERRORID clears it; case 4
               // sets both together.
               ERROR = ERRORID>0;
               state=-1725883148;
               break;
            case 74:
               // The group's INTFBERRORID is given the same code, so it can be read through the
               // shared group entry.
               GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
               state = (int)key*1556593959^-771440352;
               break;
            case 29:
               GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.DRIVESON = true;
               state=987715951;
               break;
            case 1:
               ERRORID = 525;
               state = (int)key*415660569^1517879884;
               break;
            case 5:
               if(notOnline==false)
                  state=-858390566;
               else
                  state=-1130653997;
               state = state^(int)key*1986695231;
               break;
            case 79:
               if(M_RE_EXECUTERESET==false)
                  state=-1673811566;
               else
                  state=432870631;
               break;
            case 19:
               // notInitialized, notOnline, notAlarmStop and notUserSafe are inverted copies of
               // the group's status, taken fresh on each call and tested by later cases.
               notInitialized=!GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED;
               state = (int)key*1567028779^-772373690;
               break;
            case 69:
               TON_1.OnCycle();
               // TON_2's input is set here, while its preset and update follow in case 9.
               TON_2.IN = M_STATE==2;
               state = (int)key*148588620^1523626213;
               break;
            case 76:
               if(TON_2.Q==true)
                  state=-1497599306;
               else
                  state=1009937308;
               break;
            case 2:
               ERRORID = 527;
               state = (int)key*218388282^-305287360;
               break;
            case 70:
               state = (int)key*-310757996^1765112208;
               break;
            case 31:
               // M_CONFMESS and M_RESET are cleared at each pass through case 14 and last only
               // until that case runs again.
               M_CONFMESS = true;
               state = (int)key*-526544311^1475614285;
               break;
            case 16:
               ERRORID = 524;
               state = (int)key*-513508944^1545455850;
               break;
            case 6:
               if(executeResetReleased==false)
                  state=510474189;
               else
                  state=-474023911;
               state = state^(int)key*-1899231728;
               break;
            case 0:
               if(TON_3.Q==false)
                  state=-826262120;
               else
                  state=712611109;
               break;
            case 43:
               notOnline=!GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE;
               state=-1087557107;
               break;
            case 65:
               M_STATE = 5;
               state = (int)key*1978386631^-1574338823;
               break;
            case 58:
               GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INTFBERRORID = ERRORID;
               state = (int)key*1664280538^293549285;
               break;
            case 30:
               // RESETVALID needs EXT mode, an initialized and online group, ALARM_STOP and
               // USER_SAFE both set, and DISPACTIVE false; DISPACTIVE is used as last written by
               // case 37, which may have been on an earlier call.
               RESETVALID = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.EXT&&GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED&&GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE&&DISPACTIVE==false&&GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.ALARM_STOP&&GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.USER_SAFE;
               state=-1382165167;
               break;
            case 24:
               state=-1673811566;
               break;
            case 47:
               M_STATE = 4;
               state=-130544962;
               break;
            case 78:
               state = (int)key*346898414^119996103;
               break;
            case 68:
               ERRORID = 509;
               state = (int)key*-393685686^595023171;
               break;
            case 12:
               if(notAlarmStop==false)
                  state=1248012513;
               else
                  state=1931595261;
               state = state^(int)key*-87378073;
               break;
            case 11:
               M_STATE = 2;
               state = (int)key*-1241012626^-791114748;
               break;
            case 64:
               // BUSY spans steps 1 to 4 and DONE only step 5; DONE was cleared in case 14, so it
               // stays false on calls that do not reach this case.
               BUSY = M_STATE>0&&M_STATE<5;
               DONE = M_STATE==5;
               state=-605917632;
               break;
            case 40:
               if(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.STOPMESS==true)
                  state=1497960339;
               else
                  state=944045515;
               break;
            case 33:
               if(ERRORID<=0)
                  state=-801494031;
               else
                  state=443619906;
               break;
            case 59:
               if(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.PRO_ACT==false)
                  state=-980425433;
               else
                  state=2094669981;
               break;
            case 61:
               M_STATE = 1;
               state = (int)key*503369308^438093732;
               break;
            case 26:
               state = (int)key*-648187250^1534248460;
               break;
            case 54:
               ERRORID = 528;
               state = (int)key*-1761651008^-2133132446;
               break;
            case 34:
               executeResetReleased = EXECUTERESET==false;
               state=-1305282718;
               break;
            case 14:
               // Edge detection: M_RE_EXECUTERESET is true only on the call where EXECUTERESET
               // goes from false to true. Example: inputs false, true, true over three calls give
               // false, true, false.
               M_RE_EXECUTERESET = EXECUTERESET && !M_EXECUTERESETLAST;
               M_EXECUTERESETLAST = EXECUTERESET;
               KRC_READMXAERROR_1.AXISGROUPIDX = AXISGROUPIDX;
               // The error reader is updated each time this case runs, so step 1 can test its
               // ERRORID.
               KRC_READMXAERROR_1.OnCycle();
               M_CONFMESS = false;
               M_RESET = false;
               DONE = false;
               // Each step branches on group status: 0 waits for the rising edge, 1 checks the MxA
               // error reader, 2 checks PERI_RDY, 3 checks STOPMESS, 4 checks PRO_ACT, and 5 waits
               // for EXECUTERESET to be released; any other value takes the default branch.
               switch(M_STATE)
               {
               case 0:
                  if(M_RE_EXECUTERESET==false)
                     state=-1673811566;
                  else
                     state=432870631;
                  break;
               case 1:
                  // noMxaError is true only when the reader reports ERRORID 0.
                  noMxaError = KRC_READMXAERROR_1.ERRORID==0;
                  state=479760625;
                  break;
               case 2:
                  if(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.PERI_RDY==false)
                     state=-334108527;
                  else
                     state=-681140805;
                  break;
               case 3:
                  if(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.STOPMESS==true)
                     state=1497960339;
                  else
                     state=944045515;
                  break;
               case 4:
                  if(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.PRO_ACT==false)
                     state=-980425433;
                  else
                     state=2094669981;
                  break;
               case 5:
                  executeResetReleased = EXECUTERESET==false;
                  state=-1305282718;
                  break;
               default:
                  state=1149059290;
                  break;
               }
               break;
            case 63:
               notAlarmStop=!GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.ALARM_STOP;
               state=1978007904;
               break;
            case 52:
               if(M_RESET==false)
                  state=-474462933;
               else
                  state=-132352866;
               break;
            case 25:
               ERRORID = 529;
               state = (int)key*1802874072^1542251694;
               break;
            case 60:
               // The message reset block is driven with MESSAGERESET held true for this call.
               KRC_MESSAGERESET_1.AXISGROUPIDX = AXISGROUPIDX;
               KRC_MESSAGERESET_1.MESSAGERESET = true;
               KRC_MESSAGERESET_1.OnCycle();
               state=1845435212;
               break;
            case 9:
               TON_2.PT = GLOBAL.MKTIME(1,0,5,0,0,0);
               TON_2.OnCycle();
               state = (int)key*-2017000569^-646371108;
               break;
            case 7:
               noMxaError = KRC_READMXAERROR_1.ERRORID==0;
               state=479760625;
               break;
            case 41:
               state=2063752262;
               break;
            case 73:
               if(noMxaError==true)
                  state=796369501;
               else
                  state=-2100665666;
               state = state^(int)key*-1551244694;
               break;
            case 22:
               if(TON_ON.Q==false)
                  state=-300048416;
               else
                  state=-474462933;
               break;
            case 27:
               M_STATE = 3;
               state = (int)key*621356189^1745185144;
               break;
            case 8:
               notUserSafe=!GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.USER_SAFE;
               state=348768499;
               break;
            case 82:
               // Returning to step 0 with ERRORID 0 clears the error state for the next run; case
               // 53 also returns to step 0 but keeps ERRORID.
               M_STATE = 0;
               ERRORID = 0;
               state = (int)key*-301162130^1831839714;
               break;
            case 23:
               ERRORID = 532;
               state = (int)key*2399993^1242183678;
               break;
            case 15:
               // TON_1 runs only in step 1 and is updated in case 69.
               TON_1.IN = M_STATE==1;
               TON_1.PT = GLOBAL.MKTIME(1,0,5,0,0,0);
               state=1282582017;
               break;
            case 3:
               if(confMessPulse==false)
                  state=1244810180;
               else
                  state=922215327;
               state = state^(int)key*-1126401128;
               break;
            case 10:
               state = (int)key*1334905509^772514222;
               break;
            case 13:
               // Branches on the group's AUTEXTCONTROL.MOVE_ENABLE request flag rather than on a
               // status field.
               if(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTCONTROL.MOVE_ENABLE == false)
                  state=-1544652101;
               else
                  state=704925909;
               break;
            case 57:
               if(ERRORID!=0)
                  state=-2132906535;
               else
                  state=-2144188511;
               break;
            case 48:
               // Sets the group's KRCCONTROL.RESET request; as with CONF_MESS, it is only ever
               // raised here.
               GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCCONTROL.RESET = true;
               state = (int)key*1070681180^-1105549909;
               break;
            case 80:
               state = (int)key*-944585855^743350300;
               break;
            case 56:
               ERRORID = 523;
               state = (int)key*-1757355847^-118930564;
               break;
            case 4:
               // Unlike the other error cases, this one sets ERROR directly as well as ERRORID.
               ERRORID = 506;
               ERROR = true;
               state = (int)key*1986746437^-942801576;
               break;
            case 37:
               // DISPACTIVE mirrors the group's PRO_ACT status.
               DISPACTIVE = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.PRO_ACT;
               state=-1167222982;
               break;
            case 81:
               if(GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].AUTEXTSTATE.PRO_ACT==true)
                  state=-2124483547;
               else
                  state=-101319875;
               break;
            case 55:
               M_RESET = true;
               state=173219306;
               break;
            case 35:
               state = (int)key*2013372203^1566479784;
               break;
            case 77:
            case 51:
            case 62:
            case 38:
            case 66:
            case 20:
               // TON_ON runs while a confirm or reset is requested and TON_OFF has not elapsed,
               // and TON_OFF runs once TON_ON has elapsed. With on-delay timers the pair therefore
               // cycles while a request is held, with TON_ON.Q alternating. TON_ON is updated
               // first, so TON_OFF sees its new Q in the same call.
               TON_ON.IN = (M_CONFMESS||M_RESET)&&TON_OFF.Q==false;
               TON_ON.PT = GLOBAL.MKTIME(1,200,0,0,0,0);
               TON_ON.OnCycle();
               TON_OFF.IN = (M_CONFMESS||M_RESET)&&TON_ON.Q;
               TON_OFF.PT = GLOBAL.MKTIME(1,100,0,0,0,0);
               TON_OFF.OnCycle();
               // Without a pending confirm request, the pulse is forced low.
               if(M_CONFMESS==false)
               {
                  confMessPulse=false;
                  state=-1742516825;
               }
               else
                  state=244638608;
               break;
            case 53:
               M_STATE = 0;
               state = (int)key*726552646^-1088106165;
               break;
            case 28:
               ERRORID = 508;
               state = (int)key*-199233710^-1627354541;
               break;
            case 72:
               // Indices above 5 join the path taken by indices below 1.
               if(AXISGROUPIDX>5)
                  state=-748143368;
               else
                  state=-2060393703;
               break;
            case 39:
               if(notUserSafe==true)
                  state=-323092031;
               else
                  state=1687732102;
               state = state^(int)key*320079351;
               break;
            case 67:
               ERRORID = 531;
               state = (int)key*1733598174^1808743423;
               break;
            case 83:
               if(notInitialized==false)
                  state=2074258941;
               else
                  state=582803370;
               state = state^(int)key*1508524994;
               break;
            // A key with no case is the only way out of the loop, and it ends this call.
            default:
               return;
            }
         }
      }

   }
}
