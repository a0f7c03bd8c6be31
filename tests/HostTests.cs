using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GrasshopperHost;
using LorriLor;
using LorriLor.PRC_Components.PRC_Commands;
using LorriLor.PRC_Components.PRC_ExternalAxes;
using LorriLor.PRC_Components.PRC_Robots;
using LorriLor.PRC_Components.PRC_Tools;
using LorriLor.PRC_Components.PRC_Utilities;
using LorriLor.PRC_IOClasses;
using LorvaLin.PRC_Classes;
using Rhino.Geometry;
using Xunit;

namespace Tests
{
    public class HostComponentTests
    {
        internal static readonly Plane Target = new Plane(new Point3d(500, 0, 600), new Vector3d(0, 1, 0), new Vector3d(1, 0, 0));
        internal static Plane At(double x, double y, double z) => new Plane(new Point3d(x, y, z), new Vector3d(0, 1, 0), new Vector3d(1, 0, 0));

        internal static PRC_CommandData Command(GH_Component c, int output = 0) => ((GH_PRC_CommandData)Host.Output(c, output).Single()).Value;
        internal static List<PRC_CommandData> Commands(GH_Component c, int output = 0) => Host.Output(c, output).Select(o => ((GH_PRC_CommandData)o).Value).ToList();
        internal static string Messages(GH_Component c, GH_RuntimeMessageLevel level) => string.Join("\n", c.RuntimeMessages(level));

        [Fact]
        public void HeadlessCoreAndSettingsStopAtTheLicenceCheck()
        {
            var doc = new GH_Document();
            var robot = Host.Add(doc, new PRC_KR6R700());
            var ptp = Host.Add(doc, new PRC_PTPMove(), Target);
            var settings = Host.Add(doc, new LorriLorCoreHeadlessSettings(), "job", null, null, null, null, 0.4);
            var core = Host.Add(doc, new LorriLorCoreHeadless(), 0.5);
            Host.Wire(ptp.Params.Output[0], core.Params.Input[1]);
            Host.Wire(robot.Params.Output[0], core.Params.Input[3]);
            Host.Wire(settings.Params.Output[0], core.Params.Input[5]);
            doc.NewSolution(false);

            Assert.Contains("only availabe to users with a valid license", Messages(core, GH_RuntimeMessageLevel.Error));
            Assert.Contains("only availabe to users with a valid license", Messages(settings, GH_RuntimeMessageLevel.Error));
            Assert.Empty(Host.Output(core, 0));
            Assert.Empty(Host.Output(core, 1));
            Assert.Empty(Host.Output(settings, 0));
        }

        [Fact]
        public void CommandComponentsCarryTargetSpeedAndInterpolation()
        {
            var doc = new GH_Document();
            var ptp = Host.Add(doc, new PRC_PTPMove(), Target, "010", 30);
            var legacy = Host.Add(doc, new PRC_PTPMoveLEGACY(), Target, "010", 30.0);
            var turned = Host.Add(doc, new PRC_PTPMoveLEGACY(), Target, "110 010010", 30.0);
            var cir = Host.Add(doc, new PRC_CIRMove(), new List<Plane> { At(500, 0, 600), At(550, 50, 600), At(600, 0, 600) }, 0.2);
            var spl = Host.Add(doc, new PRC_SPLMove(), new List<Plane> { At(500, 0, 600), At(550, 50, 600), At(600, 0, 600) }, 0.3);
            var axis = Host.Add(doc, new PRC_AXISMove(), 10.0, -80.0, 85.0, 0.0, 40.0, 5.0, 25);
            var dig = Host.Add(doc, new PRC_DigOut(), 3, true, false, -1);
            var an = Host.Add(doc, new PRC_AnOut(), 2, 0.75);
            var wait = Host.Add(doc, new PRC_Wait(), 1.5);
            var waitfor = Host.Add(doc, new PRC_WaitFor(), 4);
            var krl = Host.Add(doc, new PRC_CustomKRL(), "$OV_PRO = 50");
            var tool = Host.Add(doc, new PRC_Tool_ElteSpindle(), 150.0, 20.0, 2);
            var change = Host.Add(doc, new PRC_ToolChange());
            Host.Wire(tool.Params.Output[0], change.Params.Input[0]);
            var shortSpline = Host.Add(doc, new PRC_SPLMove(), At(500, 0, 600));
            doc.NewSolution(false);

            foreach (var p in new[] { Command(ptp), Command(legacy) })
            {
                Assert.Equal(PRC_CommandType.PTP, p.cmdtype);
                Assert.Equal(600, p.LINPTPMove.cartesianvals.z_val, 6);
                Assert.Equal(30, p.LINPTPMove.speed);
                Assert.Equal("010", p.LINPTPMove.statusbit);
            }
            Assert.Equal("010010", Command(turned).LINPTPMove.turnbit);     // STATUS and TURN, as its input invites
            var arc = Command(cir);
            Assert.Equal(PRC_CommandType.CIR, arc.cmdtype);
            Assert.Equal(550, arc.SPLCIRmove.pln_tool[1].Origin.X, 6);
            Assert.Equal(0.2, arc.SPLCIRmove.speed.Last());
            var spline = Command(spl);
            Assert.Equal(PRC_CommandType.SPL, spline.cmdtype);
            Assert.Equal(3, spline.SPLCIRmove.pln_tool.Count);
            var ax = Commands(axis).Single();
            Assert.Equal(PRC_CommandType.AXIS, ax.cmdtype);
            Assert.Equal(-80, ax.PTPAxisMove.axisvals.a02_val);
            Assert.Equal(25, ax.PTPAxisMove.speed);
            Assert.Equal(1, Commands(dig).Single().iovals.iostate.iodata[3]);
            Assert.Equal(0.75f, Command(an).iovals.iostate.iodata[-2]);       // analog outputs are keyed by their negated number
            Assert.Equal(1.5, Command(wait).timestamp);
            Assert.Equal(PRC_CommandType.WAITFOR, Command(waitfor).cmdtype);
            Assert.Equal("$OV_PRO = 50", Command(krl).customkrl.krlcmd);
            Assert.Equal(2, Command(change).changetool.tool.toolid);
            Assert.Equal("SPL needs at least two positions.", Messages(shortSpline, GH_RuntimeMessageLevel.Warning));
            Assert.Empty(Host.Output(shortSpline, 0));
        }

        [Fact]
        public void RobotToolAndAxisComponents()
        {
            var doc = new GH_Document();
            var robot = Host.Add(doc, new PRC_KR6R700());
            var tool = Host.Add(doc, new PRC_CustomToolByPlane(), null, 5, At(0, 0, 180));
            var custom = Host.Add(doc, new PRC_CustomRobot());
            var track = Host.Add(doc, new PRC_LINKL1500Param(), null, 2000.0, 0.0, new Vector3d(1, 0, 0), Plane.WorldXY);
            var table = Host.Add(doc, new PRC_TTDKP400());
            Host.Wire(robot.Params.Output[0], track.Params.Input[0]);
            Host.Wire(robot.Params.Output[0], table.Params.Input[0]);
            doc.NewSolution(false);

            var rd = ((GH_PRC_RobotData)Host.Output(robot, 0).Single()).Value;
            Assert.Equal(315, rd.robotgeo.a02length);
            var td = ((GH_PRC_ToolData)Host.Output(tool, 0).Single()).Value;
            Assert.Equal(5, td.toolid);
            foreach (var gated in new GH_Component[] { custom, track, table })
            {
                Assert.Contains("valid license", Messages(gated, GH_RuntimeMessageLevel.Error));
                Assert.Empty(Host.Output(gated, 0));
            }

            var menu = new ContextMenuStrip();
            robot.AppendAdditionalMenuItems(menu);
            menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text.Contains("Infinite A06")).PerformClick();
            doc.NewSolution(false);
            Assert.Equal(3200000, ((GH_PRC_RobotData)Host.Output(robot, 0).Single()).Value.robotgeo.max_axlimit.a06_val);

            var chunk = new GH_LooseChunk("robot");
            robot.Write(chunk);
            var reloaded = Host.Add(doc, new PRC_KR6R700());
            reloaded.Read(chunk);
            doc.NewSolution(false);
            Assert.Equal(-3200000, ((GH_PRC_RobotData)Host.Output(reloaded, 0).Single()).Value.robotgeo.min_axlimit.a06_val);
        }

        [Fact]
        public void CommandGooSurvivesWriteThenRead()
        {
            var doc = new GH_Document();
            var ptp = Host.Add(doc, new PRC_PTPMove(), Target, "010", 30);
            doc.NewSolution(false);
            var chunk = new GH_LooseChunk("cmd");
            Assert.True(((GH_PRC_CommandData)Host.Output(ptp, 0).Single()).Write(chunk));
            var back = new GH_PRC_CommandData();
            Assert.True(back.Read(chunk));
            Assert.Equal(PRC_CommandType.PTP, back.Value.cmdtype);
            Assert.Equal(500, back.Value.LINPTPMove.pln_tool.Origin.X, 6);
            Assert.Equal("010", back.Value.LINPTPMove.statusbit);
            Assert.Throws<KeyNotFoundException>(() => new GH_PRC_CommandData().Read(new GH_LooseChunk("empty")));
        }

        [Fact]
        public void HeadlessCoreOutputsCarryASimulatedProgram()
        {
            // RunPRC's return after its licence check, handed on as SolveInstance hands it on
            var settings = new PRC_GUISettings(true) { outputanalysis = true };
            var face = LorvaLin.Geometry.Mesh.SingleFace(40);
            face.Transform(LorvaLin.Geometry.Transform.Translation(0, 0, 100));
            var tool = JallaRia.PRC_Tools.PRC_CustomTool(new List<LorvaLin.Geometry.PRC_MeshCollection> { new LorvaLin.Geometry.PRC_MeshCollection(face) },
                new PRC_CartesianVals(0, 0, 100, 0, 0, 0, 1), false);
            var data = CoreJobTests.Simulate(JallaRia.PRC_Robots.PRC_KR6R700(), tool, settings, 0.5, null, out var cmds,
                JallaRia.PRC_Commands.PRC_AXISMove(0, -90, 90, 0, 90, 0, 20, ""),
                JallaRia.PRC_Commands.PRC_LINMove(CoreJobTests.Down(500, -100, 400), 0.2, "C_DIS"),
                JallaRia.PRC_Commands.PRC_LINMove(CoreJobTests.Down(500, 100, 400), 0.2, "C_DIS"),
                JallaRia.PRC_Commands.PRC_LINMove(CoreJobTests.Down(600, 100, 400), 0.2, "C_DIS"),
                JallaRia.PRC_Commands.PRC_LINMove(CoreJobTests.Down(600, -100, 400), 0.2, "C_DIS"));
            LorvaLin.PRC_Methods.AuxMethods.PRC_MinimalRender(data, settings, out _, out var meshes, out var staticlines, out var lines, out var frames);
            var core = new LorriLorCoreHeadless();
            var access = (IGH_DataAccess)Activator.CreateInstance(typeof(GH_Component).Assembly.GetType("Grasshopper.Kernel.GH_DataAccess"), core, 0);
            core.PRC_NativeDisplay(data, meshes, staticlines, lines, frames, access);
            core.PRC_AnalysisOutput(data.AnalysisData, access, settings);

            // the robot and its tool at the slider's command: the tool's face centred on its target
            var shown = cmds[Convert.ToInt32((cmds.Count - 1) * 0.5)].LINPTPMove.pln_tool.Origin;
            var geo = Host.Output(core, 0);
            var toolface = geo.OfType<GH_Mesh>().Single(m => m.Value.Vertices.Count > 0).Value.Vertices;     // the robot's meshes are blank
            var centre = new Point3d(toolface.Average(v => v.X), toolface.Average(v => v.Y), toolface.Average(v => v.Z));
            Assert.True(centre.DistanceTo(new Point3d(shown.X, shown.Y, shown.Z)) < 1e-6, centre + " " + shown);
            // the toolpath through the targets
            var path = geo.OfType<GH_Curve>().SelectMany(c => ((PolylineCurve)c.Value).Points).ToList();
            foreach (var target in cmds.Where(c => c.LINPTPMove != null).Select(c => c.LINPTPMove.pln_tool.Origin))
                Assert.Contains(path, p => p.DistanceTo(new Point3d(target.X, target.Y, target.Z)) < 1e-6);
            // the analysis output holds the computed axis values
            var analysis = ((GH_PRC_AnalysisData)Host.Output(core, 1).Single()).Value;
            Assert.Equal(cmds.Count, analysis.axisvallist.Count);
            Assert.Equal(cmds[2].LINPTPMove.axisvals.a02_val, analysis.axisvallist[2][1], 9);
        }
    }
}
