using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LorvaLin.Geometry;
using LorvaLin.mxA;
using LorvaLin.mxA.mxA_Classes;
using LorvaLin.PRC_Classes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class LiveControlTests
    {
        static PRC_CommandData Lin(double x, double y, double z, PRC_IOState io = null)
        {
            var move = new PRC_LINPTPmove(true, new Plane(new Point3d(x, y, z), Vector3d.XAxis, Vector3d.YAxis), "", 0.5,
                new PRC_CartesianVals(x, y, z, 0, 90, 0, 0), new PRC_AxVals(0, 0, 0, 0, 0, 0, double.NaN, double.NaN, double.NaN, double.NaN, 0))
            { toolstate = new PRC_ToolState(new PRC_ToolData()) };
            if (io != null) move.iostate = io;
            return new PRC_CommandData(PRC_CommandType.LIN, move);
        }

        static bool WaitFor(Func<bool> condition, int ms = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end) { if (condition()) return true; Thread.Sleep(20); }
            return condition();
        }

        [Fact]
        public void ProgramRunsOnTheControllerStandIn()
        {
            var settings = new PRC_mxA_Settings { ipaddress = "127.0.0.1", robotport = 47611, localport = 47612, robname = 1 };
            var program = new List<PRC_CommandData>
            {
                Lin(400, -100, 600),
                Lin(450, 120, 550, new PRC_IOState(new PRC_IOData { { 3, 1f } }))
            };
            using (var krc = new KrcController.KrcController(47611, 47612))
            {
                var mxa = new KUKAprc_mxA();
                PRC_mxA_ReturnData last = null;
                var states = new HashSet<PRC_mxA_ControllerState>();
                mxa.mxA_Updated += (s, e) => { last = e.returndata; states.Add(e.returndata.ControllerState); };
                mxa.PRC_ControlmxA(true, false, settings, new List<PRC_CommandData> { new PRC_CommandData(new PRC_CMDCollector(program, "job")) }, 40);

                Assert.True(WaitFor(() => last != null && last.ProcessData.GetProgressNormalized() == 1.0), last?.ProcessData.GetDebugData());
                var orders = krc.Received.Where(o => o.CommandId != 31).ToList();
                Assert.Equal(new[] { 1, 10, 1 }, orders.Select(o => o.CommandId));
                Assert.Equal(2, orders[0].MoveType);
                Assert.Equal(new[] { 400f, -100f, 600f }, orders[0].Reals.Skip(1).Take(3));
                Assert.Equal(3, orders[1].Ints[1]);
                Assert.True(orders[1].Bools[2]);
                Assert.Equal(new[] { 450f, 120f, 550f }, orders[2].Reals.Skip(1).Take(3));
                Assert.Equal(40, krc.Override);

                Assert.True(WaitFor(() => last.ControllerState == PRC_mxA_ControllerState.HALTED));
                Assert.Contains(PRC_mxA_ControllerState.ACTIVE, states);
                Assert.Equal(450, last.CartesianPosition.x_val, 3);
                Assert.Equal(550, last.CartesianPosition.z_val, 3);
                Assert.Equal(1f, last.OutputBuffer[3]);
                Assert.Equal("job", last.ProcessData.GetProgramName());

                mxa.PRC_ControlmxA(false, false, settings, null, 0);
                Assert.True(mxa.task.IsCompleted);
            }
        }

        [Fact]
        public void WithoutAControllerTheStateStaysOffline()
        {
            var settings = new PRC_mxA_Settings { ipaddress = "127.0.0.1", robotport = 47621, localport = 47622, robname = 4 };
            var mxa = new KUKAprc_mxA();
            var states = new List<PRC_mxA_ControllerState>();
            mxa.mxA_Updated += (s, e) => states.Add(e.returndata.ControllerState);
            mxa.PRC_ControlmxA(true, false, settings, new List<PRC_CommandData> { Lin(400, 0, 600) }, 10);
            Assert.True(WaitFor(() => states.Count >= 3, 5000));
            Assert.All(states.ToList(), s => Assert.Equal(PRC_mxA_ControllerState.OFFLINE, s));
            Assert.Single(mxa.mxA_MainLoop.mxA_DatasetBuffer);     // nothing was handed over
            mxa.CleanUp();
            Assert.True(mxa.task.IsCompleted);
            Assert.False(mxa.task.IsFaulted);
        }
    }
}
