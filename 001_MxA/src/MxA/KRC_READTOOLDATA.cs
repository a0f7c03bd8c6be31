/*
 * Fetches a six-component frame (X, Y, Z, A, B, C) for tool number TOOLNO through a private
 * MXA_EXECUTECOMMAND instance stepped once per OnCycle call. With AXISGROUPIDX in 1..5, command id
 * 20 is set up for direct execution. TOOLNO goes into the axis group's CMDPARINT[1] when the inner
 * block requests parameters. Data slots 1 to 6 are written into the exposed FRAME when the inner
 * block reports returned data. An out-of-range index yields error 506 and the command is not run.
 */
using CalriBex;
namespace MxA
{
   public class KRC_READTOOLDATA
   {
      //-----------------------------------------------------------------------------------------------------------
      public short AXISGROUPIDX;
      public bool EXECUTECMD;
      public short TOOLNO;
 
      //-----------------------------------------------------------------------------------------------------------
      public bool DONE
      {
         get;
         private set;
      }
		   /// <summary>
		   /// Allocated once and then changed in place. The setter hands its value to CopyFrom on
		   /// this object, and OnCycle writes fields through the getter, so a reference a caller
		   /// holds sees later updates.
		   /// </summary>
		   public FRAME _TOOLDATA = new FRAME();
      public FRAME TOOLDATA
      {
         get
         {
            return _TOOLDATA; 
         }
         private set
         {
            _TOOLDATA.CopyFrom(value); 
         }
      }
      public bool ERROR
      {
         get;
         private set;
      }
      public int ERRORID
      {
         get;
         private set;
      }

      //-----------------------------------------------------------------------------------------------------------
      private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1
         = new MXA_EXECUTECOMMAND();
      //-----------------------------------------------------------------------------------------------------------
      public void OnCycle()
      {
         ERRORID = 0;
         if (AXISGROUPIDX > 0 && AXISGROUPIDX <= 5)
         {
            MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            MXA_EXECUTECOMMAND_1.CMDID = 20;
            MXA_EXECUTECOMMAND_1.BUFFERMODE = 0;
            MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;

            MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = false;
            MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            MXA_EXECUTECOMMAND_1.OnCycle();

            bool cprm = MXA_EXECUTECOMMAND_1.WRITECMDPAR;
            // TOOLNO reaches the command only on cycles where WRITECMDPAR is set.
            if (cprm == true) GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(TOOLNO);

            bool rtrn = MXA_EXECUTECOMMAND_1.READCMDDATARET;
            DONE = MXA_EXECUTECOMMAND_1.DONE;
            ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
            if (ERRORID > 0) ERROR = true;
            else ERROR = false;
            // Between data cycles the frame keeps its last contents.
            if (rtrn == true)
            {
               // Fields are written one by one into the same object. X, Y and Z come from slots 1
               // to 3, and A, B and C from slots 4 to 6.
               TOOLDATA.X = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1];
               TOOLDATA.Y = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[2];
               TOOLDATA.Z = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[3];

               TOOLDATA.A = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[4];
               TOOLDATA.B = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[5];
               TOOLDATA.C = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[6];
            }
         }
         else
         {
            ERRORID = 506;
            ERROR = true;
         }
      }
   }

}
