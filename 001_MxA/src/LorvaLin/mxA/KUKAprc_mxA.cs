using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using LorvaLin.mxA.mxA_Classes;
using LorvaLin.mxA.mxa_Methods;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using MxA;

namespace LorvaLin.mxA
{
    /// <summary>The queue of the live-control loop.</summary>
    public class PRC_mxA_MainLoop
    {
        /// <summary>Controller orders not yet handed to the controller, in program order.</summary>
        public List<PRC_mxA_Command> mxA_DatasetBuffer = new List<PRC_mxA_Command>();
        /// <summary>How many orders have been handed to the controller since the start or the last reset.</summary>
        public int mxA_cmdbufferidx;
        /// <summary>Program override in percent, sent every cycle.</summary>
        public int MX_PROGOVSPEED = 15;
        /// <summary>The command tag (collector tag) of each order, keyed by order.</summary>
        internal Dictionary<PRC_mxA_Command, string> tags = new Dictionary<PRC_mxA_Command, string>();
    }

    /// <summary>
    /// Live control of a robot controller through the MxA function blocks. PRC_ControlmxA(run: true)
    /// starts a background loop (task, cts) that cycles MxA.ROBOT: it waits for the controller's
    /// input image on the settings' local port, cycles the automatic-external, override and
    /// position blocks and the queued move and IO blocks, writes the output image to the
    /// settings' IP address and robot port, and raises mxA_Updated with the controller's state.
    /// Orders are handed over one at a time in program order (each block keeps EXECUTECMD set until
    /// the controller reports it done). No answer for a second means OFFLINE. With an actual axis
    /// position, each update carries the settings' robot and tool placed at it.
    /// </summary>
    public class KUKAprc_mxA
    {
        public event EventHandler<PRC_mxA_UpdatedEventArgs> mxA_Updated;
        public PRC_mxA_MainLoop mxA_MainLoop;
        public Task task;
        public CancellationTokenSource cts;

        ROBOT robot;
        PRC_mxA_Settings settings;
        readonly object locker = new object();
        readonly List<PRC_mxA_Command> inflight = new List<PRC_mxA_Command>();
        readonly PRC_IOData outputs = new PRC_IOData();
        readonly List<int> errors = new List<int>();
        int done, total;
        string programname = "";

        /// <summary>
        /// run = false ends the loop. Otherwise the loop is started if it is not running, reset
        /// clears the queue and the PLC-side error ids, ov becomes the override, and cmds (each
        /// collector one program named by its tag, the plain commands between them one untagged
        /// program), prepared with the settings' robot and tool, are appended to the queue.
        /// </summary>
        public void PRC_ControlmxA(bool run, bool reset, PRC_mxA_Settings settings, List<PRC_CommandData> cmds, short ov)
        {
            if (!run)
            {
                CleanUp();
                return;
            }
            if (settings == null) return;
            if (task == null || task.IsCompleted) Start(settings);
            lock (locker)
            {
                if (reset)
                {
                    mxA_MainLoop.mxA_DatasetBuffer.Clear();
                    mxA_MainLoop.tags.Clear();
                    inflight.Clear();
                    errors.Clear();
                    done = total = mxA_MainLoop.mxA_cmdbufferidx = 0;
                    var g = GLOBAL.KRC_AXISGROUPREFARR[(short)settings.robname];
                    g.INTERRORID = 0;
                    g.INTFBERRORID = 0;
                }
                mxA_MainLoop.MX_PROGOVSPEED = ov;
                var programs = new List<PRC_CMDCollector>();
                foreach (var cmd in cmds ?? new List<PRC_CommandData>())
                {
                    if (cmd.cmdtype == PRC_CommandType.COLLECTOR) programs.Add(new PRC_CMDCollector(cmd.CMDCollector.cmds, cmd.CMDCollector.tag ?? ""));
                    else if (programs.Count > 0 && programs[programs.Count - 1].tag == null) programs[programs.Count - 1].cmds.Add(cmd);
                    else programs.Add(new PRC_CMDCollector(new List<PRC_CommandData> { cmd }, null));
                }
                foreach (var program in programs)
                {
                    var orders = mxA_Methods.PRC_to_mxACommands(Prepare(program.cmds, settings), this.settings);
                    foreach (var order in orders.Concat(mxA_Methods.PRC_GetLastIOCommands(program.cmds, this.settings)))
                    {
                        mxA_MainLoop.mxA_DatasetBuffer.Add(order);
                        mxA_MainLoop.tags[order] = program.tag ?? "";
                        total++;
                    }
                }
            }
        }

        /// <summary>
        /// The commands as RunPRC prepares them, with the settings' robot, tool, base and start and
        /// end moves: numbered and framed by the start move and the end move or halt, external axes
        /// set, each move stamped with its tool, IO and status (AXIS moves posed by the forward
        /// kinematics). The outputs that end the program are left to PRC_GetLastIOCommands; a
        /// program without a move gives no commands.
        /// </summary>
        static List<PRC_CommandData> Prepare(List<PRC_CommandData> cmds, PRC_mxA_Settings settings)
        {
            int count = cmds.Count;
            while (count > 0 && (cmds[count - 1].cmdtype == PRC_CommandType.DIGIO || cmds[count - 1].cmdtype == PRC_CommandType.ANIO)) count--;
            var prc = new PRC_GUISettings(true)
            {
                base_cart = settings.base_cart, initialstatus = settings.initialstatus, PTPstartspeed = settings.PTPstartspeed, LINstartspeed = settings.LINstartspeed,
                robot_startax = settings.axisstart ? settings.robot_startax : new PRC_AxVals { a01_val = double.NaN },
                robot_endax = settings.robot_endax, haltatend = !settings.axisend
            };
            settings.robot.robotbase = prc.base_cart;
            var prepared = MainMethods.PRC_PreprocessData(cmds.Take(count).Select(c => new PRC_CommandData(c)).ToList(), prc, settings.robot);
            if (prepared.Count == 0) return prepared;
            MainMethods.PRC_SetExternalAxes(ref prepared, settings.robot, settings.tool, prc);
            MainMethods.PRC_AssignToolStatusIO(ref prepared, settings.robot, settings.tool, prc);
            return prepared;
        }

        void Start(PRC_mxA_Settings settings)
        {
            CleanUp();
            this.settings = new PRC_mxA_Settings(settings);
            mxA_MainLoop = new PRC_mxA_MainLoop();
            robot = new ROBOT
            {
                AXISGROUPIDX = (short)settings.robname,
                IpSendAddr = IPAddress.Parse(settings.ipaddress),
                IpSendPort = (ushort)settings.robotport,
                IpRecvPort = (ushort)settings.localport
            };
            robot._sndSocket = new UdpClient();
            robot.destination = new IPEndPoint(robot.IpSendAddr, robot.IpSendPort);
            cts = new CancellationTokenSource();
            var token = cts.Token;
            task = Task.Run(() => Loop(token));
        }

        /// <summary>Ends the loop and frees the sockets.</summary>
        public void CleanUp()
        {
            if (cts != null && !cts.IsCancellationRequested) cts.Cancel();
            try { task?.Wait(2000); } catch (AggregateException) { }
            robot?._rcvSocket?.Dispose();
            robot?._sndSocket?.Dispose();
            robot = null;
        }

        async Task Loop(CancellationToken ct)
        {
            short grp = (short)settings.robname;
            var aut = new KRC_AUTOMATICEXTERNAL { AXISGROUPIDX = grp, MOVE_ENABLE = true, CONF_MESS = true, DRIVES_ON = true, ENABLE_T1 = true, ENABLE_T2 = true, ENABLE_AUT = true, ENABLE_EXT = true };
            var ovr = new KRC_SETOVERRIDE { AXISGROUPIDX = grp };
            var pos = new KRC_READACTUALPOSITION { AXISGROUPIDX = grp };
            var axpos = new KRC_READACTUALAXISPOSITION { AXISGROUPIDX = grp };
            var din = new KRC_READDIGITALINPUT1TO8 { AXISGROUPIDX = grp };
            DateTime lastread = DateTime.MinValue;
            while (!ct.IsCancellationRequested)
            {
                var g = GLOBAL.KRC_AXISGROUPREFARR[grp];
                using (var cycle = CancellationTokenSource.CreateLinkedTokenSource(ct))
                {
                    cycle.CancelAfter(250);
                    await robot.OnCycleRead(cycle.Token);
                }
                if (ct.IsCancellationRequested) break;
                if (g.READDONE)
                {
                    lastread = DateTime.Now;
                    aut.EXT_START = g.INITIALIZED;
                    aut.OnCycle();
                    ovr.OVERRIDE = (short)Math.Max(0, Math.Min(100, mxA_MainLoop.MX_PROGOVSPEED));
                    ovr.OnCycle();
                    lock (locker) CycleOrders(g);
                    await robot.OnCycleWrite();
                }
                pos.OnCycle();
                axpos.OnCycle();
                din.OnCycle();
                bool online = g.ONLINE && (DateTime.Now - lastread).TotalSeconds < 1;
                PRC_mxA_ReturnData data;
                lock (locker) data = ReturnData(g, online, din);
                mxA_Updated?.Invoke(this, new PRC_mxA_UpdatedEventArgs(data, axpos.VALID && settings.robot != null ? DisplayMeshes(data.AxisPosition) : null));
            }
        }

        /// <summary>
        /// The settings' robot with its tool and external axes at an axis position: one mesh per part
        /// (the robot's seven mesh parts, the tool, two per external axis), its position set to that
        /// part's plane from the robot's link transformations.
        /// </summary>
        List<Geometry.Mesh> DisplayMeshes(PRC_AxVals axisposition)
        {
            PRC_RobotData robot = settings.robot;
            robot.robotbase = settings.base_cart;
            var pose = new List<PRC_CommandData> { new PRC_CommandData(new PRC_PTPAxismove(axisposition, "", 0, new PRC_IOState(), new PRC_ToolState(settings.tool)), 0) };
            var planes = (robot.robtype == PRC_KinematicType.robot7dof ? iiwaSunriseMethods.PRC_iiwa_CalculateTransformations(pose, robot) : KinematicMethods.PRC_CalculateTransformations(pose, robot))[0].robotplnpos;
            var parts = robot.robotgeo.robomesh.Take(7).Concat(new[] { settings.tool.toolgeo?.FirstOrDefault() ?? new Geometry.PRC_MeshCollection() })
                .Concat(robot.externalaxes.SelectMany(x => x.extaxgeo.Take(2)));
            return parts.Zip(planes, (part, pln) =>
            {
                var mesh = AuxMethods.PRC_JoinMesh(part.GetHighResMesh());
                mesh.position = pln;
                return mesh;
            }).ToList();
        }

        /// <summary>Cycles the orders on the controller, retires finished ones and hands over the next.</summary>
        void CycleOrders(AXIS_GROUP_REF g)
        {
            foreach (var order in inflight.ToList())
            {
                var st = Cycle(order);
                if (st.done || st.error != 0)
                {
                    inflight.Remove(order);
                    done++;
                    if (st.error != 0) errors.Add(st.error);
                    else if (order.dout != null) outputs[order.dout.NUMBER] = order.dout.VALUE ? 1 : 0;
                    else if (order.aout != null) outputs[-order.aout.NUMBER] = order.aout.VALUE;
                }
            }
            // One order at a time waits for the controller to take it.
            if (!g.INITIALIZED || inflight.Any(o => !Cycle(o, false).busy)) return;
            while (mxA_MainLoop.mxA_DatasetBuffer.Count > 0)
            {
                var next = mxA_MainLoop.mxA_DatasetBuffer[0];
                mxA_MainLoop.mxA_DatasetBuffer.RemoveAt(0);
                mxA_MainLoop.mxA_cmdbufferidx++;
                programname = mxA_MainLoop.tags.TryGetValue(next, out var tag) ? tag : "";
                if (next.ptp == null && next.axis == null && next.lin == null && next.dout == null && next.aout == null && next.waitfor == null)
                {
                    done++;         // WAIT: nothing for the controller to do
                    continue;
                }
                inflight.Add(next);
                Cycle(next);
                break;
            }
        }

        /// <summary>Cycles the order's block (or only reads its outputs) and returns its state.</summary>
        static (bool busy, bool done, int error) Cycle(PRC_mxA_Command o, bool run = true)
        {
            if (o.lin != null) { if (run) o.lin.OnCycle(); return (o.lin.BUSY, o.lin.DONE, o.lin.ERRORID); }
            if (o.ptp != null) { if (run) o.ptp.OnCycle(); return (o.ptp.BUSY, o.ptp.DONE, o.ptp.ERRORID); }
            if (o.axis != null) { if (run) o.axis.OnCycle(); return (o.axis.BUSY, o.axis.DONE, o.axis.ERRORID); }
            if (o.dout != null) { if (run) o.dout.OnCycle(); return (o.dout.BUSY, o.dout.DONE, o.dout.ERRORID); }
            if (o.aout != null) { if (run) o.aout.OnCycle(); return (o.aout.BUSY, o.aout.DONE, o.aout.ERRORID); }
            if (run) o.waitfor.OnCycle();
            return (o.waitfor.BUSY, o.waitfor.DONE, o.waitfor.ERRORID);
        }

        PRC_mxA_ReturnData ReturnData(AXIS_GROUP_REF g, bool online, KRC_READDIGITALINPUT1TO8 din)
        {
            var s = g.KRCSTATE;
            var a = g.AUTEXTSTATE;
            var data = new PRC_mxA_ReturnData
            {
                AxisPosition = new PRC_AxVals(s.AXISACT.A1, s.AXISACT.A2, s.AXISACT.A3, s.AXISACT.A4, s.AXISACT.A5, s.AXISACT.A6, s.AXISACT.E1, s.AXISACT.E2, s.AXISACT.E3, s.AXISACT.E4, 0),
                CartesianPosition = new PRC_CartesianVals(s.POSACT.X, s.POSACT.Y, s.POSACT.Z, s.POSACT.A, s.POSACT.B, s.POSACT.C, s.BASEACT),
                CurrentBase = new PRC_CartesianVals(0, 0, 0, 0, 0, 0, s.BASEACT),
                CurrenTool = new PRC_CartesianVals(0, 0, 0, 0, 0, 0, s.TOOLACT),
                OutputBuffer = new PRC_IOData(outputs),
                ControllerState = !online ? PRC_mxA_ControllerState.OFFLINE
                    : inflight.Count > 0 || mxA_MainLoop.mxA_DatasetBuffer.Count > 0 || s.GROUPSTATE == 1 ? PRC_mxA_ControllerState.ACTIVE
                    : PRC_mxA_ControllerState.HALTED
            };
            if (settings.readdigital && din.VALID)
            {
                bool[] ins = { din.IN1, din.IN2, din.IN3, din.IN4, din.IN5, din.IN6, din.IN7, din.IN8 };
                for (int i = 0; i < 8; i++) data.InputState[i + 1] = ins[i] ? 1 : 0;
            }
            var p = data.ProcessData;
            p.SetBuffer(mxA_MainLoop.mxA_DatasetBuffer.Count);
            p.SetQueue(s.QUEUECOUNT);
            p.SetProgramName(inflight.Count > 0 ? programname : "");
            p.SetProgress(done, total);
            p.SetDebugData($"online {online}, initialized {g.INITIALIZED}, sent {mxA_MainLoop.mxA_cmdbufferidx}, on the controller {inflight.Count}, done {done}/{total}, errors {string.Join(" ", errors)}");
            // The 15 status words mxA_GetErrorMessages reads: interpreter codes, then flags.
            var flags = new[] { !online, !g.INITIALIZED, !a.EXT, !g.AUTEXTCONTROL.MOVE_ENABLE, !a.USER_SAFE, a.STOPMESS, !a.PERI_RDY, !a.PRO_ACT };
            p.SetErrorCodes(new List<int> { s.ERRORID, s.ERRORIDSUB, s.ERRORIDPCOS, g.INTERRORID, g.INTFBERRORID, 0, 0 }.Concat(flags.Select(f => f ? 1 : 0)).ToList());
            return data;
        }
    }
}
