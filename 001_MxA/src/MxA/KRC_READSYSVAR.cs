/*
 * Reads up to ten float values for a caller-chosen INDEX by stepping a private MXA_EXECUTECOMMAND
 * instance once per OnCycle call. When AXISGROUPIDX passes the 1..5 check, the inner block is set
 * up for direct execution of command id 27 and run. When the inner block raises WRITECMDPAR, INDEX
 * is written into the axis group's CMDPARINT[1]. When it raises READCMDDATARET, slots 1 through 10
 * of CMDDATARETURN are copied into VALUE1 to VALUE10. DONE, ERRORID and ERROR follow the inner
 * block on every valid cycle.
 */
namespace MxA
{
   public class KRC_READSYSVAR
   {
      public short AXISGROUPIDX;
      public bool EXECUTECMD;

      /// <summary>
      /// Sent to the command only on cycles where the inner block asks for parameters. A change
      /// made between those cycles reaches the command at the next request.
      /// </summary>
      public short INDEX;

      public bool DONE
      {
         get;
         private set;
      }
      public float VALUE1
      {
         get;
         private set;
      }
      public float VALUE2
      {
         get;
         private set;
      }
      public float VALUE3
      {
         get;
         private set;
      }
      public float VALUE4
      {
         get;
         private set;
      }
      public float VALUE5
      {
         get;
         private set;
      }
      public float VALUE6
      {
         get;
         private set;
      }
      public float VALUE7
      {
         get;
         private set;
      }
      public float VALUE8
      {
         get;
         private set;
      }
      public float VALUE9
      {
         get;
         private set;
      }
      public float VALUE10
      {
         get;
         private set;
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
         // Reset first so that each cycle reports only its own outcome.
         ERRORID = 0;
          if (AXISGROUPIDX > 0 && AXISGROUPIDX <= 5)
          {
            MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            MXA_EXECUTECOMMAND_1.CMDID = 27;
            MXA_EXECUTECOMMAND_1.BUFFERMODE = 0;
            MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;

            MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = false;
            MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            // The inner block is stepped before WRITECMDPAR and READCMDDATARET are read, so both
            // flags refer to this cycle.
            MXA_EXECUTECOMMAND_1.OnCycle();

            bool cprm = MXA_EXECUTECOMMAND_1.WRITECMDPAR;
            // The parameter is written after the inner block has run, into the shared GLOBAL
            // axis-group entry, after conversion through GLOBAL.INT_TO_DINT. Other CMDPARINT slots
            // are not touched.
            if (cprm) GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(INDEX);

            bool rtrn = MXA_EXECUTECOMMAND_1.READCMDDATARET;
            DONE = MXA_EXECUTECOMMAND_1.DONE;
            ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
            // Any positive ERRORID sets ERROR, and zero or a negative code clears it.
            if (ERRORID > 0) ERROR = true;
            else ERROR = false;
            // The values are refreshed only when data comes back. Otherwise the previous values
            // remain.
            if (rtrn)
            {
               // VALUEn comes from CMDDATARETURN[n] and slot 0 is skipped, so VALUE10 reads slot
               // 10.
               VALUE1 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1];
               VALUE2 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[2];
               VALUE3 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[3];
               VALUE4 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[4];
               VALUE5 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[5];
               VALUE6 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[6];
               VALUE7 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[7];
               VALUE8 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[8];
               VALUE9 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[9];
               VALUE10 = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[10];
            }
         }
         else
         {
            // An index outside 1..5 skips the command entirely. INDEX is not written, and DONE and
            // VALUE1 to VALUE10 keep their earlier values.
            ERRORID = 506;
            ERROR = true;
         }
      }
   }

}
