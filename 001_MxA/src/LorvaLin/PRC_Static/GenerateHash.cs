/*
 * Gives each thread its own Random, seeded once from a shared Random, so threads can draw numbers
 * without sharing one instance.
 */
using System;

namespace LorvaLin.PRC_Static
{
    public static class GenerateHash
    {
        [ThreadStatic] static Random _local;
        public static int Next(int max)
        {
            var returnvar = 0;
            if (_local == null)
            {
                // Random is not thread-safe, so seeding from the shared instance is locked.
                lock (_global)
                { 
                _local = new Random(_global.Next());
                }
            }
            returnvar = _local.Next(max);
            return returnvar;
        }
        static Random _global = new Random();
    }
}
