/*
 * Two plain data holders: COORDSYS keeps TOOL, BASE and IPO_MODE shorts, CoordinateSystem six
 * floats, both with a uComplete value.
 */
namespace MxA
{
    //座標系
    public partial class COORDSYS
    {
        public short TOOL;
        public short BASE;
        public short IPO_MODE;
        public uint uComplete;

        public COORDSYS() { }
    }

    public partial class CoordinateSystem
    {
        public float X0, Y0, Z0, A0, B0, C0;
        public uint uComplete;

        public CoordinateSystem() { }
    }
}
