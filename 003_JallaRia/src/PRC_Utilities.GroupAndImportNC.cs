using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace JallaRia
{
    /// <summary>
    /// Grouping of commands and the G-code importers (3D printing and NC files).
    /// </summary>
    public partial class PRC_Utilities
    {
        /// <summary>All commands as one collector command (RunPRC expands it in place).</summary>
        public static PRC_CommandData PRC_Group(List<PRC_CommandData> cmds) =>
            new PRC_CommandData(new PRC_CMDCollector(cmds.Select(c => new PRC_CommandData(c)).ToList(), ""));

        /// <summary>The commands of a collector; any other command comes back alone.</summary>
        public static List<PRC_CommandData> PRC_Ungroup(PRC_CommandData cmd) =>
            cmd.cmdtype == PRC_CommandType.COLLECTOR ? cmd.CMDCollector.cmds.Select(c => new PRC_CommandData(c)).ToList() : new List<PRC_CommandData> { cmd };

        /// <summary>
        /// The G0/G1 moves of a file, with modal X, Y, Z, A, B, C, E and F values (G92 resets E).
        /// Comments in parentheses or after ';' are skipped; other codes are ignored.
        /// </summary>
        static List<movementCollector> PRC_ReadGCode(string path, out List<double> extrusion)
        {
            var moves = new List<movementCollector>();
            extrusion = new List<double>();
            var v = new Dictionary<char, double> { ['X'] = 0, ['Y'] = 0, ['Z'] = 0, ['A'] = 0, ['B'] = 0, ['C'] = 0, ['E'] = 0, ['F'] = 0 };
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = System.Text.RegularExpressions.Regex.Replace(raw.Split(';')[0], @"\([^)]*\)", " ").ToUpperInvariant();
                var words = System.Text.RegularExpressions.Regex.Matches(line, @"([A-Z])\s*([-+]?\d*\.?\d+)")
                    .Cast<System.Text.RegularExpressions.Match>().Select(m => (m.Groups[1].Value[0], double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture))).ToList();
                var g = words.Where(w => w.Item1 == 'G').Select(w => (int)w.Item2).ToList();
                if (g.Contains(92)) { foreach (var w in words) if (v.ContainsKey(w.Item1)) v[w.Item1] = w.Item2; continue; }
                if (!g.Contains(0) && !g.Contains(1)) continue;
                double previousE = v['E'];
                foreach (var w in words) if (v.ContainsKey(w.Item1)) v[w.Item1] = w.Item2;
                moves.Add(new movementCollector { type = g.Contains(0) ? "G0" : "G1", xval = v['X'], yval = v['Y'], zval = v['Z'], aval = v['A'], bval = v['B'], cval = v['C'], feedrate = v['F'] });
                extrusion.Add(v['E'] - previousE);
            }
            return moves;
        }

        /// <summary>
        /// The target plane of a move, tool axis along X (as the commands hold it): the tool points
        /// along -Z turned by A, B, C (degrees, about X, Y, Z), and the plane is turned about the tool
        /// axis so that its other axis faces away from the orientation point.
        /// </summary>
        static Plane PRC_NCPlane(movementCollector m, Point3d orient)
        {
            const double d = Math.PI / 180;
            var o = new Point3d(m.xval, m.yval, m.zval);
            Vector3d tool = new Vector3d(0, 0, -1)
                .Transform(Transform.Rotation(m.cval * d, Vector3d.ZAxis, Point3d.Origin) * Transform.Rotation(m.bval * d, Vector3d.YAxis, Point3d.Origin) * Transform.Rotation(m.aval * d, Vector3d.XAxis, Point3d.Origin));
            Plane p = PRC_OrientPlane(new Plane(o, tool), orient);
            return new Plane(o, p.ZAxis, p.YAxis);
        }

        /// <summary>
        /// 3D printing G-code into LIN moves (the tool points down). The extrusion of each move
        /// becomes a rate (E per mm of path); eMode "E1".."E4" puts the rate on that external axis,
        /// "D1".."D8" switches that digital output when extrusion starts or stops, any other text
        /// sets that robot variable to the rate when it changes. Points closer than tolerance to the
        /// line through their neighbours whose rate changes by at most etolerance are left out.
        /// </summary>
        public static List<PRC_CommandData> PRC_Import3DP(string path, Point3d orient, double tolerance, double etolerance, string eMode, string interpolation)
        {
            var moves = PRC_ReadGCode(path, out var de);
            var pts = new List<Movementcollector3DP>();
            for (int i = 0; i < moves.Count; i++)
            {
                var m = moves[i];
                double length = i == 0 ? 0 : new Point3d(m.xval, m.yval, m.zval).DistanceTo(new Point3d(moves[i - 1].xval, moves[i - 1].yval, moves[i - 1].zval));
                double rate = length > 0 ? de[i] / length : 0;
                pts.Add(new Movementcollector3DP { xval = m.xval, yval = m.yval, zval = m.zval, eval = rate, extrudeon = de[i] > 0, feedrate = m.feedrate / 60000 });
            }
            // reduction: an inner point goes when it lies on the line through its neighbours and its
            // extrusion, state and feed stay as they were
            var kept = new List<Movementcollector3DP>();
            for (int i = 0; i < pts.Count; i++)
            {
                var p = pts[i];
                if (kept.Count > 0 && i < pts.Count - 1)
                {
                    var prev = kept[kept.Count - 1];
                    var next = pts[i + 1];
                    var line = new Line(new Point3d(prev.xval, prev.yval, prev.zval), new Point3d(next.xval, next.yval, next.zval));
                    p.lowextrudechange = Math.Abs(p.eval - prev.eval) <= etolerance && Math.Abs(next.eval - p.eval) <= etolerance;
                    bool onLine = tolerance > 0 && line.ClosestPoint(new Point3d(p.xval, p.yval, p.zval), true).DistanceTo(new Point3d(p.xval, p.yval, p.zval)) <= tolerance;
                    if (onLine && p.lowextrudechange && p.extrudeon == next.extrudeon && p.feedrate == next.feedrate) continue;
                }
                kept.Add(p);
            }
            var cmds = new List<PRC_CommandData>();
            string mode = (eMode ?? "").Trim().ToUpperInvariant();
            int channel = mode.Length == 2 && char.IsDigit(mode[1]) ? mode[1] - '0' : 0;
            bool? lastState = null;
            double lastRate = double.NaN;
            foreach (var p in kept)
            {
                var e = new double[] { double.NaN, double.NaN, double.NaN, double.NaN };
                if (mode.StartsWith("E") && channel >= 1 && channel <= 4) e[channel - 1] = p.eval;
                else if (mode.StartsWith("D") && channel >= 1)
                {
                    if (lastState != p.extrudeon) cmds.Add(PRC_Commands.PRC_DigOut(channel, p.extrudeon, true, -1));
                    lastState = p.extrudeon;
                }
                else if (mode.Length > 0 && p.eval != lastRate)
                {
                    cmds.Add(PRC_Commands.PRC_KRL(eMode.Trim() + " = " + p.eval.ToString("0.######", CultureInfo.InvariantCulture)));
                    lastRate = p.eval;
                }
                var pl = PRC_NCPlane(new movementCollector { xval = p.xval, yval = p.yval, zval = p.zval }, orient);
                cmds.Add(PRC_Commands.PRC_LINMove(pl, e[0], e[1], e[2], e[3], p.feedrate > 0 ? p.feedrate : -1, interpolation));
            }
            return cmds;
        }

        /// <summary>
        /// NC moves (G0/G1 with X Y Z and tool angles A B C) into LIN moves: rapid moves at rapid
        /// (m/s), feed moves at F (mm/min) or at feedoverride when that is positive, external axis
        /// E1 at externalaxis, then reduced with the point and angle (radians) tolerances.
        /// </summary>
        public static List<PRC_CommandData> PRC_ImportFusionNC(string path, Point3d orient, double feedoverride, double reducept, double reduceang, double rapid, double externalaxis) =>
            PRC_ImportNC(path, orient, m => m.type == "G0" ? rapid : PRC_NCFeed(m, feedoverride), reducept, reduceang, externalaxis);

        /// <summary>As PRC_ImportFusionNC, rapid moves included at their F (or the override).</summary>
        public static List<PRC_CommandData> PRC_ImportGenericNC(string path, Point3d orient, double feedoverride, double reducept, double reduceang, double externalaxis) =>
            PRC_ImportNC(path, orient, m => PRC_NCFeed(m, feedoverride), reducept, reduceang, externalaxis);

        /// <summary>The feed of a move: the override when positive, else its F (mm/min) in m/s, else -1.</summary>
        static double PRC_NCFeed(movementCollector m, double feedoverride) =>
            feedoverride > 0 ? feedoverride : m.feedrate > 0 ? m.feedrate / 60000 : -1;

        static List<PRC_CommandData> PRC_ImportNC(string path, Point3d orient, Func<movementCollector, double> speed, double reducept, double reduceang, double externalaxis)
        {
            var cmds = PRC_ReadGCode(path, out _).Select(m => PRC_Commands.PRC_LINMove(PRC_NCPlane(m, orient), externalaxis, double.NaN, double.NaN, double.NaN, speed(m), "C_DIS")).ToList();
            return cmds.Count == 0 ? cmds : PRC_ReduceToolpath(cmds, reducept, reduceang * 180 / Math.PI);
        }
    }
}
