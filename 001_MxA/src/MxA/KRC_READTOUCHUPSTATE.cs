/*
 * Reports the touch-up state of an axis group read directly from GLOBAL.KRC_AXISGROUPREFARR,
 * without issuing any command. Each OnCycle call checks AXISGROUPIDX against 1..5 and sets VALID
 * from the entry's INITIALIZED and ONLINE flags. It copies TOUCHUP and TOUCHUP_INDEX only while
 * VALID holds.
 */
namespace MxA
{
   public class KRC_READTOUCHUPSTATE
   {
      //-----------------------------------------------------------------------------------------------------------
      public short AXISGROUPIDX;

      //------------------------------------------------------------------------------------------------------------
      public bool VALID
      {
         get;
         private set;
      }
      public bool TOUCHUP
      {
         get;
         private set;
      }

      public short INDEX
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

      //------------------------------------------------------------------------------------------------------------
      public void OnCycle()
      {
         // ERRORID and ERROR are cleared only inside this branch. After an out-of-range index they
         // stay at 506 and true until a valid index is seen, and VALID, TOUCHUP and INDEX keep
         // their previous values.
         if (AXISGROUPIDX > 0 && AXISGROUPIDX <= 5)
         {
            ERRORID = 0;
            ERROR = false;
            VALID = (GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].INITIALIZED == true && GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].ONLINE == true);
            if (VALID)
            {
               TOUCHUP = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.TOUCHUP;
               INDEX = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].KRCSTATE.TOUCHUP_INDEX;
            }
            else
            {
               // When the group is not initialized or is offline, the outputs fall back to false
               // and 0 instead of holding earlier values.
               TOUCHUP = false;
               INDEX = 0;
            } 
         }
         else
         {
            ERRORID = 506;
            ERROR = true;
         }

      }
      //------------------------------------------------------------------------------------------------------------
   }
}
