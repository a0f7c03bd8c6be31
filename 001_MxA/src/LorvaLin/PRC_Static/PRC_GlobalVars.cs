/*
 * Holds one mutable process-wide integer setting, initialised to 20000.
 */
namespace LorvaLin.PRC_Static
{
    public static class PRC_GlobalVars
    {
        public static int PRC_ToolPathTreshold = 20000;
    }
}
