/*
 * Reads twelve float values through a private MXA_EXECUTECOMMAND instance and exposes them as
 * minimum and maximum pairs E1 through E6. Each OnCycle call first checks AXISGROUPIDX against
 * 1..5. It then passes EXECUTECMD and a fixed direct-execution setup (command id 18, command size
 * 1, queue disabled) to the inner block and steps it. DONE, ERRORID and ERROR mirror the inner
 * block on every valid cycle. The limits are copied from slots 1 through 12 of the axis group's
 * CMDDATARETURN array in GLOBAL.KRC_AXISGROUPREFARR, but only when READCMDDATARET is set. The
 * inner block is stepped only from here, so the command moves forward only while OnCycle keeps
 * being called.
 */
namespace MxA
{
   //-----------------------------------------------------------------------------------------------------------
   public class KRC_READSOFTENDEXT
   {
      public bool DONE
      {
         get;
         private set;
      }

      public float E1_MIN
      {
         get;
         private set;
      }
      public float E1_MAX
      {
         get;
         private set;
      }
      public float E2_MIN
      {
         get;
         private set;
      }
      public float E2_MAX
      {
         get;
         private set;
      }
      public float E3_MIN
      {
         get;
         private set;
      }
      public float E3_MAX
      {
         get;
         private set;
      }
      public float E4_MIN
      {
         get;
         private set;
      }
      public float E4_MAX
      {
         get;
         private set;
      }
      public float E5_MIN
      {
         get;
         private set;
      }
      public float E5_MAX
      {
         get;
         private set;
      }
      public float E6_MIN
      {
         get;
         private set;
      }
      public float E6_MAX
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

      /// <summary>
      /// Created once with the instance and never reassigned, so the inner block's state carries
      /// over from one OnCycle call to the next.
      /// </summary>
      private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1
         = new MXA_EXECUTECOMMAND();

      //-----------------------------------------------------------------------------------------------------------
      public short AXISGROUPIDX;
      public bool EXECUTECMD;

      //-----------------------------------------------------------------------------------------------------------
      public void OnCycle()
      {
         // Cleared at the start of the cycle. The valid branch then overwrites it from the inner
         // block, and the invalid branch sets 506.
         ERRORID = 0;
         // Only indices 1 to 5 are accepted, so slot 0 of KRC_AXISGROUPREFARR is never addressed
         // here. For example, AXISGROUPIDX = 0 or 6 goes straight to the error branch, and the
         // inner block is not stepped on that cycle.
         if (AXISGROUPIDX > 0 && AXISGROUPIDX <= 5)
         {
            MXA_EXECUTECOMMAND_1.AXISGROUPIDX = AXISGROUPIDX;
            // EXECUTECMD is copied through unchanged on every cycle, and this class does no edge
            // detection of its own.
            MXA_EXECUTECOMMAND_1.EXECUTE = EXECUTECMD;
            MXA_EXECUTECOMMAND_1.CMDID = 18;
            MXA_EXECUTECOMMAND_1.BUFFERMODE = 0;
            MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
            MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = false;
            MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            MXA_EXECUTECOMMAND_1.OnCycle();
            // Sampled after the inner block has been stepped, so the flag belongs to this cycle's
            // result.
            bool rtrn = MXA_EXECUTECOMMAND_1.READCMDDATARET;
            DONE = MXA_EXECUTECOMMAND_1.DONE;
            ERRORID = MXA_EXECUTECOMMAND_1.ERRORID;
            // ERROR depends only on ERRORID being positive, so a zero or negative code leaves
            // ERROR false.
            if (ERRORID > 0) ERROR = true;
            else ERROR = false;
            // The twelve limits are refreshed only on cycles where the command has data to read
            // back. Otherwise they hold their previous values.
            if (rtrn)
            {
               // Slot 0 of CMDDATARETURN is not read. Axis n takes its MIN from slot 2n-1 and its
               // MAX from slot 2n, so E3 reads slots 5 and 6.
               E1_MIN = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1];
               E1_MAX = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[2];
               E2_MIN = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[3];
               E2_MAX = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[4];
               E3_MIN = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[5];
               E3_MAX = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[6];
               E4_MIN = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[7];
               E4_MAX = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[8];
               E5_MIN = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[9];
               E5_MAX = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[10];
               E6_MIN = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[11];
               E6_MAX = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].CMDSTATE.CMDDATARETURN[12];
            }
         }
         else
         {
            // With an out-of-range index the inner block is not run, and DONE and the twelve
            // limits keep the values they held from earlier cycles.
            ERRORID = 506;
            ERROR = true;
         }
      }
   }
}
