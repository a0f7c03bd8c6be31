using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using MxA;
using Xunit;

namespace Tests
{
    public class MxABlockTests
    {
        // The controller's input image as KRC_READAXISGROUP reads it (layout in its summary).
        static byte[] StatusImage(byte heartbeat, int cmdIdRet, int orderIdRet, float[] posact)
        {
            var b = new byte[256];
            b[0] = 0b0000_1110;                      // ALARM_STOP, USER_SAFE, PERI_RDY
            b[2] = 0b0001_0000;                      // EXT
            b[4] = 0b0000_0011;                      // POSACTVALID, AXISACTVALID
            b[6] = heartbeat;
            b[15] = 3;                               // QUEUECOUNT
            b[18] = 2; b[19] = 35;                   // STATUS, TURN
            System.BitConverter.GetBytes(17).CopyTo(b, 20);      // ERRORID
            for (int i = 0; i < posact.Length; i++)
                System.BitConverter.GetBytes(posact[i]).CopyTo(b, 44 + 4 * i);
            System.BitConverter.GetBytes(cmdIdRet).CopyTo(b, 140);
            System.BitConverter.GetBytes(orderIdRet).CopyTo(b, 144);
            System.BitConverter.GetBytes(orderIdRet).CopyTo(b, 152);   // STATERETURN[1].SR_ORDERID
            b[192] = 5;                                                // STATERETURN[1].SR_STATE: active
            System.BitConverter.GetBytes(cmdIdRet ^ orderIdRet).CopyTo(b, 148); // checksum, no data
            return b;
        }

        [Fact]
        public void ReadAxisGroupDecodesStatusImage()
        {
            var rag = new KRC_READAXISGROUP { AXISGROUPIDX = 2, KRC4_INPUT = StatusImage(7, 1, 42, new float[] { 100.5f, -20f, 300f, 90f, 0f, 180f }) };
            rag.OnCycle();
            var g = GLOBAL.KRC_AXISGROUPREFARR[2];
            Assert.True(g.READDONE && g.ONLINE && g.READAXISGROUPINIT);
            Assert.Equal(100.5f, g.KRCSTATE.POSACT.X);
            Assert.Equal(-20f, g.KRCSTATE.POSACT.Y);
            Assert.Equal(180f, g.KRCSTATE.POSACT.C);
            Assert.Equal((short)2, g.KRCSTATE.POSACT.STATUS);
            Assert.Equal((short)35, g.KRCSTATE.POSACT.TURN);
            Assert.Equal(17, g.KRCSTATE.ERRORID);
            Assert.Equal((short)3, g.KRCSTATE.QUEUECOUNT);
            Assert.True(g.KRCSTATE.POSACTVALID && g.AUTEXTSTATE.PERI_RDY && g.AUTEXTSTATE.EXT && !g.AUTEXTSTATE.RC_RDY1);
            Assert.Equal(42, g.CMDSTATE.ORDERIDRET);
            Assert.Equal(42, g.CMDSTATE.STATERETURN[1].SR_ORDERID);
            Assert.Equal((short)5, g.CMDSTATE.STATERETURN[1].SR_STATE);
            Assert.Equal(g.CMDSTATE.CMDDATARETCSKRC, g.CMDSTATE.CMDDATARETCSPLC);

            // The same heartbeat for ten images takes the group offline.
            for (int i = 0; i < 10; i++) rag.OnCycle();
            Assert.False(g.ONLINE);
        }

        [Fact]
        public void LinearMoveIsPackedIntoTheOutputImage()
        {
            const short grp = 3;
            var g = GLOBAL.KRC_AXISGROUPREFARR[grp];
            g.ONLINE = true; g.INITIALIZED = true; g.READDONE = true; g.READAXISGROUPINIT = true;
            g.DEF_VEL_CP = 2f; g.DEF_ACC_CP = 2f;

            var lin = new MC_MOVELINEARABSOLUTE { AXISGROUPIDX = grp, QUEUEMODE = 2, VELOCITY = 0.5f };
            lin.POSITION = new E6POS { X = 400f, Y = -150f, Z = 620f, A = 10f, B = 20f, C = 30f };
            lin.EXECUTE = true;
            lin.OnCycle();

            Assert.Equal(1, g.COMMAND.COMMANDID);
            Assert.True(g.COMMAND.ORDERID > 0);
            Assert.Equal(2, g.COMMAND.CMDPARINT[6]);          // LIN move type
            Assert.Equal(-25000, g.COMMAND.CMDPARINT[7]);     // 0.5 m/s against DEF_VEL_CP 2
            Assert.Equal(400f, g.COMMAND.CMDPARREAL[1]);
            Assert.Equal(620f, g.COMMAND.CMDPARREAL[3]);
            Assert.True(lin.COMBUSY);

            var output = new byte[256];
            var wag = new KRC_WRITEAXISGROUP { AXISGROUPIDX = grp, KRC4_OUTPUT = output };
            wag.OnCycle();
            Assert.Equal(0, wag.ERRORID);
            Assert.Equal(1, output[63]);                                  // single-part telegram
            Assert.Equal(g.COMMAND.ORDERID, System.BitConverter.ToInt32(output, 64));
            Assert.Equal(1, output[68]);                                  // CMDID
            Assert.Equal(2, output[69]);                                  // BUFFERMODE
            Assert.Equal(2, System.BitConverter.ToInt32(output, 76 + 4 * 5));   // INT slot 6
            Assert.Equal(400f, System.BitConverter.ToSingle(output, 136));      // REAL slot 1
            Assert.Equal(-150f, System.BitConverter.ToSingle(output, 140));
            Assert.Equal(output[62], output[196]);
        }

        [Fact]
        public void CommandBlocksWriteParametersOnRequestAndReportEachCycle()
        {
            const short grp = 4;
            var g = GLOBAL.KRC_AXISGROUPREFARR[grp];
            g.ONLINE = true; g.INITIALIZED = true; g.READDONE = true; g.READAXISGROUPINIT = true;

            // another command still holds the group's command slot: its parameters stay
            g.COMMAND.ORDERID = 99; g.COMMAND.COMMANDID = 1; g.COMMAND.CMDPARINT[1] = 7;
            var del = new KRC_CONVDELWPS { AXISGROUPIDX = grp, EXECUTECMD = true, CONVEYORNUMBER = 2 };
            del.OnCyle();
            Assert.Equal(7, g.COMMAND.CMDPARINT[1]);
            g.COMMAND.ORDERID = 0; g.COMMAND.COMMANDID = 0;
            del.OnCyle();
            Assert.Equal(69, g.COMMAND.COMMANDID);
            Assert.Equal(2, g.COMMAND.CMDPARINT[1]);

            g.COMMAND.ORDERID = 0; g.COMMAND.COMMANDID = 0;
            var soft = new KRC_READSOFTENDEXT { AXISGROUPIDX = grp, EXECUTECMD = true };
            soft.OnCycle();
            g.CMDSTATE.ORDERIDRET = g.LASTORDERID; g.CMDSTATE.CMDIDRET = 18; g.CMDSTATE.CMDDATARETURN[3] = -40f;
            soft.OnCycle();
            Assert.True(soft.DONE);
            Assert.Equal(-40f, soft.E2_MIN);
            soft.EXECUTECMD = false;
            soft.OnCycle();
            Assert.False(soft.DONE);                              // DONE falls with EXECUTECMD
            g.READDONE = false;
            soft.EXECUTECMD = true;
            soft.OnCycle();
            Assert.True(soft.ERROR);                              // a failure without data is reported
            Assert.Equal(507, soft.ERRORID);
            var sys = new KRC_READSYSVAR { AXISGROUPIDX = grp, EXECUTECMD = true };
            var tool = new KRC_READTOOLDATA { AXISGROUPIDX = grp, EXECUTECMD = true };
            sys.OnCycle();
            tool.OnCycle();
            Assert.Equal(507, sys.ERRORID);
            Assert.True(tool.ERROR);
        }

        [Fact]
        public async Task RobotDecodesEachDatagramOnItsReceivePort()
        {
            var robot = new ROBOT { AXISGROUPIDX = 5, IpRecvPort = 47615 };
            using (var cts = new CancellationTokenSource(2000))
            using (var sender = new UdpClient())
            {
                var read = robot.OnCycleRead(cts.Token);
                var image = StatusImage(9, 1, 42, new float[] { 250f });
                sender.Send(image, image.Length, "127.0.0.1", 47615);
                await read;
            }
            robot._rcvSocket.Dispose();
            Assert.Equal(250f, GLOBAL.KRC_AXISGROUPREFARR[5].KRCSTATE.POSACT.X);
        }

        [Fact]
        public void MoveBlockRejectsOutOfRangeGroup()
        {
            var ptp = new MC_MOVEDIRECTABSOLUTE { AXISGROUPIDX = 6, EXECUTE = true };
            ptp.OnCycle();
            Assert.True(ptp.ERROR);
            Assert.Equal(506, ptp.ERRORID);
        }
    }
}
