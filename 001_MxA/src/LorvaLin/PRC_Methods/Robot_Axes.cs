using LorvaLin.PRC_Classes;

namespace LorvaLin.PRC_Methods
{
    /// <summary>Reading a position's axis values for the robot configuration.</summary>
    public static class Robot_Axes
    {
        /// <summary>
        /// The turn bits of a position as a binary string, A6 first: a bit is 1 when that axis is
        /// negative (e.g. only A1 negative gives "000001"). The external axes do not take part.
        /// </summary>
        public static string PRC_ReadSingleMovementAxis(PRC_AxVals axvals, double a01, double a02, double a03, double a04, double a05, double a06, double ext1, double ext2)
        {
            double[] a = { a06, a05, a04, a03, a02, a01 };
            var bits = new char[6];
            for (int i = 0; i < 6; i++) bits[i] = a[i] < 0 ? '1' : '0';
            return new string(bits);
        }
    }
}
