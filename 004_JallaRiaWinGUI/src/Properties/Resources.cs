namespace JallaRia.Win.Properties
{
    /// <summary>
    /// The window resources. PRC_SunriseLibrary is the Java library for 7-axis arms that the code tab
    /// saves as a zip; the library itself is not part of this program, so the embedded file is an
    /// empty zip archive.
    /// </summary>
    internal static class Resources
    {
        internal static byte[] PRC_SunriseLibrary
        {
            get
            {
                using (var s = typeof(Resources).Assembly.GetManifestResourceStream("JallaRia.Win.Properties.PRC_SunriseLibrary.zip"))
                using (var m = new System.IO.MemoryStream())
                {
                    s.CopyTo(m);
                    return m.ToArray();
                }
            }
        }
    }
}
