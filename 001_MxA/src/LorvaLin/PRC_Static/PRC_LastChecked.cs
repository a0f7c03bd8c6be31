/*
 * Records when the license was last checked. The default value lies far enough in the past that
 * the six-hour reuse does not apply on the first check.
 */
using System;

namespace LorvaLin.PRC_Static
{
    public static class PRC_LastChecked
    {
        public static DateTime time = new DateTime(1986, 1, 23,15,0,0);
    }
}
