using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using LorvaLin.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using LorvaLin.PRC_Static;
namespace JallaRia
{
    /// <summary>
    /// Builds motion and IO commands. Target planes carry the tool direction along their X axis.
    /// Axis values that are not given are NaN (the kinematics fills them); a speed of -1 means "as
    /// before" (the start speed for the first move). LIN/CIR/SPL speeds are in m/s, PTP/AXIS speeds in
    /// percent.
    /// </summary>
    public class PRC_Commands
    {
        /// <summary>
        /// Axes 1 to 6 are NaN so the kinematics fills them; only the external axes are given.
        /// </summary>
        static PRC_AxVals ExtAxes(double e01, double e02, double e03, double e04) =>
            new PRC_AxVals(double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, e01, e02, e03, e04, 0);

        static PRC_CommandData Move(bool isLIN, Plane target, double e01, double e02, double e03, double e04, double speed, string status, string interpolation)
        {
            // The status splits at the first space only. "110 010010" gives status "110" and turn
            // "010010"; "" gives status "" and turn "".
            string[] statusturn = status.Split(new[] { ' ' }, 2);
            // The cartesian values come from the same target plane that is passed in.
            var move = new PRC_LINPTPmove(isLIN, target, statusturn[0], statusturn.Length > 1 ? statusturn[1] : "", interpolation, speed, CodeGenMethods.PRC_PLNtoXYZABC(target, true), ExtAxes(e01, e02, e03, e04), new PRC_IOState(), new PRC_ToolState());
            return new PRC_CommandData(isLIN ? PRC_CommandType.LIN : PRC_CommandType.PTP, move);
        }

        public static PRC_CommandData PRC_LINMove(Plane target, double e01, double e02, double e03, double e04, double speed, string interpolation) =>
            Move(true, target, e01, e02, e03, e04, speed, "", interpolation);

        /// <summary>
        /// All four external axes are NaN, left for the kinematics.
        /// </summary>
        public static PRC_CommandData PRC_LINMove(Plane target, double speed, string interpolation) =>
            PRC_LINMove(target, double.NaN, double.NaN, double.NaN, double.NaN, speed, interpolation);

        /// <summary>status: the KRL status bits, e.g. "010", optionally followed by a space and the turn bits, e.g. "110 010010".</summary>
        public static PRC_CommandData PRC_PTPMove(Plane target, double e01, double e02, double e03, double e04, int speed, string status, string interpolation) =>
            Move(false, target, e01, e02, e03, e04, speed, status, interpolation);

        public static PRC_CommandData PRC_PTPMove(Plane target, int speed, string status, string interpolation) =>
            PRC_PTPMove(target, double.NaN, double.NaN, double.NaN, double.NaN, speed, status, interpolation);

        /// <summary>
        /// An axis move takes joint values directly, so it carries no status or turn.
        /// </summary>
        public static PRC_CommandData PRC_AXISMove(double a01, double a02, double a03, double a04, double a05, double a06, double e01, double e02, double e03, double e04, int speed, string interpolation)
        {
            var axes = new PRC_AxVals(a01, a02, a03, a04, a05, a06, e01, e02, e03, e04, 0);
            return new PRC_CommandData(new PRC_PTPAxismove(axes, interpolation, speed, new PRC_IOState(), new PRC_ToolState()));
        }

        public static PRC_CommandData PRC_AXISMove(double a01, double a02, double a03, double a04, double a05, double a06, int speed, string interpolation) =>
            PRC_AXISMove(a01, a02, a03, a04, a05, a06, double.NaN, double.NaN, double.NaN, double.NaN, speed, interpolation);

        /// <summary>A circular move from start through aux to end; each plane gets its own external axis values.</summary>
        public static PRC_CommandData PRC_CIRMoveEXT(Plane start, Plane aux, Plane end, List<double> e01, List<double> e02, List<double> e03, List<double> e04, double speed, string interpolation)
        {
            var planes = new List<Plane> { start, aux, end };
            // One speed covers the whole arc; ArcThrough supplies only the path through the three
            // origins.
            return SplineMove(false, planes, new List<double> { speed }, e01, e02, e03, e04, interpolation, ArcThrough(start.Origin, aux.Origin, end.Origin));
        }

        public static PRC_CommandData PRC_CIRMove(Plane start, Plane aux, Plane end, double e01, double e02, double e03, double e04, double speed, string interpolation) =>
            PRC_CIRMoveEXT(start, aux, end, new List<double> { e01 }, new List<double> { e02 }, new List<double> { e03 }, new List<double> { e04 }, speed, interpolation);

        /// <summary>
        /// The single move is wrapped in a list for callers that take a list.
        /// </summary>
        public static List<PRC_CommandData> PRC_CIRMoves(Plane start, Plane aux, Plane end, double e01, double e02, double e03, double e04, double speed, string interpolation) =>
            new List<PRC_CommandData> { PRC_CIRMove(start, aux, end, e01, e02, e03, e04, speed, interpolation) };

        /// <summary>A spline through the planes; speeds and external axis values per plane (the last one repeats).</summary>
        public static PRC_CommandData PRC_SPLMove(List<Plane> planes, List<double> speed, List<double> e01, List<double> e02, List<double> e03, List<double> e04, string interpolation) =>
            SplineMove(true, planes, speed, e01, e02, e03, e04, interpolation, SplineThrough(planes.Select(p => p.Origin).ToList()));

        public static PRC_CommandData PRC_SPLMoveLEGACY(List<Plane> planes, List<double> speed, double e01, double e02, double e03, double e04, string interpolation) =>
            PRC_SPLMove(planes, speed, new List<double> { e01 }, new List<double> { e02 }, new List<double> { e03 }, new List<double> { e04 }, interpolation);

        static PRC_CommandData SplineMove(bool isSPL, List<Plane> planes, List<double> speed, List<double> e01, List<double> e02, List<double> e03, List<double> e04, string interpolation, Polyline path)
        {
            // A list shorter than the planes repeats its last value; null or empty gives NaN. For
            // example, e01 {5, 7} over 4 planes gives 5, 7, 7, 7.
            Func<List<double>, int, double> at = (l, i) => l == null || l.Count == 0 ? double.NaN : l[Math.Min(i, l.Count - 1)];
            var speeds = new List<double>();
            var carts = new List<PRC_CartesianVals>();
            var axes = new List<PRC_AxVals>();
            for (int i = 0; i < planes.Count; i++)
            {
                // Without speeds every plane gets -1, "as before".
                speeds.Add(speed == null || speed.Count == 0 ? -1 : at(speed, i));
                carts.Add(CodeGenMethods.PRC_PLNtoXYZABC(planes[i], true));
                axes.Add(ExtAxes(at(e01, i), at(e02, i), at(e03, i), at(e04, i)));
            }
            var move = new PRC_SPLCIRmove(isSPL, planes, "", interpolation, speeds, carts, axes, new PRC_IOState(), new PRC_ToolState(), path);
            return new PRC_CommandData(isSPL ? PRC_CommandType.SPL : PRC_CommandType.CIR, move);
        }

        /// <summary>The arc from a through b to c, in 24 segments (a straight line when the points are in line).</summary>
        static Polyline ArcThrough(Point3d a, Point3d b, Point3d c)
        {
            // n is zero when the three points are in line or coincide, so no circle exists.
            Vector3d ab = b - a, ac = c - a, n = Vector3d.CrossProduct(ab, ac);
            var arc = new Polyline();
            // The 1e-9 limit is absolute, so it is measured in the points' own units.
            if (n.Length < 1e-9)
            {
                arc.Add(a); arc.Add(b); arc.Add(c);
                arc.mainindices = new List<int> { 0, 1, 2 };
                return arc;
            }
            // circumcentre of the three points
            Point3d center = a + (Vector3d.CrossProduct(n, ab) * ac.Dot(ac) + Vector3d.CrossProduct(ac, n) * ab.Dot(ab)) / (2 * n.Dot(n));
            var plane = new Plane(center, a - center, b - center);
            double angleB = Vector3d.VectorAngle(a - center, b - center, plane);
            double angleC = Vector3d.VectorAngle(a - center, c - center, plane);
            // Switching to the other way round makes the sweep pass through b. For example, b at
            // 300° and c at 90° turn c into -270°.
            if (angleB > angleC) angleC -= 2 * Math.PI;      // b lies on the other way round
            const int segments = 24;
            for (int i = 0; i <= segments; i++)
                arc.Add(a.Transform(Transform.Rotation(angleC * i / segments, plane.ZAxis, center)));
            // Only the start and end are main points; b is generally not one of the vertices.
            arc.mainindices = new List<int> { 0, segments };
            return arc;
        }

        /// <summary>A Catmull-Rom curve through the points, 10 segments between neighbours; mainindices are the points.</summary>
        static Polyline SplineThrough(List<Point3d> pts)
        {
            var spline = new Polyline();
            // With fewer than 3 points, the spline is the points joined straight, and every point
            // is a main point.
            if (pts.Count < 3)
            {
                spline.AddRange(pts);
                spline.mainindices = Enumerable.Range(0, pts.Count).ToList();
                return spline;
            }
            const int steps = 10;
            for (int i = 0; i < pts.Count - 1; i++)
            {
                // At the ends, the end point stands in for its missing neighbour.
                Point3d p0 = pts[Math.Max(i - 1, 0)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Math.Min(i + 2, pts.Count - 1)];
                // This records p1's index before its segment's samples are added.
                spline.mainindices.Add(spline.Count);
                for (int s = 0; s < steps; s++)
                {
                    double t = (double)s / steps, t2 = t * t, t3 = t2 * t;
                    spline.Add((Point3d)((Vector3d)p1 * 2 + (p2 - p0) * t + ((Vector3d)p0 * 2 - (Vector3d)p1 * 5 + (Vector3d)p2 * 4 - (Vector3d)p3) * t2 + ((Vector3d)p1 * 3 - (Vector3d)p0 - (Vector3d)p2 * 3 + (Vector3d)p3) * t3) * 0.5);
                }
            }
            spline.mainindices.Add(spline.Count);
            spline.Add(pts[pts.Count - 1]);
            return spline;
        }

        static PRC_CommandData IO(PRC_CommandType type, PRC_IOData data) =>
            new PRC_CommandData(type, new PRC_IOCmd(new PRC_IOState(data)));

        /// <summary>Sets digital output num; toolstate (when 0 or more) switches the tool's display state.</summary>
        public static PRC_CommandData PRC_DigOut(int num, bool state, bool cont, int toolstate)
        {
            // The output value is stored as 1 or 0.
            var cmd = IO(PRC_CommandType.DIGIO, new PRC_IOData { { num, state ? 1 : 0 } });
            cmd.iovals.iostate.iodata.cont = cont;
            // A negative toolstate leaves the tool's display state alone; PRC_Import3DP passes -1.
            if (toolstate >= 0) cmd.additionaldata.SetToolState(toolstate);
            return cmd;
        }

        public static PRC_CommandData PRC_DigOutLEGACY(bool d1, bool d2, bool d3, bool d4, bool d5, bool d6, bool d7, bool d8, bool cont)
        {
            bool[] d = { d1, d2, d3, d4, d5, d6, d7, d8 };
            var data = new PRC_IOData { cont = cont };
            // The eight values go under keys 1 to 8.
            for (int i = 0; i < 8; i++) data.Add(i + 1, d[i] ? 1 : 0);
            return IO(PRC_CommandType.DIGIO, data);
        }

        /// <summary>Sets analog output num (stored under key -num).</summary>
        public static PRC_CommandData PRC_AnOut(int num, double value) =>
            IO(PRC_CommandType.ANIO, new PRC_IOData { { -Math.Abs(num), (float)value } });

        /// <summary>
        /// Analog outputs 1 to 4 are stored under keys -1 to -4, apart from the positive keys of
        /// the digital outputs.
        /// </summary>
        public static PRC_CommandData PRC_AnOutLEGACY(double a1, double a2, double a3, double a4, bool cont) =>
            IO(PRC_CommandType.ANIO, new PRC_IOData { { -1, (float)a1 }, { -2, (float)a2 }, { -3, (float)a3 }, { -4, (float)a4 } }.WithCont(cont));

        public static PRC_CommandData PRC_KRL(string krl) =>
            new PRC_CommandData(new PRC_KRL(krl, 0, GenerateHash.Next(short.MaxValue)));

        /// <summary>Waits the given seconds (kept in the command's timestamp, as the code generators read it).</summary>
        public static PRC_CommandData PRC_Wait(double seconds) =>
            new PRC_CommandData { cmdtype = PRC_CommandType.WAIT, timestamp = seconds, hash = GenerateHash.Next(short.MaxValue) };

        /// <summary>Waits for digital input num (kept in the command's timestamp).</summary>
        public static PRC_CommandData PRC_WaitFor(int input) =>
            new PRC_CommandData { cmdtype = PRC_CommandType.WAITFOR, timestamp = input, hash = GenerateHash.Next(short.MaxValue) };
    }

    static class PRC_IODataExtensions
    {
        /// <summary>
        /// This sets cont on the same instance and returns it, so it can be used inside an
        /// expression.
        /// </summary>
        public static PRC_IOData WithCont(this PRC_IOData data, bool cont)
        {
            data.cont = cont;
            return data;
        }
    }
}
