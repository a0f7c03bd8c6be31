/*
 * Bridges Grasshopper and a robot controller over UDP: it turns KUKA|prc commands into
 * comma-separated ASCII datagrams sent to port 30000 of the robot, and turns the robot's
 * comma-separated replies into axis, plane, force and buffer outputs. SolveInstance wraps each
 * command in PRC_SunriseInputData, puts it on a static concurrent queue and starts a background
 * UDPSend task that drains the queue, one datagram every 33 ms. OnUdpData is an asynchronous
 * receive callback that re-arms itself, parses 17-field replies through TryParseFeedback and
 * pushes them onto a second static queue. Each solve drains that queue and outputs only the newest
 * entry. The socket, target endpoint, both queues and the remembered speed and external-axis
 * values are static, so every instance of the component and both background paths share them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Grasshopper.Kernel;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using LorriLor.PRC_IOClasses;
using LorriLor.Properties;
using JallaRia;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_SunriseCommunicator : GH_Component
    {
        /// <summary>
        /// Newest feedback taken from the queue; it survives between solves so the outputs keep the
        /// last known state when no new reply has arrived, and its axispos and cartpos stay null
        /// until the first valid reply.
        /// </summary>
        private PRC_SunriseFeedbackData feedbackbuffer = new PRC_SunriseFeedbackData();

        /// <summary>
        /// Last known external axis value, starting at 0.0; AXIS, LIN and PTP commands whose e01 is
        /// NaN are sent with this value, and commands with a real e01 overwrite it.
        /// </summary>
        private static double e01buffer = 0.0;

        private double e1buffer;

        /// <summary>
        /// Written by SolveInstance on the UI thread and read by UDPSend on a pool thread, hence
        /// the concurrent queue.
        /// </summary>
        private static ConcurrentQueue<PRC_SunriseInputData> SunriseInputQueue = new ConcurrentQueue<PRC_SunriseInputData>();

        /// <summary>
        /// Written by the OnUdpData callbacks and emptied in SolveInstance.
        /// </summary>
        private static ConcurrentQueue<PRC_SunriseFeedbackData> SunriseFeedbackQueue = new ConcurrentQueue<PRC_SunriseFeedbackData>();

        /// <summary>
        /// Created once on the first solve with GO true; because creation only happens while it is
        /// null, later changes to PORT or IP do not affect the open socket.
        /// </summary>
        private static UdpClient socket;

        /// <summary>
        /// Destination of every datagram and the only address whose replies OnUdpData accepts.
        /// </summary>
        private static IPEndPoint target;

        /// <summary>
        /// Sender task of this instance; SolveInstance replaces it only when it is null or
        /// completed.
        /// </summary>
        private Task sendtask;

        /// <summary>
        /// Sum of the command hashes last queued, starting at 0. A timer refresh with an unchanged
        /// list gives the same sum and queues nothing; for example, hashes 5 and 7 give 12, and a
        /// later solve that sums to 12 again is skipped, as is any reordering of the same commands.
        /// </summary>
        private int buffer;

        /// <summary>
        /// Speed reused by AXIS and PTP commands with a speed of zero or less; Convert.ToInt32
        /// rounds to the nearest integer, ties to even, so 22.5 is stored as 22.
        /// </summary>
        private static int ptpvelbuffer = 15;

        /// <summary>
        /// Speed reused by LIN commands with a speed of zero or less, kept as a double.
        /// </summary>
        private static double linvelbuffer = 0.3;

        /// <summary>
        /// Passes the name, nickname, description, category and subcategory to GH_Component.
        /// </summary>
        public PRC_SunriseCommunicator()
            : base("Sunrise Communicator - KUKA|prc", "SUNRISE", "Experimental: Exchange data with robots running the KUKA Sunrise platform. The robot has to be listening for UDP datagrams at port 30000. Use a Grasshopper Timer to refresh the output. Does not support all movement types yet.", "KUKA|prc", "06 | Online")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // While false, the solve returns before any socket, queue or output is touched.
            pManager.AddBooleanParameter("Go", "GO", "Go", GH_ParamAccess.item, false);
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Commands", "CMDS", "KUKA|prc Commands.", GH_ParamAccess.list);
            // Only read when the socket is first created.
            pManager.AddIntegerParameter("Local Port Number", "PORT", "Local port number for receiving data.", GH_ParamAccess.item, 49152);
            // Parsed with IPAddress.Parse only when the socket is created, so a malformed string
            // throws at that point.
            pManager.AddTextParameter("Robot IP", "IP", "IP of the robot to communicate with. Port is always 30000", GH_ParamAccess.item, "172.31.1.147");
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "Current axis position", "AXIS", "Current axis position of the connected robot. Connect the axis command to a CORE simulation component for realtime visualization, with the simulation slider set to 0.5", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Current Cartesian position", "POS", "Current Cartesian position of the connected robot.", GH_ParamAccess.item);
            pManager.AddCurveParameter("Force Vector", "FORCE", "Force at tooltip.", GH_ParamAccess.item);
            // Taken directly from the first field of the robot's reply.
            pManager.AddIntegerParameter("Buffered Commands", "BUFFER", "Buffered commands (excluding commands that have already been executed through moveAsync()).", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_PRC_CommandData> list = new List<GH_PRC_CommandData>();
            int port = 49152;
            string IP = "";
            bool GO = false;
            // The license check comes before any input is read, so an unlicensed user gets only
            // the error.
            if (!PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with licensing@association.example");
                return;
            }
            // Any input that cannot be read ends the solve with no outputs set.
            if (!DA.GetData(0, ref GO))
            {
                return;
            }
            if (!DA.GetDataList(1, list))
            {
                return;
            }
            if (!DA.GetData(2, ref port))
            {
                return;
            }
            if (!DA.GetData(3, ref IP))
            {
                return;
            }
            if (!GO)
            {
                return;
            }
            List<PRC_CommandData> list2 = new List<PRC_CommandData>();
            // A single null item aborts the whole solve before anything is queued.
            foreach (GH_PRC_CommandData item in list)
            {
                if (item == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid input found, make sure there are no Null items, e.g. via Clean Tree.");
                    return;
                }
                list2.Add(item.Value);
            }
            // BeginReceive starts the receive loop that OnUdpData keeps re-arming; the socket is
            // passed as the async state so the callback can reach it.
            if (socket == null)
            {
                target = new IPEndPoint(IPAddress.Parse(IP), 30000);
                socket = new UdpClient(port);
                socket.BeginReceive(new AsyncCallback(OnUdpData), socket);
            }
            // A cheap change signature for the command list, compared with the field buffer.
            int num = 0;
            foreach (PRC_CommandData item2 in list2)
            {
                num += item2.hash;
            }
            // Every command in the list is queued again when the sum changes, not just the new
            // ones.
            if (num != buffer)
            {
                foreach (PRC_CommandData item3 in list2)
                {
                    PRC_SunriseInputData pRC_SunriseInputData = new PRC_SunriseInputData();
                    pRC_SunriseInputData.cmd = item3;
                    pRC_SunriseInputData.IP = IP;
                    pRC_SunriseInputData.port = port;
                    SunriseInputQueue.Enqueue(pRC_SunriseInputData);
                }
                // A new sender starts only if none exists or the previous one has finished.
                // While one is running, it picks up the newly queued items itself because it loops
                // until the queue is empty.
                if (sendtask == null)
                {
                    sendtask = Task.Run(() => UDPSend());
                }
                else if (sendtask.IsCompleted)
                {
                    sendtask = Task.Run(() => UDPSend());
                }
                // Recorded only after queuing, so a list is sent once per change.
                buffer = num;
            }
            // All pending feedback is drained and only the last entry is kept, so older positions
            // are dropped instead of piling up between timer ticks.
            while (SunriseFeedbackQueue.Count > 0)
            {
                SunriseFeedbackQueue.TryDequeue(out feedbackbuffer);
            }
            // Nothing is output until a valid reply has arrived; after that the last reply is
            // repeated on each solve.
            if (feedbackbuffer.axispos != null && feedbackbuffer.cartpos != null)
            {
                DA.SetData(0, new GH_PRC_CommandData(feedbackbuffer.axispos));
                DA.SetData(1, PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Plane(feedbackbuffer.cartpos));
                DA.SetData(2, PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Polyline(feedbackbuffer.forcevec));
                DA.SetData(3, feedbackbuffer.buffer);
            }
        }

        /// <summary>
        /// Takes one command at a time from the shared queue, builds the datagram text for its
        /// type, sends it to target and pauses, returning once the queue is empty; SolveInstance
        /// then starts a new task for the next change.
        /// </summary>
        private static async Task UDPSend()
        {
            // Every number is formatted with this en-US culture so the decimal separator is a
            // point and commas only ever separate fields.
            CultureInfo cultureInfo = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
            while (SunriseInputQueue.Count > 0)
            {
                string val = "";
                SunriseInputQueue.TryDequeue(out PRC_SunriseInputData result);
                PRC_CommandData cmd = result.cmd;
                // Each branch fills missing values from the static buffers before building the
                // text, so defaults carry over from one command to the next.
                if (cmd.cmdtype == PRC_CommandType.AXIS)
                {
                    // Worked example: AXIS speeds 20, 0 and -1 are sent as 20, 20 and 20.
                    if (cmd.PTPAxisMove.speed > 0.0)
                    {
                        ptpvelbuffer = Convert.ToInt32(cmd.PTPAxisMove.speed);
                    }
                    else
                    {
                        cmd.PTPAxisMove.speed = ptpvelbuffer;
                    }
                    // Worked example: e01 values 1.5, NaN, NaN go out as 1.5, 1.5, 1.5.
                    if (double.IsNaN(cmd.PTPAxisMove.axisvals.e01_val))
                    {
                        cmd.PTPAxisMove.axisvals.e01_val = e01buffer;
                    }
                    else
                    {
                        e01buffer = cmd.PTPAxisMove.axisvals.e01_val;
                    }
                    if (cmd.PTPAxisMove.interpolation == "")
                    {
                        cmd.PTPAxisMove.interpolation = "";
                    }
                    // Field order is AXIS, a01, a02, e01, a03 to a06, speed, interpolation; the
                    // external axis sits third, the same position the reply uses.
                    val = "AXIS," + cmd.PTPAxisMove.axisvals.a01_val.ToString(cultureInfo) + "," + cmd.PTPAxisMove.axisvals.a02_val.ToString(cultureInfo) + "," + cmd.PTPAxisMove.axisvals.e01_val.ToString(cultureInfo) + "," + cmd.PTPAxisMove.axisvals.a03_val.ToString(cultureInfo) + "," + cmd.PTPAxisMove.axisvals.a04_val.ToString(cultureInfo) + "," + cmd.PTPAxisMove.axisvals.a05_val.ToString(cultureInfo) + "," + cmd.PTPAxisMove.axisvals.a06_val.ToString(cultureInfo) + "," + cmd.PTPAxisMove.speed.ToString(cultureInfo) + "," + cmd.PTPAxisMove.interpolation;
                }
                else if (cmd.cmdtype == PRC_CommandType.LIN)
                {
                    // LIN speeds are remembered as doubles, so 0.25 stays 0.25, unlike the integer
                    // PTP buffer.
                    if (cmd.LINPTPMove.speed > 0.0)
                    {
                        linvelbuffer = cmd.LINPTPMove.speed;
                    }
                    else
                    {
                        cmd.LINPTPMove.speed = linvelbuffer;
                    }
                    if (cmd.LINPTPMove.interpolation == "")
                    {
                        cmd.LINPTPMove.interpolation = "";
                    }
                    // When axisvals is null, a new PRC_AxVals is created so the message still
                    // carries the remembered e01.
                    if (cmd.LINPTPMove.axisvals != null && double.IsNaN(cmd.LINPTPMove.axisvals.e01_val))
                    {
                        cmd.LINPTPMove.axisvals.e01_val = e01buffer;
                    }
                    else if (cmd.LINPTPMove.axisvals == null)
                    {
                        cmd.LINPTPMove.axisvals = new PRC_AxVals();
                        cmd.LINPTPMove.axisvals.e01_val = e01buffer;
                    }
                    else
                    {
                        e01buffer = cmd.LINPTPMove.axisvals.e01_val;
                    }
                    // Compliance is enabled when either the stiffness or the added-force X key is
                    // present; the Y and Z keys are then read as well, and the group that is
                    // absent stays at zero.
                    Vector3d stiffness = Vector3d.Zero;
                    Vector3d addforce = Vector3d.Zero;
                    bool compliant = false;
                    if (cmd.additionaldata.ContainsKey("sunrisestiffnessX"))
                    {
                        stiffness.X = Convert.ToSingle(cmd.additionaldata["sunrisestiffnessX"]);
                        stiffness.Y = Convert.ToSingle(cmd.additionaldata["sunrisestiffnessY"]);
                        stiffness.Z = Convert.ToSingle(cmd.additionaldata["sunrisestiffnessZ"]);
                        compliant = true;
                    }
                    if (cmd.additionaldata.ContainsKey("sunriseaddforceX"))
                    {
                        addforce.X = Convert.ToSingle(cmd.additionaldata["sunriseaddforceX"]);
                        addforce.Y = Convert.ToSingle(cmd.additionaldata["sunriseaddforceY"]);
                        addforce.Z = Convert.ToSingle(cmd.additionaldata["sunriseaddforceZ"]);
                        compliant = true;
                    }
                    if (compliant)
                    {
                        // After the tag come x, y, z, a, b, c, speed, e01 and interpolation, then
                        // stiffness X, Y, Z and added force X, Y, Z.
                        val = "LINCOMP," + cmd.LINPTPMove.cartesianvals.x_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.y_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.z_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.a_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.b_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.c_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.speed.ToString(cultureInfo) + "," + cmd.LINPTPMove.axisvals.e01_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.interpolation + "," + stiffness.X.ToString(cultureInfo) + "," + stiffness.Y.ToString(cultureInfo) + "," + stiffness.Z.ToString(cultureInfo) + "," + addforce.X.ToString(cultureInfo) + "," + addforce.Y.ToString(cultureInfo) + "," + addforce.Z.ToString(cultureInfo);
                    }
                    else
                    {
                        val = "LIN," + cmd.LINPTPMove.cartesianvals.x_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.y_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.z_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.a_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.b_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.c_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.speed.ToString(cultureInfo) + "," + cmd.LINPTPMove.axisvals.e01_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.interpolation;
                    }
                }
                else if (cmd.cmdtype == PRC_CommandType.PTP)
                {
                    // PTP shares ptpvelbuffer with AXIS, so an AXIS at 30 followed by a PTP with
                    // speed 0 sends the PTP at 30.
                    if (cmd.LINPTPMove.speed > 0.0)
                    {
                        ptpvelbuffer = Convert.ToInt32(cmd.LINPTPMove.speed);
                    }
                    else
                    {
                        cmd.LINPTPMove.speed = ptpvelbuffer;
                    }
                    if (cmd.LINPTPMove.interpolation == "")
                    {
                        cmd.LINPTPMove.interpolation = "";
                    }
                    if (cmd.LINPTPMove.axisvals != null && double.IsNaN(cmd.LINPTPMove.axisvals.e01_val))
                    {
                        cmd.LINPTPMove.axisvals.e01_val = e01buffer;
                    }
                    else if (cmd.LINPTPMove.axisvals == null)
                    {
                        cmd.LINPTPMove.axisvals = new PRC_AxVals();
                        cmd.LINPTPMove.axisvals.e01_val = e01buffer;
                    }
                    else
                    {
                        e01buffer = cmd.LINPTPMove.axisvals.e01_val;
                    }
                    Vector3d stiffness = Vector3d.Zero;
                    Vector3d addforce = Vector3d.Zero;
                    bool compliant = false;
                    if (cmd.additionaldata.ContainsKey("sunrisestiffnessX"))
                    {
                        stiffness.X = Convert.ToSingle(cmd.additionaldata["sunrisestiffnessX"]);
                        stiffness.Y = Convert.ToSingle(cmd.additionaldata["sunrisestiffnessY"]);
                        stiffness.Z = Convert.ToSingle(cmd.additionaldata["sunrisestiffnessZ"]);
                        compliant = true;
                    }
                    if (cmd.additionaldata.ContainsKey("sunriseaddforceX"))
                    {
                        addforce.X = Convert.ToSingle(cmd.additionaldata["sunriseaddforceX"]);
                        addforce.Y = Convert.ToSingle(cmd.additionaldata["sunriseaddforceY"]);
                        addforce.Z = Convert.ToSingle(cmd.additionaldata["sunriseaddforceZ"]);
                        compliant = true;
                    }
                    if (compliant)
                    {
                        // The status string is parsed as base 2 and sent as an integer after the
                        // interpolation, for example "010" becomes 2.
                        val = "PTPCOMP," + cmd.LINPTPMove.cartesianvals.x_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.y_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.z_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.a_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.b_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.c_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.speed.ToString(cultureInfo) + "," + cmd.LINPTPMove.axisvals.e01_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.interpolation + "," + Convert.ToInt32(cmd.LINPTPMove.statusbit, 2).ToString(cultureInfo) + "," + stiffness.X.ToString(cultureInfo) + "," + stiffness.Y.ToString(cultureInfo) + "," + stiffness.Z.ToString(cultureInfo) + "," + addforce.X.ToString(cultureInfo) + "," + addforce.Y.ToString(cultureInfo) + "," + addforce.Z.ToString(cultureInfo);
                    }
                    else
                    {
                        val = "PTP," + cmd.LINPTPMove.cartesianvals.x_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.y_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.z_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.a_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.b_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.cartesianvals.c_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.speed.ToString(cultureInfo) + "," + cmd.LINPTPMove.axisvals.e01_val.ToString(cultureInfo) + "," + cmd.LINPTPMove.interpolation + "," + Convert.ToInt32(cmd.LINPTPMove.statusbit, 2).ToString(cultureInfo);
                    }
                }
                else if (cmd.cmdtype == PRC_CommandType.ANIO)
                {
                    // Sends the first key and first value of iodata plus its cont flag.
                    val = "ANOUT," + cmd.iovals.iostate.iodata.Keys.First().ToString(cultureInfo) + "," + cmd.iovals.iostate.iodata.Values.First().ToString(cultureInfo) + "," + cmd.iovals.iostate.iodata.cont.ToString(cultureInfo);
                }
                else if (cmd.cmdtype == PRC_CommandType.DIGIO)
                {
                    bool state = false;
                    // Only a value of exactly 1.0 counts as on; bool.ToString writes it as True or
                    // False.
                    if (cmd.iovals.iostate.iodata.Values.First() == 1.0)
                    {
                        state = true;
                    }
                    val = "DIGOUT," + cmd.iovals.iostate.iodata.Keys.First().ToString(cultureInfo) + "," + state.ToString(cultureInfo) + "," + cmd.iovals.iostate.iodata.cont.ToString(cultureInfo);
                }
                else if (cmd.cmdtype == PRC_CommandType.WAIT)
                {
                    // The message carries only the command's timestamp.
                    val = "WAIT," + cmd.timestamp.ToString(cultureInfo);
                }
                // ASCII encoding turns any non-ASCII character into '?'.
                byte[] bytes = Encoding.ASCII.GetBytes(val);
                socket.Send(bytes, bytes.Length, target);
                // The 33 ms pause limits output to about 30 datagrams per second.
                await Task.Delay(33);
            }
        }

        /// <summary>
        /// Runs on a pool thread for each received datagram, parses it when it is a valid reply
        /// from the robot, and always asks for the next datagram before returning.
        /// </summary>
        private static void OnUdpData(IAsyncResult result)
        {
            CultureInfo cultureInfo = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
            UdpClient udpClient = result.AsyncState as UdpClient;
            // Placeholder endpoint that EndReceive fills with the sender's address.
            IPEndPoint remoteEP = new IPEndPoint(0L, 0);
            byte[] array;
            try
            {
                array = udpClient.EndReceive(result, ref remoteEP);
            }
            catch (SocketException)
            {
                // After a receive error the loop is re-armed and this datagram is skipped.
                udpClient.BeginReceive(new AsyncCallback(OnUdpData), udpClient);
                return;
            }
            // Expected reply: buffered count, a01, a02, e01, a03 to a06, x, y, z, a, b, c, then
            // force X, Y, Z, 17 fields in all.
            string text = Encoding.ASCII.GetString(array, 0, array.Length);
            string[] array2 = text.Split(',');
            // Copying the static target into a local means the null check and the address
            // comparison see the same endpoint; only the address is compared, not the port.
            IPEndPoint robot = target;
            double[] v;
            int buffered;
            if (array2.Length == 17 && robot != null && remoteEP.Address.Equals(robot.Address) && TryParseFeedback(array2, cultureInfo, out v, out buffered))
            {
                PRC_SunriseFeedbackData pRC_SunriseFeedbackData = new PRC_SunriseFeedbackData();
                // The reply's axis order is mapped back: fields 4 to 7 become a03 to a06 and field
                // 3 becomes the first external axis, with the other external axes NaN.
                pRC_SunriseFeedbackData.axispos = JallaRia.PRC_Commands.PRC_AXISMove(v[1], v[2], v[4], v[5], v[6], v[7], v[3], double.NaN, double.NaN, double.NaN, -1, "C_PTP");
                PRC_CartesianVals cart = new PRC_CartesianVals(v[8], v[9], v[10], v[11], v[12], v[13], 0);
                pRC_SunriseFeedbackData.cartpos = AuxMethods.PRC_CartToPLN(cart);
                // The force is drawn from the tool position to that position plus the force
                // vector; for example, tool at (100, 0, 500) with force (0, 0, -10) gives a line
                // to (100, 0, 490).
                Point3d origin = new Point3d(v[8], v[9], v[10]);
                Point3d to = new Point3d(v[8] + v[14], v[9] + v[15], v[10] + v[16]);
                List<Point3d> list = new List<Point3d>();
                list.Add(origin);
                list.Add(to);
                Polyline forcevec = new Polyline(list);
                pRC_SunriseFeedbackData.forcevec = forcevec;
                pRC_SunriseFeedbackData.buffer = buffered;
                SunriseFeedbackQueue.Enqueue(pRC_SunriseFeedbackData);
            }
            // Re-arming after every datagram, valid or not, keeps the receive loop running.
            udpClient.BeginReceive(new AsyncCallback(OnUdpData), udpClient);
        }

        /// <summary>
        /// Parses field 0 as the integer buffer count and fields 1 onward into values at the same
        /// indexes, leaving values[0] at 0, and fails on the first field that does not parse.
        /// </summary>
        private static bool TryParseFeedback(string[] fields, CultureInfo cultureInfo, out double[] values, out int buffered)
        {
            values = new double[fields.Length];
            // A count such as "12.5" fails here, and the whole datagram is dropped.
            if (!int.TryParse(fields[0], NumberStyles.Integer, cultureInfo, out buffered))
            {
                return false;
            }
            for (int i = 1; i < fields.Length; i++)
            {
                if (!double.TryParse(fields[i], NumberStyles.Float | NumberStyles.AllowThousands, cultureInfo, out values[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The requested secondary level goes through the shared helper, which decides the exposure
        /// actually used.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get
            {
                return PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.secondary);
            }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Resources.SunriseCommunicator;
            }
        }

        /// <summary>
        /// Grasshopper uses this fixed GUID to match saved components to this class, so changing it
        /// breaks loading of existing documents.
        /// </summary>
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("{bf9849af-b5eb-4b9a-beac-36a272bad8ef}");
            }
        }
    }
}
