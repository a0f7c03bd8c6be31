/*
 * Shares one thread-safe dictionary of PRC_RTSyncData, keyed by integer, across the process.
 * Assigning the property replaces the dictionary for every reader.
 */
using LorvaLin.PRC_Classes;
using System.Collections.Concurrent;

namespace LorvaLin.PRC_Static
{
    public static class PRC_RTShare
    {
        static ConcurrentDictionary<int, PRC_RTSyncData> PRC_RTShareData = new ConcurrentDictionary<int, PRC_RTSyncData>();
        public static ConcurrentDictionary<int, PRC_RTSyncData> PRC_RTShareDataGlobal
        {
            get
            {
                return PRC_RTShareData;
            }
            set
            {
                PRC_RTShareData = value;
            }
        }

    }
}
