/*
 * Holds one process-wide integer behind a plain get/set property; it starts at -1.
 */
namespace LorvaLin.PRC_Static
{
    public static class MassCustomCounter
    {
        static int int_counter = -1;
        public static int GlobalCounter
        {
            get
            {

                return int_counter;
            }
            set
            {
                int_counter = value;

            }

        }
    }
}
