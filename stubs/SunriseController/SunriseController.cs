// Stand-in for the UDP side of a 7-axis arm (a device) that the plug-in's Sunrise communicator
// talks to. It listens on 127.0.0.1 (port 30000, as the communicator sends to), reads the ASCII
// datagrams the communicator writes (AXIS, LIN, LINCOMP, PTP, PTPCOMP, ANOUT, DIGOUT, WAIT; fields
// separated by ',') and answers each with the 17-field feedback the communicator parses: commands
// still queued, A1, A2, E1, A3-A6, X, Y, Z, A, B, C, force X, Y, Z. It takes an AXIS target as its
// axis position, a Cartesian target as its Cartesian position, and a compliant move's added force
// as the force it reports. No motion and no kinematics happen here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace SunriseController
{
    public class SunriseController : IDisposable
    {
        readonly UdpClient socket;
        readonly object locker = new object();
        static readonly CultureInfo en = CultureInfo.GetCultureInfo("en-US");

        public List<string[]> Received { get; } = new List<string[]>();
        public double[] Axes = new double[7];       // A1 A2 E1 A3 A4 A5 A6, in the order the arm sends them
        public double[] Position = new double[6];   // X Y Z A B C
        public double[] Force = new double[3];
        public Dictionary<string, string> Outputs { get; } = new Dictionary<string, string>();

        public SunriseController(int listenPort = 30000)
        {
            socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, listenPort));
            Task.Run(ReceiveLoop);
        }

        async Task ReceiveLoop()
        {
            while (true)
            {
                UdpReceiveResult r;
                try { r = await socket.ReceiveAsync(); }
                catch (ObjectDisposedException) { return; }
                catch (SocketException) { continue; }
                string[] f = Encoding.ASCII.GetString(r.Buffer).Split(',');
                string reply;
                lock (locker)
                {
                    Apply(f);
                    Received.Add(f);
                    reply = string.Join(",", new[] { "0" }.Concat(Axes.Concat(Position).Concat(Force).Select(v => v.ToString(en))));
                }
                byte[] bytes = Encoding.ASCII.GetBytes(reply);
                try { await socket.SendAsync(bytes, bytes.Length, r.RemoteEndPoint); }
                catch (ObjectDisposedException) { return; }
            }
        }

        void Apply(string[] f)
        {
            double D(int i) => double.Parse(f[i], en);
            switch (f[0])
            {
                case "AXIS":
                    for (int i = 0; i < 7; i++) Axes[i] = D(i + 1);
                    break;
                case "LIN": case "PTP": case "LINCOMP": case "PTPCOMP":
                    for (int i = 0; i < 6; i++) Position[i] = D(i + 1);
                    Axes[2] = D(8);
                    if (f[0].EndsWith("COMP")) for (int i = 0; i < 3; i++) Force[i] = D(f.Length - 3 + i);
                    break;
                case "ANOUT": case "DIGOUT":
                    Outputs[f[0] + f[1]] = f[2];
                    break;
            }
        }

        public List<string[]> Snapshot() { lock (locker) return Received.ToList(); }

        public void Dispose() => socket.Dispose();

        static void Main(string[] args)
        {
            using (var arm = new SunriseController(args.Length > 0 ? int.Parse(args[0]) : 30000))
            {
                Console.WriteLine("7-axis arm stand-in listening on 127.0.0.1; Enter stops it.");
                Console.ReadLine();
            }
        }
    }
}
