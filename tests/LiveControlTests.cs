using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using JallaRia;
using LorvaLin.Geometry;
using LorvaLin.mxA;
using LorvaLin.mxA.mxA_Classes;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class LiveControlTests
    {
        /// <summary>Live-control settings as the setup component fills them: the robot and tool put in.</summary>
        static PRC_mxA_Settings Settings(int robotport, int localport, int group) => new PRC_mxA_Settings
        {
            ipaddress = "127.0.0.1", robotport = robotport, localport = localport, robname = group,
            robot = PRC_Robots.PRC_KR6R700(), tool = PRC_Tools.PRC_CustomTool(new List<PRC_MeshCollection>(), new PRC_CartesianVals(0, 0, 100, 0, 0, 0, 2), false)
        };

        static bool WaitFor(Func<bool> condition, int ms = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end) { if (condition()) return true; Thread.Sleep(20); }
            return condition();
        }

        [Fact]
        public void ProgramRunsOnTheControllerStandIn()
        {
            var settings = Settings(47611, 47612, 1);
            var program = new List<PRC_CommandData>
            {
                PRC_Commands.PRC_AXISMove(0, -90, 90, 0, 45, 0, 30, ""),
                PRC_Commands.PRC_PTPMove(CoreJobTests.Down(600, 0, 450), 40, "110 000000", "C_PTP"),
                PRC_Commands.PRC_LINMove(CoreJobTests.Down(600, 100, 450), 0.5, "C_DIS"),
                PRC_Commands.PRC_DigOut(3, true, false, -1),
                PRC_Commands.PRC_WaitFor(2),
                PRC_Commands.PRC_LINMove(CoreJobTests.Down(550, 100, 400), 0.5, "C_DIS"),
                PRC_Commands.PRC_AnOut(1, 0.25),
                PRC_Commands.PRC_LINMove(CoreJobTests.Down(550, -50, 400), 0.5, "C_DIS"),
                PRC_Commands.PRC_DigOut(5, true, false, -1),
            };
            using (var krc = new KrcController.KrcController(47611, 47612))
            {
                var mxa = new KUKAprc_mxA();
                PRC_mxA_ReturnData last = null;
                var states = new HashSet<PRC_mxA_ControllerState>();
                mxa.mxA_Updated += (s, e) => { last = e.returndata; states.Add(e.returndata.ControllerState); };
                mxa.PRC_ControlmxA(true, false, settings, program, 40);          // a plain list, as the component hands it over

                Assert.True(WaitFor(() => last != null && last.ProcessData.GetProgressNormalized() == 1.0), last?.ProcessData.GetDebugData());
                // the initialisation, the start move, then the program in its order (output 3 before
                // the wait it precedes, analog output 1 before the last LIN, output 5 at the end)
                var orders = krc.Received.ToList();
                Assert.Equal(new[] { 31, 1, 1, 1, 1, 10, 32, 1, 13, 1, 10 }, orders.Select(o => o.CommandId));
                Assert.Equal(new[] { -90f, 90f, 0f, 45f }, orders[2].Reals.Skip(2).Take(4));      // the AXIS move
                Assert.Equal(new[] { 600f, 0f, 450f }, orders[3].Reals.Skip(1).Take(3));          // the PTP
                Assert.Equal(new[] { 600f, 100f, 450f }, orders[4].Reals.Skip(1).Take(3));
                Assert.Equal(3, orders[5].Ints[1]);
                Assert.True(orders[5].Bools[2]);
                Assert.Equal(2, orders[6].Ints[1]);                                              // wait for input 2
                Assert.Equal(new[] { 550f, 100f, 400f }, orders[7].Reals.Skip(1).Take(3));
                Assert.Equal(1, orders[8].Ints[1]);
                Assert.Equal(0.25f, orders[8].Reals[1]);
                Assert.Equal(new[] { 550f, -50f, 400f }, orders[9].Reals.Skip(1).Take(3));
                Assert.Equal(5, orders[10].Ints[1]);
                Assert.Equal(40, krc.Override);

                Assert.True(WaitFor(() => last.ControllerState == PRC_mxA_ControllerState.HALTED));
                Assert.Contains(PRC_mxA_ControllerState.ACTIVE, states);
                Assert.Equal(550, last.CartesianPosition.x_val, 3);
                Assert.Equal(-50, last.CartesianPosition.y_val, 3);
                Assert.Equal(new[] { 1f, 0.25f, 1f }, new[] { last.OutputBuffer[3], last.OutputBuffer[-1], last.OutputBuffer[5] });
                Assert.Equal("", last.ProcessData.GetProgramName());

                mxa.PRC_ControlmxA(false, false, settings, null, 0);
                Assert.True(mxa.task.IsCompleted);
            }
        }

        [Fact]
        public void WithoutAControllerTheStateStaysOffline()
        {
            var settings = Settings(47621, 47622, 4);
            var mxa = new KUKAprc_mxA();
            var states = new List<PRC_mxA_ControllerState>();
            mxa.mxA_Updated += (s, e) => states.Add(e.returndata.ControllerState);
            mxa.PRC_ControlmxA(true, false, settings, new List<PRC_CommandData> { PRC_Commands.PRC_LINMove(CoreJobTests.Down(500, 0, 500), 0.2, "") }, 10);
            Assert.True(WaitFor(() => states.Count >= 3, 5000));
            Assert.All(states.ToList(), s => Assert.Equal(PRC_mxA_ControllerState.OFFLINE, s));
            // nothing was handed over: the start move, the PTP to the LIN's start, the LIN
            Assert.Equal(new[] { PRC_CommandType.AXIS, PRC_CommandType.PTP, PRC_CommandType.LIN }, mxa.mxA_MainLoop.mxA_DatasetBuffer.Select(o => o.cmdtype).ToArray());
            mxa.CleanUp();
            Assert.True(mxa.task.IsCompleted);
            Assert.False(mxa.task.IsFaulted);
        }

        /// <summary>
        /// The API object as its constructor leaves it once the licence check passes: the live-control
        /// state built and the update handler attached. The check itself is not run; nothing makes a
        /// licence.
        /// </summary>
        static KUKAprc_mxA_API BehindTheLicenceCheck()
        {
            var api = (KUKAprc_mxA_API)FormatterServices.GetUninitializedObject(typeof(KUKAprc_mxA_API));
            typeof(KUKAprc_mxA).GetConstructor(Type.EmptyTypes).Invoke(api, null);
            typeof(KUKAprc_mxA_API).GetField("ov", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(api, (short)15);
            var handler = typeof(KUKAprc_mxA_API).GetMethod("mxARTData", BindingFlags.NonPublic | BindingFlags.Instance);
            api.mxA_Updated += (EventHandler<PRC_mxA_UpdatedEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<PRC_mxA_UpdatedEventArgs>), api, handler);
            return api;
        }

        [Fact]
        public async Task ApiDrivesTheControllerAndReportsTheRobotsPose()
        {
            Assert.Throws<Exception>(() => new KUKAprc_mxA_API(""));          // no licence here
            var api = BehindTheLicenceCheck();
            var settings = Settings(47631, 47632, 2);
            settings.tool = PRC_Tools.PRC_Flange();
            using (var krc = new KrcController.KrcController(47631, 47632))
            {
                Assert.Equal(PRC_mxAResult.Success, await api.StartmxA(settings));
                var moves = new List<PRC_CommandData>
                {
                    PRC_Commands.PRC_PTPMove(CoreJobTests.Down(600, 50, 450), 30, "110", "C_PTP"),
                    PRC_Commands.PRC_AXISMove(10, -80, 100, 20, 40, 30, 30, ""),
                };
                Assert.Equal(PRC_mxAResult.Success, api.AddCommands(moves, "two"));
                Assert.Equal(PRC_mxAResult.Success, await api.WaitForCommandEnd("two", 20000));
                Assert.Equal(1, api.GetProgress());
                Assert.Equal(new[] { 10.0, -80, 100, 20, 40, 30 }, api.GetAxisPosition().PRC_AxValstoList().Take(6));
                Assert.Equal(new[] { 600.0, 50, 450 }, new[] { api.GetCartesianPosition().x_val, api.GetCartesianPosition().y_val, api.GetCartesianPosition().z_val });

                // one plane per part: the base, six links, the tool (here the flange) at the pose's forward kinematics
                var planes = api.GetRobotTransformations();
                Assert.Equal(8, planes.Count);
                var axis = new PRC_CommandData(new PRC_PTPAxismove(api.GetAxisPosition(), "", 0, new PRC_IOState(), new PRC_ToolState(settings.tool)), 0);
                var fk = KinematicMethods.PRC_ForwardKinematic(new List<PRC_CommandData> { axis }, settings.robot)[0].PTPAxisMove.pln_tool;
                Assert.True(planes[7].Origin.DistanceTo(fk.Origin) < 1e-3, planes[7] + " " + fk);
                Assert.True((planes[7].ZAxis - fk.XAxis).Length < 1e-6);

                Assert.Equal(PRC_mxAResult.Success, api.SetOV(55));
                Assert.True(WaitFor(() => krc.Override == 55));
                Assert.Equal(PRC_mxAResult.Success, await api.StopmxA());
                Assert.True(api.task.IsCompleted);
                api.CleanUp();
            }
        }
    }
}
