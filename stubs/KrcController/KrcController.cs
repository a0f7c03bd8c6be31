// Stand-in for the robot controller (a device): a UDP peer on 127.0.0.1 that speaks the process
// image of the MxA blocks. It reads the output image KRC_WRITEAXISGROUP writes (telegram at bytes
// 62-196, override at byte 9) and sends, every 10 ms, the input image KRC_READAXISGROUP reads
// (layout in that block's summary). It answers the initialise order (command 31) with version 3.3,
// queues the other orders, reports each one active, then done, and reports the commanded target
// as its actual position. No motion, interpolation or kinematics happen here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace KrcController
{
    /// <summary>One order as the controller received it (slots 1-45 of each kind).</summary>
    public class ReceivedOrder
    {
        public int OrderId, CommandId, BufferMode;
        public int[] Ints = new int[46];
        public float[] Reals = new float[46];
        public bool[] Bools = new bool[46];
        public int MoveType => Ints[6];
    }

    public class KrcController : IDisposable
    {
        readonly UdpClient socket;
        readonly IPEndPoint client;
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        readonly object locker = new object();
        readonly List<ReceivedOrder> queue = new List<ReceivedOrder>();
        readonly List<(int id, byte state)> states = new List<(int, byte)>();
        ReceivedOrder partial;
        byte heartbeat, lastTelegram, telegramRet, overrideValue;
        int cmdIdRet, orderIdRet, activeCycles;
        float[] dataRet = new float[13];
        bool extStart;

        public List<ReceivedOrder> Received { get; } = new List<ReceivedOrder>();
        public float[] Position = new float[12];   // X Y Z A B C E1-E6
        public float[] Axes = new float[12];       // A1-A6 E1-E6
        public Dictionary<int, float> Outputs { get; } = new Dictionary<int, float>();
        /// <summary>Cycles an order stays active before it is reported done.</summary>
        public int CyclesPerOrder = 3;

        public KrcController(int listenPort, int replyPort)
        {
            socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, listenPort));
            client = new IPEndPoint(IPAddress.Loopback, replyPort);
            Task.Run(ReceiveLoop);
            Task.Run(SendLoop);
        }

        public int Override { get { lock (locker) return overrideValue; } }
        public int QueueCount { get { lock (locker) return queue.Count; } }

        async Task ReceiveLoop()
        {
            while (!cts.IsCancellationRequested)
            {
                UdpReceiveResult r;
                try { r = await socket.ReceiveAsync(); }
                catch (ObjectDisposedException) { return; }
                catch (SocketException) { continue; }
                if (r.Buffer.Length >= 197) lock (locker) Take(r.Buffer);
            }
        }

        async Task SendLoop()
        {
            while (!cts.IsCancellationRequested)
            {
                byte[] image;
                lock (locker) { Step(); image = Image(); }
                try { await socket.SendAsync(image, image.Length, client); }
                catch (ObjectDisposedException) { return; }
                catch (SocketException) { }
                try { await Task.Delay(10, cts.Token); } catch (TaskCanceledException) { return; }
            }
        }

        /// <summary>Reads one output image.</summary>
        void Take(byte[] b)
        {
            overrideValue = b[9];
            extStart = (b[1] & 0x04) != 0;
            byte no = b[62], type = b[63];
            if (no == 0 || no != b[196] || no == lastTelegram) return;
            lastTelegram = no;
            telegramRet = no;
            int part = type == 1 || type == 2 || type == 4 ? 0 : type == 3 || type == 5 ? 1 : 2;
            if (part == 0) partial = new ReceivedOrder { OrderId = BitConverter.ToInt32(b, 64), CommandId = b[68], BufferMode = b[69] };
            if (partial == null) return;
            ushort flags = BitConverter.ToUInt16(b, 74);
            for (int i = 0; i < 15; i++)
            {
                int slot = part * 15 + i + 1;
                partial.Bools[slot] = (flags & (1 << i)) != 0;
                partial.Ints[slot] = BitConverter.ToInt32(b, 76 + 4 * i);
                partial.Reals[slot] = BitConverter.ToSingle(b, 136 + 4 * i);
            }
            if (type == 1 || type == 3 || type == 6) Accept(partial);
        }

        void Accept(ReceivedOrder o)
        {
            Received.Add(o);
            cmdIdRet = o.CommandId;
            orderIdRet = o.OrderId;
            dataRet = new float[13];
            if (o.CommandId == 31)
            {
                // serial, version 3.3, revision, default CP velocity and acceleration, accuracy
                dataRet[1] = 1; dataRet[2] = 3; dataRet[3] = 3; dataRet[4] = 1; dataRet[5] = 2; dataRet[6] = 2.3f; dataRet[7] = 0;
            }
            else if (o.BufferMode == 0) Execute(o);
            else
            {
                queue.Add(o);
                SetState(o.OrderId, 1);
            }
        }

        /// <summary>One controller cycle: the first queued order is active for a few cycles, then done.</summary>
        void Step()
        {
            heartbeat++;
            if (queue.Count == 0 || !extStart) return;
            var o = queue[0];
            SetState(o.OrderId, 5);
            if (++activeCycles < CyclesPerOrder) return;
            activeCycles = 0;
            Execute(o);
            queue.RemoveAt(0);
            SetState(o.OrderId, 6);
        }

        void Execute(ReceivedOrder o)
        {
            switch (o.CommandId)
            {
                case 1:                                   // move: axis targets for types 0/9/10/19, else Cartesian
                    bool axis = o.MoveType == 0 || o.MoveType == 9 || o.MoveType == 10 || o.MoveType == 19;
                    Array.Copy(o.Reals, 1, axis ? Axes : Position, 0, 12);
                    break;
                case 10: Outputs[o.Ints[1]] = o.Bools[2] ? 1 : 0; break;       // digital output
                case 13: Outputs[-o.Ints[1]] = o.Reals[1]; break;              // analog output
            }
        }

        void SetState(int id, byte state)
        {
            states.RemoveAll(s => s.id == id);
            states.Insert(0, (id, state));
            if (states.Count > 10) states.RemoveAt(10);
        }

        /// <summary>The input image (KRC_READAXISGROUP's layout).</summary>
        byte[] Image()
        {
            var b = new byte[256];
            bool moving = queue.Count > 0 && extStart;
            // AUTEXTSTATE: RC_RDY1 ALARM_STOP USER_SAFE PERI_RDY ROB_CAL IO_ACTCONF | INTNOTAUS PRO_ACT APPL_RUN PRO_MOVE ON_PATH | ROB_STOPPED AUT EXT
            b[0] = 0b0011_1111;
            b[1] = (byte)(0b0000_0001 | (extStart ? 0b0000_1010 : 0) | (moving ? 0b0001_0000 : 0) | 0b0100_0000);
            b[2] = (byte)((moving ? 0 : 0b0000_0001) | 0b0001_1000);
            b[3] = 0b0000_0010;                       // BRAKES_OK
            b[4] = 0b0000_0011;                       // POSACTVALID, AXISACTVALID
            b[6] = heartbeat;
            b[9] = 0;                                 // BASEACT
            b[11] = overrideValue;
            b[14] = (byte)(moving ? 1 : 0);           // GROUPSTATE
            b[15] = (byte)Math.Min(255, queue.Count);
            b[17] = telegramRet;
            for (int i = 0; i < 12; i++)
            {
                BitConverter.GetBytes(Position[i]).CopyTo(b, 44 + 4 * i);
                BitConverter.GetBytes(Axes[i]).CopyTo(b, 92 + 4 * i);
            }
            BitConverter.GetBytes(cmdIdRet).CopyTo(b, 140);
            BitConverter.GetBytes(orderIdRet).CopyTo(b, 144);
            uint cs = (uint)cmdIdRet ^ (uint)orderIdRet;
            for (int i = 1; i <= 12; i++)
            {
                BitConverter.GetBytes(dataRet[i]).CopyTo(b, 200 + 4 * i);
                cs ^= (uint)(int)Math.Round(dataRet[i]);
            }
            BitConverter.GetBytes(cs).CopyTo(b, 148);
            for (int i = 0; i < states.Count; i++)
            {
                BitConverter.GetBytes(states[i].id).CopyTo(b, 152 + 4 * i);
                b[192 + i] = states[i].state;
            }
            return b;
        }

        public void Dispose()
        {
            cts.Cancel();
            socket.Dispose();
        }

        /// <summary>Start: KrcController [listenPort] [replyPort] (defaults 1336 and 1337); Enter ends it.</summary>
        public static void Main(string[] args)
        {
            int listen = args.Length > 0 ? int.Parse(args[0]) : 1336;
            int reply = args.Length > 1 ? int.Parse(args[1]) : 1337;
            using (var c = new KrcController(listen, reply))
            {
                Console.WriteLine($"Controller stand-in listening on 127.0.0.1:{listen}, status to 127.0.0.1:{reply}. Enter ends it.");
                Console.ReadLine();
            }
        }
    }
}
