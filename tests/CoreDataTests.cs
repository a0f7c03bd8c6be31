using System;
using System.Collections.Generic;
using System.IO;
using LorvaLin;
using LorvaLin.ExtensionMethods;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Static;
using Xunit;

namespace Tests
{
    public class LicenceTests
    {
        [Fact]
        public void LicenceCheckRefusesMissingAndUnverifiedLicences()
        {
            // A fresh folder per run keeps out licence files from other runs. The finally block
            // removes it even when an assert fails.
            string dir = Path.Combine(Path.GetTempPath(), "lic" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // No file stands behind this path, so the check must report expired and the
                // not-found username.
                PRC_LicenseCheck.licensedatapath = Path.Combine(dir, "none.json");
                PRC_LastChecked.time = new DateTime(1986, 1, 23);
                Assert.Equal(PRC_LicenseStatus.error_license_expired, PRC_LicenseCheck.CheckLicense);
                Assert.Equal("ERROR: License Not Found", PRC_LicenseCheck.username);

                string file = Path.Combine(dir, "license.json");
                // This is a complete file whose verify value does not check out. It is still
                // refused, yet its licensedate is read.
                File.WriteAllText(file, "{\"username\":\"someone\",\"usermessage\":\"hi\",\"licensestatus\":\"member\",\"licensedate\":\"01.01.2030\",\"verify\":\"0000\"}");
                PRC_LicenseCheck.licensedatapath = file;
                PRC_LastChecked.time = new DateTime(1986, 1, 23);
                Assert.Equal(PRC_LicenseStatus.error_license_expired, PRC_LicenseCheck.CheckLicense);
                Assert.StartsWith("ERROR", PRC_LicenseCheck.username);
                Assert.Equal("01.01.2030", PRC_LicenseCheck.licensedate);

                // The core's main entry stops at the check.
                var prc = new KUKAprc { InputRobot = new PRC_RobotData() };
                // One placeholder command is enough, because the run ends at the licence check
                // with RanToCompletion false.
                prc.InputPRCCommandData.Add(new PRC_CommandData(new PRC_KRL("; nothing", 0, 0)));
                var result = prc.RunPRC();
                Assert.Contains(result.Log, m => m.message.StartsWith("No license found"));
                Assert.False(result.RanToCompletion);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }

    public class SerializerTests
    {
        [Fact]
        public void CommandListRoundTripsThroughTheCoreSerializer()
        {
            // X runs along world Y and Y along world -X. The round trip must keep X.Y at 1 to nine
            // places.
            var target = new Plane(new Point3d(500, 100, 600), new Vector3d(0, 1, 0), new Vector3d(-1, 0, 0));
            var lin = new PRC_CommandData(PRC_CommandType.LIN, new PRC_LINPTPmove(true, target, "C_DIS", 0.25, new PRC_CartesianVals(500, 100, 600, 90, 0, 180, 0), new PRC_AxVals()));
            var krl = new PRC_CommandData(new PRC_KRL("$OUT[3]=TRUE", 2, 7));
            var a = new Plane(new Point3d(0, 0, 0), Vector3d.XAxis, Vector3d.YAxis);
            var b = new Plane(new Point3d(100, 100, 0), Vector3d.XAxis, Vector3d.YAxis);
            var cir = JallaRia.PRC_Commands.PRC_CIRMove(a, b, target, double.NaN, double.NaN, double.NaN, double.NaN, 0.1, "");
            var group = JallaRia.PRC_Utilities.PRC_Group(new List<PRC_CommandData> { JallaRia.PRC_Commands.PRC_LINMove(b, 0.1, ""), JallaRia.PRC_Commands.PRC_KRL("HALT") });
            var spl = JallaRia.PRC_Commands.PRC_SPLMove(new List<Plane> { a, b, target }, new List<double> { 0.1 }, null, null, null, null, "");
            // There are five commands of different kinds: a LIN, raw code, a CIR, a group of two,
            // and an SPL.
            string text = new List<PRC_CommandData> { lin, krl, cir, group, spl }.Serialize();
            Assert.DoesNotContain("{", text);                        // packed, not plain JSON

            var back = text.Deserialize();
            Assert.Equal(5, back.Count);
            Assert.Equal(3, back[2].SPLCIRmove.pln_tool.Count);      // each list read once
            Assert.Equal(2, back[3].CMDCollector.cmds.Count);
            // Serializing the read list again must give the same text, so nothing is lost or
            // reordered.
            Assert.Equal(text, back.Serialize());
            Assert.Equal(PRC_CommandType.LIN, back[0].cmdtype);
            Assert.Equal(0.25, back[0].LINPTPMove.speed);
            Assert.Equal(600, back[0].LINPTPMove.pln_tool.Origin.Z);
            Assert.Equal(1, back[0].LINPTPMove.pln_tool.XAxis.Y, 9);
            Assert.Equal("$OUT[3]=TRUE", back[1].customkrl.krlcmd);
            Assert.Equal(lin.hash, back[0].hash);
            Assert.Equal(spl.SPLCIRmove.AsString, back[4].SPLCIRmove.AsString);   // still a spline
            Assert.StartsWith("SPL:", back[4].SPLCIRmove.AsString);
        }
    }
}
