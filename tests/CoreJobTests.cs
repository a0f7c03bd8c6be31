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
        static Plane Down(double x, double y, double z) => new Plane(new Point3d(x, y, z), new Vector3d(0, 0, -1), new Vector3d(0, 1, 0));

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
            Assert.Contains("SLIN {X 500, Y 100, Z 300", src);

            var plain = new PRC_GUISettings(true) { krlusespl = false, cncon = true };
            Assert.Equal(new[] { "job.nc", "job.src" }, Generate(PRC_Robots.PRC_KR6R700(), plain, program));
            Assert.Contains("BAS(#VEL_PTP,20)", Read(plain, "job.src"));
            Assert.Contains("S 'B010', T 'B010010'", Read(plain, "job.src"));
            Assert.Contains("$VEL.CP=0.1", Read(plain, "job.src"));
            Assert.Contains("G1 X450 Y100 Z300 A-180 B0 C180 F12000", Read(plain, "job.nc"));

            var camrob = new PRC_GUISettings(true) { camrobon = true };
            Assert.Equal(new[] { "CRjob0.csv", "job.src" }, Generate(PRC_Robots.PRC_KR6R700(), camrob, program));
            Assert.Contains("CR_PROCESS_FILE(\"CRjob0.csv\"", Read(camrob, "job.src"));
            Assert.Contains("$OUT[3]=TRUE", Read(camrob, "job.src"));        // the lone LIN is an ordinary LIN
            Assert.Contains("$VEL.CP=0.15", Read(camrob, "job.src"));
            Assert.Equal(3, File.ReadAllLines(Path.Combine(camrob.savedir, "CRjob0.csv")).Count(l => l.Length > 0));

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
        }
    }
}
