/*
 * Lets code call Thread.CurrentThread.CurrentCulture = x and have it set
 * CultureInfo.CurrentCulture or CurrentUICulture; both properties are write-only.
 */
namespace LorvaLin.NetCoreAux.Threading
{
    using System.Globalization;

    // Compatibility between .NET and .NET Core
    public static class Thread
    {
        public static class CurrentThread
        {
            public static CultureInfo CurrentCulture
            {
                set { CultureInfo.CurrentCulture = value; }
            }

            public static CultureInfo CurrentUICulture
            {
                set { CultureInfo.CurrentUICulture = value; }
            }
        }
    }
}
