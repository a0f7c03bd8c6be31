using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JallaRia;
using LorvaLin;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using LorvaLin.PRC_Static;
using Xunit;

namespace Tests
{
    /// <summary>
    /// RunPRC stops at the licence check, so these run the steps RunPRC takes after it, in its
    /// order, on the inputs it hands them.
    /// </summary>
    public class CoreJobTests
    {
        internal static Plane Down(double x, double y, double z) => new Plane(new Point3d(x, y, z), new Vector3d(0, 0, -1), new Vector3d(0, 1, 0));

        /// <summary>RunPRC up to its code generation: flatten, preprocess, external axes, tool/IO state, save.</summary>
        static string[] Generate(PRC_RobotData robot, PRC_GUISettings settings, params PRC_CommandData[] program)
        {
            settings.dosave = true;
            settings.projectname = "job";
            settings.savedir = Path.Combine(Path.GetTempPath(), "gen" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(settings.savedir);
            var tool = PRC_Tools.PRC_ELTELegacy(100, 1);
            robot.robotbase = settings.base_cart;
            var cmds = MainMethods.PRC_PreprocessData(program.ToList(), settings, robot);
            MainMethods.PRC_SetExternalAxes(ref cmds, robot, tool, settings);
            MainMethods.PRC_AssignToolStatusIO(ref cmds, robot, tool, settings);
            CodeGenMethods.PRC_TaskKRLCodeGen(cmds, settings, robot);
            return Directory.GetFiles(settings.savedir).Select(Path.GetFileName).OrderBy(f => f).ToArray();
        }

        static string Read(PRC_GUISettings s, string file) => File.ReadAllText(Path.Combine(s.savedir, file));

        [Fact]
        public void CodeGenerationWritesTheSelectedFormats()
        {
            var program = new[]
            {
                PRC_Commands.PRC_PTPMove(Down(450, 0, 300), 20, "010 010010", "C_PTP"),
                PRC_Commands.PRC_LINMove(Down(450, 100, 300), 0.2, "C_DIS"),
                PRC_Commands.PRC_LINMove(Down(500, 100, 300), 0.2, "C_DIS"),
                PRC_Commands.PRC_LINMove(Down(500, 0, 300), 0.1, "C_DIS"),
                PRC_Commands.PRC_PTPMove(Down(450, 0, 300), 20, "010", "C_PTP"),
                PRC_Commands.PRC_DigOut(3, true, false, -1),
                PRC_Commands.PRC_LINMove(Down(450, 50, 300), 0.15, "C_DIS"),
            };
            var krl = new PRC_GUISettings(true);
            Assert.Equal(new[] { "job.src" }, Generate(PRC_Robots.PRC_KR6R700(), krl, program));
            string src = Read(krl, "job.src");
            Assert.StartsWith("DEF job ( )", src);
            Assert.Contains("SPTP {X 450, Y 0, Z 300", src);
            Assert.Contains("T 'B010010'} WITH $VEL_AXIS[1] = SVEL_JOINT(20) C_SPL", src);    // C_PTP approximates the spline PTP
            Assert.Contains("SLIN {X 500, Y 100, Z 300", src);

            var plain = new PRC_GUISettings(true) { krlusespl = false, cncon = true };
            Assert.Equal(new[] { "job.nc", "job.src" }, Generate(PRC_Robots.PRC_KR6R700(), plain, program));
            Assert.Contains("BAS(#VEL_PTP,20)", Read(plain, "job.src"));
            Assert.Contains("S 'B010', T 'B010010'", Read(plain, "job.src"));
            Assert.Contains("$VEL.CP=0.1", Read(plain, "job.src"));
            Assert.Contains("G1 X450 Y100 Z300 A-180 B0 C180 F12000", Read(plain, "job.nc"));
            // saving space, a PTP after a PTP writes only what changed: here A, turned about the world's Z
            var spare = new PRC_GUISettings(true) { krlusespl = false, krlsavespace = true };
            Generate(PRC_Robots.PRC_KR6R700(), spare, program[0], PRC_Commands.PRC_PTPMove(new Plane(new Point3d(450, 0, 300), new Vector3d(0, 0, -1), new Vector3d(-1, 0, 0)), 20, "010", "C_PTP"));
            Assert.Contains("PTP {A -90, S 'B010'} C_PTP", Read(spare, "job.src"));
            // an external axis unused before and given now is written
            var axes = new[] { PRC_Commands.PRC_AXISMove(0, -90, 90, 0, 90, 0, 20, ""), PRC_Commands.PRC_AXISMove(0, -90, 90, 0, 90, 0, 500, double.NaN, double.NaN, double.NaN, 20, ""), program[0] };
            Generate(PRC_Robots.PRC_KR6R700(), spare, axes);
            Assert.Contains("PTP {E1 500} ", Read(spare, "job.src"));
            Generate(PRC_Robots.PRC_KR6R700(), spare, program[0], PRC_Commands.PRC_PTPMove(Down(450, 0, 300), 500, double.NaN, double.NaN, double.NaN, 20, "010", "C_PTP"),
                program[1], PRC_Commands.PRC_LINMove(Down(450, 200, 300), 500, double.NaN, double.NaN, double.NaN, 0.2, "C_DIS"));
            Assert.Contains("PTP {E1 500, S 'B010'} C_PTP", Read(spare, "job.src"));
            Assert.Contains("LIN {Y 200,E1 500} C_DIS", Read(spare, "job.src"));
            var spareSpline = new PRC_GUISettings(true) { krlsavespace = true };
            Generate(PRC_Robots.PRC_KR6R700(), spareSpline, axes);
            Assert.Contains("SPTP {E1 500} ", Read(spareSpline, "job.src"));
            // neither dynamic nor fixed: an unset second linear axis takes the previous value
            var now = new PRC_AxVals(0, -90, 90, 0, 90, 0, 0, double.NaN, 0, 0, 0);
            KinematicMethods.PRC_CalculateLinearAxis(Plane.Unset, PRC_Robots.PRC_KR6R700(), new PRC_AxVals(0, -90, 90, 0, 90, 0, 0, 300, 0, 0, 0), now, new PRC_GUISettings(true), 1);
            Assert.Equal(300, now.e02_val);

            var camrob = new PRC_GUISettings(true) { camrobon = true };
            Assert.Equal(new[] { "CRjob0.csv", "job.src" }, Generate(PRC_Robots.PRC_KR6R700(), camrob, program));
            Assert.Contains("CR_PROCESS_FILE(\"CRjob0.csv\"", Read(camrob, "job.src"));
            Assert.Contains("$OUT[3]=TRUE", Read(camrob, "job.src"));        // the lone LIN is an ordinary LIN
            Assert.Contains("$VEL.CP=0.15", Read(camrob, "job.src"));
            var rows = File.ReadAllLines(Path.Combine(camrob.savedir, "CRjob0.csv")).Where(l => l.Length > 0).ToList();
            Assert.Equal(3, rows.Count);
            Assert.All(rows, r => Assert.Equal(29, r.Split(';').Length));    // E4 and I/O 1 are two columns

            var sunrise = new PRC_GUISettings(true) { krlon = false, sunriseon = true };
            Assert.Equal(new[] { "job.xml" }, Generate(PRC_Robots.PRC_LBR14R820("iiwa_mfel"), sunrise, program));
            Assert.Contains("<PRC_CommandData>", Read(sunrise, "job.xml"));
        }

        static List<PRC_CommandData> Timeline(params double[] times)
        {
            // a negative time is a program sync at that time
            return times.Select((t, i) =>
            {
                var c = t < 0 ? PRC_Utilities.PRC_Sync(PRC_RTSyncType.PROG) : PRC_Commands.PRC_AXISMove(i, -90, 90, 0, 0, 0, 20, "");
                if (t < 0) c.RoboTeamCMD.RTID = "rt1";
                c.timestamp = Math.Abs(t);
                c.cmdid = i;
                return c;
            }).ToList();
        }

        /// <summary>One robot's run of RunPRC's team steps: register its hash, then synchronise.</summary>
        static List<PRC_CommandData> Sync(int me, int other, List<PRC_CommandData> timeline, long hash, out bool done)
        {
            var s = new PRC_GUISettings(true) { rt_active = true, rt_thisrob = me, rt_otherrob = other };
            var shared = PRC_RTShare.PRC_RTShareDataGlobal;
            if (shared.ContainsKey(me) && shared[me] != null) shared[me].ownhash = hash;
            else shared[me] = new PRC_RTSyncData(new List<PRC_RTSyncObject>(), hash);
            var cmds = timeline.Select(c => new PRC_CommandData(c)).ToList();
            RoboTeamMethods.PRC_SynchronizeRobots(ref cmds, s, hash);
            done = shared[me].CalcDone;
            return cmds;
        }

        [Fact]
        public void TeamRobotsWaitForEachOtherAtTheirSyncs()
        {
            var first = Timeline(0, 2, -2, 5);
            var second = Timeline(0, 4, -4, 6);
            Sync(101, 102, first, 11, out bool done);
            Assert.False(done);                                  // the other robot is not there yet
            Sync(102, 101, second, 22, out done);
            var a = Sync(101, 102, first, 11, out bool doneA);
            var b = Sync(102, 101, second, 22, out bool doneB);
            Assert.True(doneA && doneB);
            Assert.Equal(new double[] { 0, 2, 4, 7 }, a.Select(c => c.timestamp));     // holds until the other's sync at 4
            Assert.Equal(new double[] { 0, 4, 6, 7 }, b.Select(c => c.timestamp));     // both end together
            Assert.DoesNotContain(a, c => c.cmdtype == PRC_CommandType.ROBOTEAM);

            Sync(103, 104, Timeline(0, -1, 2, -2, 3), 33, out done);
            Sync(104, 103, Timeline(0, -1, 2), 44, out done);
            Sync(103, 104, Timeline(0, -1, 2, -2, 3), 33, out done);
            Assert.False(done);                                  // RunPRC logs the sync error then

            // a move sync on the first command, the other robot's later: the move waits for it
            var lead = Timeline(-1, 3, 5);
            var late = Timeline(0, 2, -2, 4);
            lead[0].RoboTeamCMD.synctype = late[2].RoboTeamCMD.synctype = PRC_RTSyncType.MOVE;
            Sync(105, 106, lead, 55, out done);
            Sync(106, 105, late, 66, out done);
            Assert.Equal(new double[] { 4, 6 }, Sync(105, 106, lead, 55, out done).Select(c => c.timestamp));   // one second later
        }

        /// <summary>
        /// RunPRC's steps after its licence check, in its order, on a program without collectors:
        /// the program it buffers and the data it returns.
        /// </summary>
        internal static PRC_ReturnData Simulate(PRC_RobotData robot, PRC_ToolData tool, PRC_GUISettings settings, double slider, List<Mesh> collision,
            out List<PRC_CommandData> cmds, params PRC_CommandData[] program)
        {
            robot.robotbase = settings.base_cart;
            cmds = MainMethods.PRC_PreprocessData(program.Select(c => new PRC_CommandData(c)).ToList(), settings, robot);
            MainMethods.PRC_SetExternalAxes(ref cmds, robot, tool, settings);
            MainMethods.PRC_AssignToolStatusIO(ref cmds, robot, tool, settings);
            MainMethods.PRC_CalcKin(ref cmds, robot);
            MainMethods.PRC_EqualizeKinematics(ref cmds, robot, true);
            RoboTeamMethods.PRC_RemoveRTCommands(ref cmds);
            if (settings.lininterpolation) MainMethods.PRC_InterpolateCmds(ref cmds, robot, settings);
            MainMethods.PRC_SetTimecode(ref cmds, robot, settings);
            MainMethods.PRC_CheckReachability(ref cmds, robot, settings);
            cmds = new PRC_HostCustomizationMethods().PRC_CheckCollisions(cmds, robot, settings, collision);
            var toolpath = new PRC_ToolPathBuffer();
            var frames = new PRC_FrameCollector();
            var previs = MainMethods.PRC_PrepareVisual(ref cmds, slider, robot, settings, ref toolpath, 1);
            var gui = MainMethods.PRC_PrepareGUI(previs, tool, robot, program.Length);
            var visual = MainMethods.PRC_CreateVisualizationData(ref frames, ref toolpath, previs, robot, settings, true);
            return new PRC_ReturnData
            {
                GraphData = gui, VisualizationData = visual, Robot = robot, RanToCompletion = true,
                AnalysisData = MainMethods.PRC_CreateAnalysisOutput(previs, settings, visual.robovis, robot, ""),
            };
        }

        /// <summary>The tool plane of axis values, by the forward kinematics of the robot's kind.</summary>
        static Plane ToolPlane(PRC_RobotData robot, PRC_AxVals axes, PRC_ToolState toolstate, PRC_AdditionalData additionaldata)
        {
            var axis = new List<PRC_CommandData> { new PRC_CommandData(new PRC_PTPAxismove(axes, "", 20, new PRC_IOState(), toolstate), 0) { additionaldata = additionaldata } };
            return (robot.robtype == PRC_KinematicType.robot7dof ? iiwaSunriseMethods.PRC_iiwa_ForwardKinematic(axis, robot) : KinematicMethods.PRC_ForwardKinematic(axis, robot))[0].PTPAxisMove.pln_tool;
        }

        /// <summary>Each position of a move put through the forward kinematics, against its target.</summary>
        static void LandsOnItsTargets(PRC_CommandData cmd, PRC_RobotData robot)
        {
            var targets = cmd.LINPTPMove != null ? new List<Plane> { cmd.LINPTPMove.pln_tool } : cmd.SPLCIRmove.pln_tool;
            var axes = cmd.LINPTPMove != null ? new List<PRC_AxVals> { cmd.LINPTPMove.axisvals } : cmd.SPLCIRmove.axisvals;
            var toolstate = cmd.LINPTPMove?.toolstate ?? cmd.SPLCIRmove.toolstate;
            for (int i = 0; i < targets.Count; i++)
            {
                var fk = ToolPlane(robot, axes[i], toolstate, cmd.additionaldata);
                Assert.True(fk.Origin.DistanceTo(targets[i].Origin) < 1, $"{robot.robotname} {cmd.cmdtype}: {fk} for {targets[i]}");
                Assert.True(Vector3d.VectorAngle(fk.XAxis, targets[i].XAxis) < 0.1 * Math.PI / 180 && Vector3d.VectorAngle(fk.YAxis, targets[i].YAxis) < 0.1 * Math.PI / 180, $"{robot.robotname} {cmd.cmdtype}: {fk} for {targets[i]}");
            }
        }

        [Fact]
        public void SimulationSolvesEachMoveOfBothArmKinds()
        {
            foreach (var robot in new[] { PRC_Robots.PRC_KR6R700(), PRC_Robots.PRC_LBR14R820("iiwa_mfel") })
            {
                var tool = PRC_Tools.PRC_CustomTool(new List<PRC_MeshCollection>(), new PRC_CartesianVals(0, 0, 100, 0, 90, 0, 1), false);
                var result = Simulate(robot, tool, new PRC_GUISettings(true), 0.5, null, out var cmds,
                    PRC_Commands.PRC_AXISMove(0, -90, 90, 0, 0, 0, 20, ""),
                    PRC_Commands.PRC_PTPMove(Down(700, 0, 500), 20, "110", "C_PTP"),
                    PRC_Commands.PRC_LINMove(Down(700, 150, 500), 0.2, "C_DIS"),
                    PRC_Commands.PRC_CIRMove(Down(700, 150, 500), Down(680, 100, 480), Down(650, 150, 450), double.NaN, double.NaN, double.NaN, double.NaN, 0.2, "C_DIS"),
                    PRC_Commands.PRC_LINMove(Down(680, 0, 480), 0.2, "C_DIS"));
                Assert.All(cmds, c => Assert.Equal(0, c.isoutofrange.index_val));
                var moves = cmds.Where(c => c.LINPTPMove != null || c.SPLCIRmove != null).ToList();
                Assert.Equal(4, moves.Count);
                moves.ForEach(m => LandsOnItsTargets(m, robot));
                Assert.Contains(result.AnalysisData.axisvallist, a => Math.Abs(a[1] - moves[1].LINPTPMove.axisvals.a02_val) < 1e-9);
                Assert.Contains(result.GraphData, g => g.axvals.a03_val == moves[3].LINPTPMove.axisvals.a03_val);
                // the slider (0.5) shows the command half way through the program
                var shown = Assert.Single(result.VisualizationData.robovis).axisposition;
                var half = cmds[Convert.ToInt32((cmds.Count - 1) * 0.5)];
                Assert.Equal((half.LINPTPMove?.axisvals ?? half.SPLCIRmove?.axisvals[0] ?? half.PTPAxisMove.axisvals).a02_val, shown.a02_val);

                // the other wrist status for the PTP's target: another solution on the same target
                var flipped = new PRC_CommandData(moves[0]);
                flipped.LINPTPMove.statusbit = "010";
                var other = robot.robtype == PRC_KinematicType.robot7dof ? iiwaSunriseMethods.PRC_iiwa_InverseKinematic(new List<PRC_CommandData> { flipped }, robot)[0]
                    : KinematicMethods.PRC_InverseKinematic(new List<PRC_CommandData> { flipped }, robot)[0];
                Assert.True(Math.Abs(other.a04_val - moves[0].LINPTPMove.axisvals.a04_val) > 90, other.ToString());
                flipped.LINPTPMove.axisvals = other;
                LandsOnItsTargets(flipped, robot);
            }

            // without a home position a program may open with waits
            var unhomed = new PRC_GUISettings(true) { robot_startax = new PRC_AxVals { a01_val = double.NaN } };
            Simulate(PRC_Robots.PRC_KR6R700(), PRC_Tools.PRC_Flange(), unhomed, 0, null, out var waits,
                PRC_Commands.PRC_Wait(1), PRC_Commands.PRC_Wait(2), PRC_Commands.PRC_PTPMove(Down(700, 0, 500), 20, "110", "C_PTP"), PRC_Commands.PRC_LINMove(Down(700, 150, 500), 0.2, "C_DIS"));
            Assert.Equal("WAIT WAIT PTP LIN", string.Join(" ", waits.Take(4).Select(c => c.cmdtype)));
        }

        /// <summary>A closed box of the given half size around a point.</summary>
        static Mesh Box(Point3d c, double h)
        {
            var box = new Mesh();
            for (int i = 0; i < 8; i++)
                box.vertices.Add(new Point3d(c.X + ((i & 1) == 0 ? -h : h), c.Y + ((i & 2) == 0 ? -h : h), c.Z + ((i & 4) == 0 ? -h : h)));
            box.faces.AddRange(new[] { new[] { 0, 1, 3, 2 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 }, new[] { 2, 3, 7, 6 }, new[] { 0, 2, 6, 4 }, new[] { 1, 3, 7, 5 } });
            return box;
        }

        [Fact]
        public void SixAxisHomeReachAndCollisions()
        {
            var robot = PRC_Robots.PRC_KR6R700();
            robot.robotbase = new PRC_GUISettings(true).base_cart;
            var home = PRC_Commands.PRC_AXISMove(0, -90, 90, 0, 0, 0, 20, "");
            home.PTPAxisMove.toolstate = new PRC_ToolState(PRC_Tools.PRC_Flange());
            var flange = KinematicMethods.PRC_ForwardKinematic(new List<PRC_CommandData> { home }, robot)[0].PTPAxisMove;
            Assert.True(flange.pln_tool.Origin.DistanceTo(new Point3d(470, 0, 750)) < 1e-9, flange.pln_tool.ToString());
            Assert.Equal("010", flange.statusbit);

            // a tool with a face through its tip, a box around the second target
            var face = Mesh.SingleFace(40);
            face.Transform(Transform.Translation(0, 0, 100));
            var tool = PRC_Tools.PRC_CustomTool(new List<PRC_MeshCollection> { new PRC_MeshCollection(face) }, new PRC_CartesianVals(0, 0, 100, 0, 90, 0, 1), false);
            Simulate(robot, tool, new PRC_GUISettings(true) { checkallcolls = true }, 0, new List<Mesh> { Box(new Point3d(700, 150, 500), 10) }, out var cmds,
                PRC_Commands.PRC_PTPMove(Down(700, 0, 500), 20, "110", "C_PTP"),
                PRC_Commands.PRC_LINMove(Down(700, 150, 500), 0.2, "C_DIS"),
                PRC_Commands.PRC_LINMove(Down(1500, 0, 500), 0.2, "C_DIS"),
                PRC_Commands.PRC_LINMove(Down(700, 0, 500), 0.2, "C_DIS"));
            var moves = cmds.Where(c => c.LINPTPMove != null).ToList();
            Assert.Equal(new[] { 0, 1, 0, 0 }, moves.Select(c => c.iscollision.index_val));
            Assert.Equal(new[] { 0, 0, 1, 0 }, moves.Select(c => c.isoutofrange.index_val));     // beyond reach
            Assert.True(double.IsNaN(moves[2].LINPTPMove.axisvals.a03_val));
            LandsOnItsTargets(moves[3], robot);
        }

        [Fact]
        public void ExternalToolCarriesEachTargetOntoTheFixedTool()
        {
            foreach (var robot in new[] { PRC_Robots.PRC_KR6R700(), PRC_Robots.PRC_LBR14R820("iiwa_mfel") })
            {
                var face = Mesh.SingleFace(40);
                face.Transform(Transform.Translation(600, 0, 300));
                var modelled = face.WorldVertices();
                var toolvals = new PRC_CartesianVals(600, 0, 300, 0, 90, 0, 2);
                var tool = PRC_Tools.PRC_CustomTool(new List<PRC_MeshCollection> { new PRC_MeshCollection(face) }, toolvals, true);
                var result = Simulate(robot, tool, new PRC_GUISettings(true), 1, null, out var cmds,
                    PRC_Commands.PRC_PTPMove(Down(0, 0, 50), 20, "110", "C_PTP"),
                    PRC_Commands.PRC_LINMove(Down(0, 50, 50), 0.2, "C_DIS"),
                    PRC_Commands.PRC_LINMove(Down(50, 50, 50), 0.2, "C_DIS"));
                var tcp = AuxMethods.PRC_CartToPLN(toolvals);
                var moves = cmds.Where(c => c.LINPTPMove != null).ToList();
                Assert.Equal(3, moves.Count);
                foreach (var move in moves)
                {
                    Assert.Equal(0, move.isoutofrange.index_val);
                    // the flange of the move's axes, with the target taken in its frame
                    var flange = ToolPlane(robot, move.LINPTPMove.axisvals, new PRC_ToolState(new PRC_ToolData()), move.additionaldata);
                    var carried = AuxMethods.PRC_ClonePLN(move.LINPTPMove.pln_tool);
                    carried.Transform(Transform.PlaneToPlane(Plane.WorldXY, flange));
                    Assert.True(carried.Origin.DistanceTo(tcp.Origin) < 1 && (carried.XAxis - tcp.XAxis).Length < 1e-3 && (carried.YAxis - tcp.YAxis).Length < 1e-3, $"{robot.robotname}: {carried}");
                    Assert.True(move.LINPTPMove.externalToolPln.Origin.DistanceTo(flange.Origin) < 1);
                }
                // the fixed tool stands where it was modelled
                AuxMethods.PRC_Render(result, false, out var meshes, out _, out _);
                Assert.Contains(meshes, m => m.WorldVertices().Zip(modelled, (a, b) => a.DistanceTo(b)).All(d => d < 1e-6) && m.vertices.Count == modelled.Count);
            }
        }

        [Fact]
        public void FastSinglePositionPosesOneAxisPosition()
        {
            // RunPRC_FastSinglePos's steps after its check, for one AXIS position
            var robot = PRC_Robots.PRC_KR6R700();
            var settings = new PRC_GUISettings(true) { showallpos = false, smoothsim = false };
            robot.robotbase = settings.base_cart;
            var tool = PRC_Tools.PRC_CustomTool(new List<PRC_MeshCollection>(), new PRC_CartesianVals(0, 0, 100, 0, 0, 0, 1), false);
            var cmds = new List<PRC_CommandData> { new PRC_CommandData(PRC_Commands.PRC_AXISMove(0, -90, 90, 0, 90, 0, 20, "")) };
            cmds[0].PTPAxisMove.axisvals = AuxMethods.PRC_AxvalRealtoVirtual(cmds[0].PTPAxisMove.axisvals, robot);
            MainMethods.PRC_AssignToolStatusIO(ref cmds, robot, tool, settings);
            MainMethods.PRC_CheckReachability(ref cmds, robot, settings);
            var toolpath = new PRC_ToolPathBuffer();
            var frames = new PRC_FrameCollector();
            var previs = MainMethods.PRC_PrepareVisual(ref cmds, 0.5, robot, settings, ref toolpath, 1);
            var visual = MainMethods.PRC_CreateVisualizationData(ref frames, ref toolpath, previs, robot, settings, true);

            // A5 at 90 turns the flange down: the tool tip 100 below the flange centre (390, 0, 670)
            var pose = cmds[0].PTPAxisMove.pln_tool;
            Assert.True(pose.Origin.DistanceTo(new Point3d(390, 0, 570)) < 1e-9, pose.ToString());
            Assert.True((pose.XAxis - new Vector3d(0, 0, -1)).Length < 1e-9, pose.ToString());
            var vis = Assert.Single(visual.robovis);
            Assert.Equal(8, vis.robotplnpos.Count);                  // base, six links, tool
            Assert.True(vis.robotplnpos[7].Origin.DistanceTo(pose.Origin) < 1e-9);
            Assert.True((vis.robotplnpos[5].ZAxis - new Vector3d(1, 0, 0)).Length < 1e-9);   // A5 turned the wrist's Z to X
            Assert.Equal(3, vis.robotskeleton[2].Count);
        }
    }
}
