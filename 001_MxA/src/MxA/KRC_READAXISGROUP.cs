using CalriBex;
namespace MxA
{
    /// <summary>
    /// Read side of KRC_WRITEAXISGROUP: decodes the controller's input image (KRC4_INPUT, at least
    /// 252 bytes) into GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX]. Layout, first byte lowest:
    /// 0-3 AUTEXTSTATE flags in field order (bit n of byte n/8), 4 flags POSACTVALID, AXISACTVALID,
    /// BRAKEACTIVE, TOUCHUP, ABORTACTIVE, 5 IN_VAL_1TO8, 6 HEARTBEAT, 7 HEARTBEATPCOS, 8 TOOLACT,
    /// 9 BASEACT, 10 IPOMODEACT, 11 OVPROACT, 12 WORKSTATES, 13 AXWORKSTATES, 14 GROUPSTATE,
    /// 15 QUEUECOUNT, 16 TOUCHUP_INDEX, 17 TRANSMISSIONNORET, 18 POSACT.STATUS, 19 POSACT.TURN,
    /// 20/24/28/32/36 DINT ERRORID, ERRORIDSUB, ERRORIDPCOS, ACTIVEPOSORDERID, ACTIVEORDERIDB,
    /// 40 REAL VELACT, 44-91 REAL POSACT X Y Z A B C E1-E6, 92-139 REAL AXISACT A1-A6 E1-E6,
    /// 140/144/148 DINT CMDIDRET, ORDERIDRET, CMDDATARETCSKRC, 152-191 DINT SR_ORDERID 1-10,
    /// 192-201 BYTE SR_STATE 1-10, 204-251 REAL CMDDATARETURN 1-12.
    /// CMDDATARETCSPLC is this side's checksum of the returned data (CMDIDRET xor ORDERIDRET xor each
    /// value as DINT), which MXA_EXECUTECOMMAND compares with the controller's.
    /// The group is ONLINE while the heartbeat changes; after 10 images with the same heartbeat it
    /// is offline.
    /// </summary>
    public class KRC_READAXISGROUP
    {
        public short AXISGROUPIDX;
        public byte[] KRC4_INPUT;
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        private short LASTHEARTBEAT = -1;

        public void OnCycle()
        {
            ERRORID = 0;
            ERROR = false;
            if (AXISGROUPIDX < 1 || AXISGROUPIDX > 5)
            {
                ERRORID = 506;
                ERROR = true;
                return;
            }
            if (KRC4_INPUT == null || KRC4_INPUT.Length < 252)
                return;
            AXIS_GROUP_REF g = GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX];
            byte[] b = KRC4_INPUT;
            MXA_AUTEXT_STATE a = g.AUTEXTSTATE;
            bool[] ae = new bool[29];
            for (int i = 0; i < ae.Length; i++)
                ae[i] = BitUtil.IsBitSet(b[i / 8], i % 8);
            a.RC_RDY1 = ae[0]; a.ALARM_STOP = ae[1]; a.USER_SAFE = ae[2]; a.PERI_RDY = ae[3]; a.ROB_CAL = ae[4];
            a.IO_ACTCONF = ae[5]; a.STOPMESS = ae[6]; a.PGNO_FBIT_REFL = ae[7]; a.INTNOTAUS = ae[8]; a.PRO_ACT = ae[9];
            a.PGNO_REQ = ae[10]; a.APPL_RUN = ae[11]; a.PRO_MOVE = ae[12]; a.IN_HOME = ae[13]; a.ON_PATH = ae[14];
            a.NEAR_POSRET = ae[15]; a.ROB_STOPPED = ae[16]; a.T1 = ae[17]; a.T2 = ae[18]; a.AUT = ae[19]; a.EXT = ae[20];
            a.KCP_CONNECT = ae[21]; a.BRAKETEST_MONTIME = ae[22]; a.BRAKETEST_REQ_INT = ae[23]; a.BRAKETEST_WORK = ae[24];
            a.BRAKES_OK = ae[25]; a.BRAKETEST_WARN = ae[26]; a.MASTERINGTEST_REQ_INT = ae[27]; a.MASTERINGTESTSWITCH_OK = ae[28];

            MXA_KRC_STATE s = g.KRCSTATE;
            s.POSACTVALID = BitUtil.IsBitSet(b[4], 0);
            s.AXISACTVALID = BitUtil.IsBitSet(b[4], 1);
            s.BRAKEACTIVE = BitUtil.IsBitSet(b[4], 2);
            s.TOUCHUP = BitUtil.IsBitSet(b[4], 3);
            s.ABORTACTIVE = BitUtil.IsBitSet(b[4], 4);
            s.IN_VAL_1TO8 = b[5];
            s.HEARTBEAT = b[6];
            s.HEARTBEATPCOS = b[7];
            s.TOOLACT = b[8]; s.BASEACT = b[9]; s.IPOMODEACT = b[10]; s.OVPROACT = b[11];
            s.WORKSTATES = b[12]; s.AXWORKSTATES = b[13]; s.GROUPSTATE = b[14]; s.QUEUECOUNT = b[15];
            s.TOUCHUP_INDEX = b[16];
            g.CMDSTATE.TRANSMISSIONNORET = b[17];
            s.POSACT.STATUS = b[18];
            s.POSACT.TURN = b[19];
            int v;
            GLOBAL.MXA_GETIO_DINT(20, b, out v); s.ERRORID = v;
            GLOBAL.MXA_GETIO_DINT(24, b, out v); s.ERRORIDSUB = v;
            GLOBAL.MXA_GETIO_DINT(28, b, out v); s.ERRORIDPCOS = v;
            GLOBAL.MXA_GETIO_DINT(32, b, out v); s.ACTIVEPOSORDERID = v;
            GLOBAL.MXA_GETIO_DINT(36, b, out v); s.ACTIVEORDERIDB = v;
            float f;
            GLOBAL.MXA_GETIO_REAL(40, b, out f); s.VELACT = f;
            float[] r = new float[24];
            for (short i = 0; i < 24; i++)
                GLOBAL.MXA_GETIO_REAL((short)(44 + 4 * i), b, out r[i]);
            E6POS p = s.POSACT;
            p.X = r[0]; p.Y = r[1]; p.Z = r[2]; p.A = r[3]; p.B = r[4]; p.C = r[5];
            p.E1 = r[6]; p.E2 = r[7]; p.E3 = r[8]; p.E4 = r[9]; p.E5 = r[10]; p.E6 = r[11];
            E6AXIS x = s.AXISACT;
            x.A1 = r[12]; x.A2 = r[13]; x.A3 = r[14]; x.A4 = r[15]; x.A5 = r[16]; x.A6 = r[17];
            x.E1 = r[18]; x.E2 = r[19]; x.E3 = r[20]; x.E4 = r[21]; x.E5 = r[22]; x.E6 = r[23];

            MXA_COMMAND_STATUS c = g.CMDSTATE;
            GLOBAL.MXA_GETIO_DINT(140, b, out v); c.CMDIDRET = v;
            GLOBAL.MXA_GETIO_DINT(144, b, out v); c.ORDERIDRET = v;
            GLOBAL.MXA_GETIO_DINT(148, b, out v); c.CMDDATARETCSKRC = v;
            uint cs = GLOBAL.DINT_TO_DWORD(c.CMDIDRET) ^ GLOBAL.DINT_TO_DWORD(c.ORDERIDRET);
            for (short i = 1; i <= 10; i++)
            {
                GLOBAL.MXA_GETIO_DINT((short)(148 + 4 * i), b, out v);
                c.STATERETURN[i].SR_ORDERID = v;
                c.STATERETURN[i].SR_STATE = b[191 + i];
            }
            for (short i = 1; i <= 12; i++)
            {
                GLOBAL.MXA_GETIO_REAL((short)(200 + 4 * i), b, out f);
                c.CMDDATARETURN[i] = f;
                cs ^= GLOBAL.DINT_TO_DWORD(GLOBAL.REAL_TO_DINT(f));
            }
            c.CMDDATARETCSPLC = GLOBAL.DWORD_TO_DINT(cs);

            if (s.HEARTBEAT != LASTHEARTBEAT)
            {
                g.HEARTBEATTO = 0;
                LASTHEARTBEAT = s.HEARTBEAT;
            }
            else
            {
                g.HEARTBEATTO++;
            }
            g.ONLINE = g.HEARTBEATTO < 10;
            g.READAXISGROUPINIT = true;
            g.READDONE = true;
        }
    }
}
