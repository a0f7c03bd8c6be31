using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using JallaRia;
using LorriLor.PRC_Components.PRC_Utilities;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The communicator's solve stops at the licence check, so this runs what its solve does after
    /// the check, in the same order: it creates the socket to the arm's IP (port 30000) and starts
    /// receiving, queues the commands, runs the sender, and reads the feedback queue.
    /// </summary>
    public class SunriseCommunicatorTests
    {
        static readonly Type Comm = typeof(PRC_SunriseCommunicator);
        /// <summary>
        /// Reads private static fields by name. A rename in PRC_SunriseCommunicator only breaks
        /// this at run time.
        /// </summary>
        static object Static(string name) => Comm.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        [Fact]
        public void CommandsGoToTheArmAndItsFeedbackComesBack()
        {
            using (var arm = new SunriseController.SunriseController())
            using (var socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                var flags = BindingFlags.NonPublic | BindingFlags.Static;
                Comm.GetField("target", flags).SetValue(null, new IPEndPoint(IPAddress.Parse("127.0.0.1"), 30000));
                Comm.GetField("socket", flags).SetValue(null, socket);
                // Receiving starts before anything is sent, so feedback that answers the first
                // command is not missed.
                socket.BeginReceive((AsyncCallback)Delegate.CreateDelegate(typeof(AsyncCallback), Comm.GetMethod("OnUdpData", flags)), socket);

                var target = new Plane(new Point3d(400, 50, 300), new Vector3d(0, 0, -1), new Vector3d(0, 1, 0));
                var soft = PRC_Utilities.PRC_SunriseCompliance(PRC_Commands.PRC_LINMove(target, 0.1, "C_DIS"), new Vector3d(2000, 2000, 500), new Vector3d(0, 0, -5));
                var cmds = new[] { PRC_Commands.PRC_AXISMove(10, -20, 30, 40, 50, 60, 0, "C_PTP"), soft, PRC_Commands.PRC_DigOut(3, true, false, -1) };
                var input = (ConcurrentQueue<PRC_SunriseInputData>)Static("SunriseInputQueue");
                foreach (var c in cmds) input.Enqueue(new PRC_SunriseInputData { cmd = c, IP = "127.0.0.1" });
                ((Task)Comm.GetMethod("UDPSend", flags).Invoke(null, null)).Wait(5000);

                var feedback = (ConcurrentQueue<PRC_SunriseFeedbackData>)Static("SunriseFeedbackQueue");
                // Polls for up to 100 × 20 ms = 2 s for three feedback entries. The asserts run
                // even if fewer arrive.
                for (int i = 0; i < 100 && feedback.Count < 3; i++) Thread.Sleep(20);
                var sent = arm.Snapshot();
                Assert.Equal("AXIS,10,-20,0,30,40,50,60,15,C_PTP", string.Join(",", sent[0]));   // speed 0 takes the default 15
                Assert.Equal("LINCOMP", sent[1][0]);
                Assert.Equal(400, double.Parse(sent[1][1]), 6);
                // After the first ten fields, LINCOMP carries the stiffness X, Y, Z and then the
                // additional force X, Y, Z.
                Assert.Equal(new[] { "2000", "2000", "500", "0", "0", "-5" }, sent[1].Skip(10));
                Assert.Equal("DIGOUT,3,True,False", string.Join(",", sent[2]));

                var last = feedback.ToArray().Last();
                Assert.Equal(10, last.axispos.PTPAxisMove.axisvals.a01_val);
                Assert.Equal(60, last.axispos.PTPAxisMove.axisvals.a06_val);
                Assert.Equal(400, last.cartpos.Origin.X, 6);
                Assert.Equal(295, last.forcevec[1].Z, 6);
            }
        }
    }
}
