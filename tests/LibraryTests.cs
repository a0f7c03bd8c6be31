using System;
using System.Collections.Generic;
using System.Linq;
using JallaRia;
using JallaRia.PRC_Extensions;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using Xunit;

namespace Tests
{
    public class RobotToolAxisTests
    {
        [Fact]
        public void RobotPresetsAndCustomRobot()
        {
            var kr = PRC_Robots.PRC_KR6R700();
            Assert.Equal("Agilus KR6 R700", kr.robotname);
            Assert.Equal(400, kr.robotgeo.a01length);
            Assert.Equal(315, kr.robotgeo.a02length);
            Assert.Equal(-170, kr.robotgeo.min_axlimit.a01_val);
            Assert.Equal(170, kr.robotgeo.max_axlimit.a01_val);
            Assert.Equal(7, kr.robotgeo.robomesh.Count);       // one blank collection per link

            var six = new List<double> { 1, 2, 3, 4, 5, 6 };
            var custom = PRC_Robots.PRC_CustomRobot("mine", kr.robotgeo.robomesh, new List<double> { 300, 20, 400, 350, 30, 90 },
                six.Select(v => -v * 10).ToList(), six.Select(v => v * 10).ToList(), six, Plane.WorldXY);
            Assert.Equal("mine", custom.robotname);
            Assert.Equal(350, custom.robotgeo.a03length);
            Assert.Equal(-60, custom.robotgeo.min_axlimit.a06_val);
            Assert.Equal(60, custom.robotgeo.max_axlimit.a06_val);

            var iiwa = PRC_Robots.PRC_LBR14R820("iiwa_mfel");
            Assert.Equal(PRC_KinematicType.robot7dof, iiwa.robtype);
            Assert.Single(iiwa.externalaxes);
            Assert.Equal(-170, iiwa.externalaxes[0].rangemin);
            Assert.Equal(7, iiwa.robotgeo.robomesh.Count);      // the flange took index 7, link 3 became the axis
        }

        [Fact]
        public void CustomToolsAndMultiStateTool()
        {
            var tcp = new Plane(new Point3d(0, 0, 200), new Vector3d(0, 0, 1), new Vector3d(0, 1, 0));
            var tool = PRC_Tools.PRC_CustomTool(new List<PRC_MeshCollection>(), tcp, 3, false);
            Assert.Equal(200, tool.toolvals.z_val, 6);
            Assert.Equal(3, tool.toolid);
            Assert.Single(tool.toolgeo);
            Assert.Null(PRC_Tools.PRC_MultiStateCustomTool(new List<PRC_ToolData>()));
            var multi = PRC_Tools.PRC_MultiStateCustomTool(new List<PRC_ToolData> { tool, PRC_Tools.PRC_ELTELegacy(50, 2) });
            Assert.Equal(2, multi.toolgeo.Count);
            Assert.Equal(3, multi.toolid);                        // the first tool's number
            Assert.Equal(200, multi.toolvals.z_val, 6);
        }

        [Fact]
        public void TrackAndTurntable()
        {
            var track = PRC_ExternalAxes.PRC_LINKL1500Param(2000, -500, new Vector3d(1, 0, 0), Plane.WorldXY);
            Assert.Equal(0, track.type);
            Assert.Equal(-500, track.rangemin);
            Assert.Equal(2000, track.rangemax);
            Assert.Equal(1, track.axisdir.Normal.X, 9);

            var tt = PRC_ExternalAxes.PRC_TTDKP400(new PRC_CartesianVals(1000, 0, 0, 0, 0, 0, 0), true, false, null, 1);
            Assert.Equal(2, tt.Count);
            Assert.Equal(-90, tt[0].rangemin);                  // steering first
            Assert.Equal(2, tt[0].krlnum);
            Assert.Equal(185, tt[1].rangemax);
            Assert.Equal(1000, tt[1].rootpln.Origin.X, 9);
        }
    }

    public class CommandFactoryTests
    {
        static readonly Plane Target = new Plane(new Point3d(600, 50, 400), new Vector3d(0, 0, -1), new Vector3d(0, 1, 0));

        [Fact]
        public void MoveFactoriesCarryTargetSpeedAndInterpolation()
        {
            var lin = PRC_Commands.PRC_LINMove(Target, 10, double.NaN, double.NaN, double.NaN, 0.3, "C_DIS");
            Assert.Equal(PRC_CommandType.LIN, lin.cmdtype);
            Assert.True(lin.LINPTPMove.isLIN);
            Assert.Equal(0.3, lin.LINPTPMove.speed);
            Assert.Equal("C_DIS", lin.LINPTPMove.interpolation);
            Assert.Equal(600, lin.LINPTPMove.cartesianvals.x_val, 6);
            Assert.Equal(10, lin.LINPTPMove.axisvals.e01_val);

            var ptp = PRC_Commands.PRC_PTPMove(Target, 50, "110 010010", "C_PTP");
            Assert.Equal(PRC_CommandType.PTP, ptp.cmdtype);
            Assert.Equal("110", ptp.LINPTPMove.statusbit);
            Assert.Equal("010010", ptp.LINPTPMove.turnbit);
            Assert.Equal("", PRC_Commands.PRC_PTPMove(Target, 50, "110", "").LINPTPMove.turnbit);
            Assert.Equal(50, ptp.LINPTPMove.speed);

            var axis = PRC_Commands.PRC_AXISMove(10, -80, 100, 0, 30, 45, 20, "");
            Assert.Equal(PRC_CommandType.AXIS, axis.cmdtype);
            Assert.Equal(-80, axis.PTPAxisMove.axisvals.a02_val);
            Assert.True(double.IsNaN(axis.PTPAxisMove.axisvals.e01_val));

            var a = new Plane(new Point3d(0, 0, 0), Vector3d.XAxis, Vector3d.YAxis);
            var b = new Plane(new Point3d(100, 100, 0), Vector3d.XAxis, Vector3d.YAxis);
            var c = new Plane(new Point3d(200, 0, 0), Vector3d.XAxis, Vector3d.YAxis);
            var cir = PRC_Commands.PRC_CIRMove(a, b, c, double.NaN, double.NaN, double.NaN, double.NaN, 0.1, "C_DIS");
            Assert.Equal(PRC_CommandType.CIR, cir.cmdtype);
            Assert.Equal(3, cir.SPLCIRmove.pln_tool.Count);
            // the arc passes through all three points on the circle around (100, 0)
            Assert.All(cir.SPLCIRmove.spline, p => Assert.Equal(100, p.DistanceTo(new Point3d(100, 0, 0)), 6));
            Assert.Equal(200, cir.SPLCIRmove.spline.Last().X, 6);

            var spl = PRC_Commands.PRC_SPLMoveLEGACY(new List<Plane> { a, b, c, Target }, new List<double> { 0.2 }, 0, 0, 0, 0, "");
            Assert.Equal(PRC_CommandType.SPL, spl.cmdtype);
            Assert.Equal(4, spl.SPLCIRmove.spline.mainindices.Count);
            Assert.Equal(new[] { 0.2, 0.2, 0.2, 0.2 }, spl.SPLCIRmove.speed);
            Assert.Equal(400, spl.SPLCIRmove.spline.Last().Z, 6);
        }

        [Fact]
        public void IoWaitAndKrlFactories()
        {
            var dout = PRC_Commands.PRC_DigOut(4, true, true, 1);
            Assert.Equal(PRC_CommandType.DIGIO, dout.cmdtype);
            Assert.Equal(1f, dout.iovals.iostate.iodata[4]);
            Assert.True(dout.iovals.iostate.iodata.cont);
            Assert.Equal(1, dout.additionaldata.GetToolState());
            var aout = PRC_Commands.PRC_AnOut(2, 0.75);
            Assert.Equal(PRC_CommandType.ANIO, aout.cmdtype);
            Assert.Equal(0.75f, aout.iovals.iostate.iodata[-2]);
            Assert.Equal(2.5, PRC_Commands.PRC_Wait(2.5).timestamp);
            Assert.Equal(PRC_CommandType.WAITFOR, PRC_Commands.PRC_WaitFor(7).cmdtype);
            Assert.Equal("HALT", PRC_Commands.PRC_KRL("HALT").customkrl.krlcmd);
        }
    }

    public class TransferTests
    {
        [Fact]
        public void ExternalCommandsRoundTrip()
        {
            var target = new Plane(new Point3d(600, 50, 400), new Vector3d(0, 0, -1), new Vector3d(0, 1, 0));
            var a = new Plane(new Point3d(0, 0, 0), Vector3d.XAxis, Vector3d.YAxis);
            var b = new Plane(new Point3d(100, 100, 0), Vector3d.XAxis, Vector3d.YAxis);
            var cmds = new List<PRC_CommandData>
            {
                PRC_Commands.PRC_LINMove(target, 0.3, "C_DIS"),
                PRC_Commands.PRC_PTPMove(target, 40, "010", ""),
                PRC_Commands.PRC_AXISMove(1, 2, 3, 4, 5, 6, 30, ""),
                PRC_Commands.PRC_DigOut(5, true, false, -1),
                PRC_Commands.PRC_Wait(1.5),
                PRC_Commands.PRC_CIRMove(a, b, target, double.NaN, double.NaN, double.NaN, double.NaN, 0.1, ""),
                PRC_Commands.PRC_SPLMoveLEGACY(new List<Plane> { a, b, target }, new List<double> { 0.2 }, double.NaN, double.NaN, double.NaN, double.NaN, "")
            };
            var back = PRC_ExternalCommand.Deserialize(PRC_ExternalCommand.Serialize(cmds));
            Assert.Equal(cmds.Select(c => c.cmdtype), back.Select(c => c.cmdtype));
            Assert.Equal(600, back[0].LINPTPMove.pln_tool.Origin.X, 6);
            Assert.Equal(0.3, back[0].LINPTPMove.speed);
            Assert.Equal(40, back[1].LINPTPMove.speed);
            Assert.Equal(4, back[2].PTPAxisMove.axisvals.a04_val);
            Assert.Equal(1f, back[3].iovals.iostate.iodata[5]);
            Assert.Equal(1.5, back[4].timestamp);
            Assert.Equal(400, back[5].SPLCIRmove.pln_tool[2].Origin.Z, 6);
            Assert.Equal(3, back[6].SPLCIRmove.pln_tool.Count);
        }
    }
}
