using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GrasshopperHost;
using LorriLor;
using LorriLor.PRC_GH_Methods;
using LorriLor.PRC_Components.PRC_Commands;
using LorriLor.PRC_Components.PRC_Tools;
using LorriLor.PRC_Components.PRC_Utilities;
using LorriLor.PRC_IOClasses;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using Rhino.Geometry;
using Xunit;
using static Tests.HostComponentTests;

namespace Tests
{
    public class HostUtilityTests
    {
        static GH_PRC_CommandData Lin(double x, double y, double z) =>
            new GH_PRC_CommandData(JallaRia.PRC_Commands.PRC_LINMove(At(x, y, z).PRC_RHtoPRC_Plane(), 0.2, "C_DIS"));

        [Fact]
        public void ToolpathComponentsOffsetReduceGroupAndSerialize()
        {
            var doc = new GH_Document();
            var ptp = Host.Add(doc, new PRC_PTPMove(), new List<Plane> { At(500, 0, 600), At(600, 0, 600), At(600, 100, 600) });
            var path = Host.Add(doc, new PRC_ReduceToolpath(), new List<GH_PRC_CommandData> { Lin(500, 0, 600), Lin(550, 0, 600), Lin(600, 0, 600) }, 0.1, 0.0);
            GH_Component Chain(GH_Component c, params object[] inputs)
            {
                Host.Add(doc, c, inputs);
                Host.Wire(ptp.Params.Output[0], c.Params.Input[0]);
                return c;
            }
            var cart = Chain(new PRC_OffsetCartesian(), null, 0.0, 0.0, 100.0, true, true);
            var cartLegacy = Chain(new PRC_OffsetCartesianLEGACY(), null, 0.0, 0.0, 100.0, true, false);
            var safe = Chain(new PRC_OffsetSafePlane(), null, new Plane(new Point3d(0, 0, 900), Vector3d.ZAxis), true, true);
            var tangential = Chain(new PRC_OffsetTangential(), null, 50.0, true, false);
            var toolaxis = Chain(new PRC_OffsetToolAxis(), null, 50.0, false, true);
            var group = Chain(new PRC_GroupComponent());
            var ungroup = Host.Add(doc, new PRC_GroupComponent());
            Host.Wire(group.Params.Output[0], ungroup.Params.Input[0]);
            var legacyGroup = Chain(new PRC_GroupComponent_LEGACY());
            var timed = Chain(new PRC_SetTimeBlock(), null, new List<double> { 0, 1, 2.5 }, 2.5);
            var serialize = Chain(new PRC_Serializer());
            var deserialize = Host.Add(doc, new PRC_Serializer());
            Host.Wire(serialize.Params.Output[1], deserialize.Params.Input[1]);
            var wait = Host.Add(doc, new PRC_Wait(), new List<double> { 1, 2, 3 });
            var weave = Host.Add(doc, new PRC_CMDWeaver());
            Host.Wire(ptp.Params.Output[0], weave.Params.Input[0]);
            Host.Wire(wait.Params.Output[0], weave.Params.Input[1]);
            doc.NewSolution(false);

            Assert.Equal(2, Commands(path).Count);
            var c = Commands(cart);
            Assert.Equal(5, c.Count);
            Assert.Equal(700, c[0].LINPTPMove.pln_tool.Origin.Z, 6);
            Assert.Equal(4, Commands(cartLegacy).Count);
            Assert.Equal(900, Commands(safe).Last().LINPTPMove.pln_tool.Origin.Z, 6);
            Assert.Equal(450, Commands(tangential)[0].LINPTPMove.pln_tool.Origin.X, 6);
            Assert.Equal(4, Commands(toolaxis).Count);
            Assert.Equal(PRC_CommandType.COLLECTOR, Command(group).cmdtype);
            Assert.Equal(new[] { 500.0, 600, 600 }, Commands(ungroup).Select(x => x.LINPTPMove.pln_tool.Origin.X));
            Assert.Equal(PRC_CommandType.COLLECTOR, Command(legacyGroup).cmdtype);
            var block = Command(timed).CMDCollector.cmds;
            Assert.Equal("TIME_BLOCK START", block[1].customkrl.krlcmd);
            Assert.Equal(2.5, block[0].additionaldata.GetTimeBlockVal());
            Assert.NotEmpty(((GH_String)Host.Output(serialize, 1).Single()).Value);
            Assert.Equal(new[] { 500.0, 600, 600 }, Commands(deserialize).Select(x => x.LINPTPMove.pln_tool.Origin.X));
            Assert.Equal("PTP WAIT PTP WAIT PTP WAIT", string.Join(" ", Commands(weave).Select(x => x.cmdtype)));
        }

        [Fact]
        public void GeometryAndInternalComponents()
        {
            var doc = new GH_Document();
            var frame = Host.Add(doc, new PRC_FrameComponent(), 1, 100.0, 0.0, 50.0, 90.0, 0.0, 0.0);
            var threePoints = Host.Add(doc, new PRC_3PttoPln(), new Point3d(0, 0, 0), new Point3d(0, 0, 10), new Point3d(10, 0, 0));
            var orient = Host.Add(doc, new PRC_OrientPln(), new Plane(new Point3d(100, 0, 0), Vector3d.ZAxis), new Point3d(100, 500, 0));
            var iiqka = Host.Add(doc, new PRC_iiQKACode(), new List<Plane> { At(500, 0, 600), At(600, 0, 600) });
            var play = Host.Add(doc, new PRC_PlayComponent(), 0.0, false, 25.0, false);
            var mesh = new Mesh();
            mesh.Vertices.Add(0, 0, 0); mesh.Vertices.Add(10, 0, 0); mesh.Vertices.Add(0, 10, 0);
            mesh.Faces.AddFace(0, 1, 2);
            var group = new GH_GeometryGroup();
            group.Objects.Add(new GH_Mesh(mesh));
            string file = Path.Combine(Path.GetTempPath(), "mesh_" + Guid.NewGuid().ToString("N") + ".json");
            var serializeMesh = Host.Add(doc, new PRC_SerializeMesh(), group, null, file);
            var fingerTool = Host.Add(doc, new PRC_Tool_ElteSpindle(), 50.0, 10.0, 1);
            var plectrum = Host.Add(doc, new PRC_GroupComponent(), new List<GH_PRC_CommandData> { Lin(0, 0, 100), Lin(0, 20, 100) });
            var guitar = Host.Add(doc, new PRC_RobotGuitarAssign(), "General,0,false,-1,-1", "0,20,0,false", 1.0, 10.0, null, null, null,
                new Point3d(300, 0, 200), new Point3d(300, 0, 190), 0.0, 30.0);
            foreach (int i in new[] { 4, 5 }) Host.Wire(fingerTool.Params.Output[0], guitar.Params.Input[i]);
            Host.Wire(plectrum.Params.Output[0], guitar.Params.Input[6]);
            doc.NewSolution(false);

            var fd = ((GH_PRC_FrameData)Host.Output(frame, 0).Single()).Value;
            Assert.Equal(100, fd.pln.Origin.X, 6);
            Assert.Equal(50, ((GH_Plane)Host.Output(frame, 1).Single()).Value.Origin.Z, 6);
            var p3 = ((GH_Plane)Host.Output(threePoints, 0).Single()).Value;
            Assert.Equal(1, p3.ZAxis.Z, 6);
            Assert.Equal(1, p3.XAxis.X, 6);                        // toward the orient point
            var po = ((GH_Plane)Host.Output(orient, 0).Single()).Value;
            Assert.Equal(-1, po.XAxis.Y, 6);
            Assert.Contains("0.6", ((GH_String)Host.Output(iiqka, 0).Single()).Value);           // metres
            Assert.Contains("no longer supported", Messages(play, GH_RuntimeMessageLevel.Warning));
            var meshes = AuxMethods.PRC_DeserializeMeshCollectionList(File.ReadAllText(file));
            Assert.Equal(3, meshes.Single().GetHighResMesh().Single().vertices.Count);
            var fingers = Commands(guitar, 0);
            Assert.Contains(fingers, x => x.cmdtype == PRC_CommandType.PTP && Math.Abs(x.LINPTPMove.pln_tool.Origin.Z - 200) < 1e-6);
            Assert.Contains(Commands(guitar, 1), x => x.cmdtype == PRC_CommandType.LIN);
            Assert.EndsWith("$OUT[107] = TRUE", PRC_RobotGuitarAssign.GuitarSolenoid(7.25, 0.1).customkrl.krlcmd);   // all seven back to idle
        }

        [Fact]
        public void LicensedUtilityComponentsStopAtTheCheck()
        {
            var doc = new GH_Document();
            var gated = new GH_Component[] { new PRC_Analysis(), new PRC_CMDtOGeo(), new PRC_Import3DP(), new PRC_ImportFusionNC(), new PRC_ImportGenericNC(),
                new PRC_ImportKRL(), new PRC_SunriseCommunicator(), new PRC_SunriseCompliance(), new PRC_SyncComponent(), new PRC_TagComponent(), new PRC_TransformCMD() };
            foreach (var c in gated)
            {
                foreach (var p in c.Params.Input) p.Optional = true;
                Host.Add(doc, c);
            }
            doc.NewSolution(false);
            foreach (var c in gated)
            {
                Assert.Contains("only availabe to users with a valid license", Messages(c, GH_RuntimeMessageLevel.Error) + Messages(c, GH_RuntimeMessageLevel.Warning));
                Assert.All(c.Params.Output, o => Assert.Equal(0, o.VolatileData.DataCount));
            }
        }
    }
}
