namespace CalriBex
{
    //座標系
    public class COORDSYS
    {
        public short TOOL;
        public short BASE;
        public short IPO_MODE;

        /// <summary>
        /// rhs must not be null; all three shorts are copied.
        /// </summary>
        public void CopyFrom(COORDSYS rhs)
        {
            TOOL = rhs.TOOL;
            BASE = rhs.BASE;
            IPO_MODE = rhs.IPO_MODE;
        }
    }

}
