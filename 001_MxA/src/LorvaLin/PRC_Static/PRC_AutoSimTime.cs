namespace LorvaLin.PRC_Static
{
    /// <summary>The end time of the last simulated program, for automatic playback.</summary>
    public static class PRC_AutoSimTime
    {
        public static double autosimtime;
    }
}
