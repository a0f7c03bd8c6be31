using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JallaRia;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_MathSharpDX;
using Xunit;

namespace Tests
{
    public class ToolpathUtilityTests
    {
        static Plane At(double x, double y, double z) => new Plane(new Point3d(x, y, z), new Vector3d(0, 0, -1), new Vector3d(0, 1, 0));
        static Point3d Target(PRC_CommandData c) => c.LINPTPMove.pln_tool.Origin;
        static List<PRC_CommandData> Path3() => new List<PRC_CommandData>
        {
            PRC_Commands.PRC_LINMove(At(500, 0, 300), 0.2, "C_DIS"),
            PRC_Commands.PRC_LINMove(At(600, 0, 300), 0.2, "C_DIS"),
            PRC_Commands.PRC_LINMove(At(600, 100, 300), 0.2, "C_DIS"),
        };
        static string Temp(string name, params string[] lines)
        {
            string path = Path.Combine(Path.GetTempPath(), "tp_" + Guid.NewGuid().ToString("N") + name);
            File.WriteAllLines(path, lines);
            return path;
        }

        static void Near(Point3d expected, Point3d actual)
        {
            Assert.True(expected.DistanceTo(actual) < 1e-6, $"{expected} != {actual}");
        }

        [Fact]
        public void GroupThenUngroupGivesTheSameCommands()
        {
            var cmds = Path3();
            var group = PRC_Utilities.PRC_Group(cmds);
            Assert.Equal(PRC_CommandType.COLLECTOR, group.cmdtype);
            var back = PRC_Utilities.PRC_Ungroup(group);
            Assert.Equal(cmds.Select(Target), back.Select(Target));
            Assert.Single(PRC_Utilities.PRC_Ungroup(cmds[0]));
        }

        [Fact]
        public void GCodeImportersGiveLinMovesWithFeedAndExtrusion()
        {
            string print = Temp(".gcode", "G1 X0 Y0 Z10 F1200 E0", "G1 X10 E2 ; first line", "G1 X20 E4", "G1 X30 E6", "G1 X30 Y10 E8");
            var p = PRC_Utilities.PRC_Import3DP(print, new Point3d(0, 0, 1000), 0.01, 0.001, "E1", "C_DIS");
            Assert.Equal(4, p.Count);                                   // the point on the straight line goes
            Assert.All(p, c => Assert.Equal(PRC_CommandType.LIN, c.cmdtype));
            Near(new Point3d(30, 0, 10), Target(p[2]));
            Assert.Equal(0.02, p[1].LINPTPMove.speed, 9);               // 1200 mm/min
            Assert.Equal(0.2, p[1].LINPTPMove.axisvals.e01_val, 9);     // 2 per 10 mm
            var dig = PRC_Utilities.PRC_Import3DP(print, new Point3d(0, 0, 1000), 0, 0, "D3", "C_DIS");
            Assert.Equal("DIGIO LIN DIGIO", string.Join(" ", dig.Take(3).Select(c => c.cmdtype)));

            string nc = Temp(".nc", "G0 X0 Y0 Z50", "G1 Z0 F600", "G1 X100 A0 B0 C0");
            var fusion = PRC_Utilities.PRC_ImportFusionNC(nc, new Point3d(0, 0, 1000), -1, 0, 0, 0.5, 200);
            Assert.Equal(3, fusion.Count);
            Assert.Equal(0.5, fusion[0].LINPTPMove.speed, 9);           // rapid
            Assert.Equal(0.01, fusion[2].LINPTPMove.speed, 9);          // 600 mm/min
            Assert.Equal(200, fusion[2].LINPTPMove.axisvals.e01_val);
            Near(new Point3d(100, 0, 0), Target(fusion[2]));
            var generic = PRC_Utilities.PRC_ImportGenericNC(nc, new Point3d(0, 0, 1000), 0.3, 0, 0, 0);
            Assert.All(generic, c => Assert.Equal(0.3, c.LINPTPMove.speed, 9));
            Assert.Throws<FileNotFoundException>(() => PRC_Utilities.PRC_ImportGenericNC(nc + ".missing", Point3d.Origin, 0, 0, 0, 0));
        }

        [Fact]
        public void KrlImportReadsSrcAndSrcWithDat()
        {
            string src = Temp(".src", "DEF p()", "$VEL.CP=0.3", "LIN {X 100, Y 20, Z 300, A 0, B 90, C 0} C_DIS",
                "PTP {A1 10, A2 -90, A3 90, A4 0, A5 0, A6 0}", "LIN {X 150} C_DIS", "END");
            var cmds = PRC_Utilities.PRC_ImportKRL(src);
            Assert.Equal("LIN AXIS LIN", string.Join(" ", cmds.Select(c => c.cmdtype)));
            Assert.Equal(0.3, cmds[0].LINPTPMove.speed);
            Assert.Equal(-90, cmds[1].PTPAxisMove.axisvals.a02_val);
            Assert.Equal(150, cmds[2].LINPTPMove.cartesianvals.x_val);
            Assert.Equal(20, cmds[2].LINPTPMove.cartesianvals.y_val);   // kept from the line before
            Assert.Null(PRC_Utilities.PRC_ImportKRL(src + ".missing"));

            string dat = Temp(".dat", "DECL E6POS XP1={X 100,Y 0,Z 500,A 0,B 90,C 0,S 2,T 35,E1 0,E2 0,E3 0,E4 0}");
            string src2 = Temp(".src", ";FOLD LIN P1 Vel=0.2 m/s CPDAT1", "LIN XP1");
            var both = Assert.Single(PRC_Utilities.PRC_ImportKRLDAT(src2, dat));
            Assert.Equal(PRC_CommandType.LIN, both.cmdtype);
            Assert.Equal(0.2, both.LINPTPMove.speed);
            Near(new Point3d(100, 0, 500), Target(both));
            string dat6 = Temp(".dat", "DECL E6POS XP1={X 100,Y 0,Z 500,A 0,B 90,C 0,S 6,T 35,E1 0,E2 0,E3 0,E4 0}");
            Assert.Equal("110", PRC_Utilities.PRC_ImportKRL(dat6).Single().LINPTPMove.statusbit);
        }

        [Fact]
        public void OffsetsAddApproachAndRetreatMoves()
        {
            var cart = PRC_Utilities.PRC_OffsetCartesian(Path3(), 0, 0, 50, true, true, new List<double> { 0.5 });
            Assert.Equal(5, cart.Count);
            Near(new Point3d(500, 0, 350), Target(cart[0]));
            Near(new Point3d(600, 100, 350), Target(cart[4]));
            Assert.Equal(0.5, cart[0].LINPTPMove.speed);

            // the first motion behind a collector gets the first-motion speed; no motion, no speed to set
            var grouped = new List<PRC_CommandData> { PRC_Utilities.PRC_Group(new List<PRC_CommandData> { PRC_Commands.PRC_Wait(1), PRC_Commands.PRC_Wait(1) }) };
            grouped.AddRange(Path3());
            var afterGroup = PRC_Utilities.PRC_OffsetCartesian(grouped, 0, 0, 50, true, true, new List<double> { 0.5, 0.1, 0.5 });
            Assert.Equal(new[] { 0.5, -1, 0.1, 0.2, 0.2, 0.5 }, afterGroup.Select(c => c.LINPTPMove?.speed ?? -1));
            Assert.Equal(3, PRC_Utilities.PRC_OffsetCartesian(new List<PRC_CommandData> { PRC_Commands.PRC_Wait(1) }, 0, 0, 50, true, true, new List<double> { 0.5 }).Count);
            // without a first-motion speed the first motion keeps its own
            Assert.Equal(0.2, PRC_Utilities.PRC_OffsetCartesian(Path3())[1].LINPTPMove.speed);
            Assert.Equal(0.2, PRC_Utilities.PRC_OffsetCartesianLEGACY(Path3())[1].LINPTPMove.speed);

            var safe = PRC_Utilities.PRC_OffsetSafePlane(Path3(), new Plane(new Point3d(0, 0, 800), Vector3d.ZAxis), true, false);
            Assert.Equal(4, safe.Count);
            Near(new Point3d(500, 0, 800), Target(safe[0]));
            Assert.Equal(0.2, safe[1].LINPTPMove.speed);
            var arcEnd = Path3();
            arcEnd.Add(PRC_Commands.PRC_CIRMoveEXT(At(600, 100, 300), At(650, 150, 300), At(600, 200, 300), new List<double> { 0, 0, 200 }, null, null, null, 0.2, "C_DIS"));
            Assert.Equal(200, PRC_Utilities.PRC_OffsetSafePlane(arcEnd, new Plane(new Point3d(0, 0, 800), Vector3d.ZAxis), false, true)[4].LINPTPMove.axisvals.e01_val);
            Assert.Equal(3, PRC_Utilities.PRC_OffsetSafePlane(new List<PRC_CommandData> { PRC_Commands.PRC_Wait(1) }, Plane.WorldXY, true, true, new List<double> { 0.5 }).Count);

            var tangential = PRC_Utilities.PRC_OffsetTangential(Path3(), 50);
            Near(new Point3d(450, 0, 300), Target(tangential[0]));
            Near(new Point3d(600, 150, 300), Target(tangential[tangential.Count - 1]));
            var lone = PRC_Utilities.PRC_OffsetTangential(Path3().Take(1).ToList(), 50);   // no direction: the move stays, alone
            Near(new Point3d(500, 0, 300), Target(lone.Single()));

            var toolaxis = PRC_Utilities.PRC_OffsetToolAxis(Path3(), 50, false, true);
            Assert.Equal(4, toolaxis.Count);
            var last = toolaxis[3].LINPTPMove.pln_tool;
            Near(new Point3d(600, 100, 300) + Path3()[2].LINPTPMove.pln_tool.ZAxis * 50, last.Origin);
            Assert.Equal(0.2, toolaxis[0].LINPTPMove.speed);
            grouped = new List<PRC_CommandData> { PRC_Utilities.PRC_Group(new List<PRC_CommandData> { PRC_Commands.PRC_Wait(1), PRC_Commands.PRC_Wait(1) }) };
            grouped.AddRange(Path3());
            var axisAfterGroup = PRC_Utilities.PRC_OffsetToolAxis(grouped, 50, true, true, new List<double> { 0.5, 0.1, 0.5 });
            Assert.Equal(new[] { 0.5, -1, 0.1, 0.2, 0.2, 0.5 }, axisAfterGroup.Select(c => c.LINPTPMove?.speed ?? -1));
            Assert.Equal(3, PRC_Utilities.PRC_OffsetToolAxis(new List<PRC_CommandData> { PRC_Commands.PRC_Wait(1) }, 50, true, true, new List<double> { 0.5 }).Count);
        }

        [Fact]
        public void ReduceOrientTagSyncAndTransform()
        {
            var path = Path3();
            path.Insert(1, PRC_Commands.PRC_LINMove(At(550, 0, 300), 0.2, "C_DIS"));
            Assert.Equal(3, PRC_Utilities.PRC_ReduceToolpath(path, 0.1, 0).Count);
            Assert.Equal(4, PRC_Utilities.PRC_ReduceToolpath(path, 0, 0).Count);
            var ptps = new List<PRC_CommandData> { PRC_Commands.PRC_PTPMove(At(500, 0, 300), 20, "010", "C_PTP"), PRC_Commands.PRC_PTPMove(At(600, 0, 300), 30, "010", "C_PTP") };
            Assert.Single(PRC_Utilities.PRC_ReduceToolpath(ptps, 0.1, 0));      // no LIN vertex: only the speed change stays

            var oriented = PRC_Utilities.PRC_OrientPlane(new Plane(new Point3d(100, 0, 0), Vector3d.ZAxis), new Point3d(100, 500, 0));
            Assert.True((oriented.XAxis + new Vector3d(0, 1, 0)).Length < 1e-9, oriented.XAxis.ToString());

            var bare = Path3()[0];
            bare.additionaldata = null;
            Assert.Equal("weld", PRC_Utilities.PRC_SetMetadata(bare, "weld").additionaldata["tag"]);
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            var soft = PRC_Utilities.PRC_SunriseCompliance(Path3()[0], new Vector3d(500, 500, 100.5), Vector3d.Zero);
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            Assert.Equal("100.5", soft.additionaldata["sunrisestiffnessZ"]);
            Assert.Equal("0", soft.additionaldata["sunriseaddforceX"]);
            var tagged = PRC_Utilities.PRC_SetMetadata(soft, "approach");       // keeps the compliance
            Assert.Equal("approach", tagged.additionaldata["tag"]);
            Assert.Equal("500", tagged.additionaldata["sunrisestiffnessX"]);

            var sync = PRC_Utilities.PRC_Sync(PRC_RTSyncType.MOVE);
            Assert.Equal(PRC_CommandType.ROBOTEAM, sync.cmdtype);
            Assert.Equal(PRC_RTSyncType.MOVE, sync.RoboTeamCMD.synctype);

            var moved = PRC_Utilities.PRC_TransformToolpath(new List<PRC_CommandData> { PRC_Utilities.PRC_Group(Path3()) },
                new List<Matrix> { (Matrix)Transform.Translation(new Vector3d(0, 0, 100)) });
            Assert.Equal(3, moved.Count);
            Near(new Point3d(600, 100, 400), Target(moved[2]));
            Assert.Equal(400, moved[2].LINPTPMove.cartesianvals.z_val, 6);
            Assert.Null(PRC_Utilities.PRC_TransformToolpath(Path3(), new List<Matrix> { new Matrix(), new Matrix() }));
        }
    }
}
