/*
 * Turns robot command data into output for downstream programs: a CNC-style tool change line when
 * the tool id differs between two consecutive commands, XYZABC values (position plus three angles
 * in degrees) derived from a plane's orthonormalised axes, a semicolon-separated CamRob record for
 * LIN moves, and C# source text that defines a robot. The two plane converters share the same
 * angle formulas and singularity handling and differ in how they normalise and round the axes.
 * Every method is static and keeps no state between calls.
 */
using LorvaLin.PRC_Classes;
using System;
using System.Collections.Generic;

namespace LorvaLin.PRC_Methods
{
    public partial class CodeGenMethods
    {
        /// <summary>
        /// Compares two instances of PRC_CommandData to check if Toolchange is needed
        /// </summary>
        public static List<string> PRC_CompareCNCToolVals(PRC_CommandData currentcmd, PRC_CommandData prevcmd, PRC_GUISettings prcsettings)
        {
            // Stays empty unless the tool ids differ, so callers can append the result
            // unconditionally.
            List<string> toolchangecode = new List<string>();
            PRC_ToolData currenttooldata = new PRC_ToolData();
            PRC_ToolData prevtooldata = new PRC_ToolData();
            // Tool data sits in a different member depending on command type; KRL, WAIT and
            // WAITFOR all read it from customkrl. A current command of any other type keeps the
            // freshly constructed PRC_ToolData from above.
            if (currentcmd.cmdtype == PRC_CommandType.KRL)
            {
                currenttooldata = currentcmd.customkrl.toolstate.tooldata;
            }
            else if (currentcmd.cmdtype == PRC_CommandType.SPL | currentcmd.cmdtype == PRC_CommandType.CIR)
            {
                currenttooldata = currentcmd.SPLCIRmove.toolstate.tooldata;
            }
            else if (currentcmd.cmdtype == PRC_CommandType.LIN | currentcmd.cmdtype == PRC_CommandType.PTP)
            {
                currenttooldata = currentcmd.LINPTPMove.toolstate.tooldata;
            }
            else if (currentcmd.cmdtype == PRC_CommandType.AXIS)
            {
                currenttooldata = currentcmd.PTPAxisMove.toolstate.tooldata;
            }
            else if (currentcmd.cmdtype == PRC_CommandType.WAIT)
            {
                currenttooldata = currentcmd.customkrl.toolstate.tooldata;
            }
            else if (currentcmd.cmdtype == PRC_CommandType.WAITFOR)
            {
                currenttooldata = currentcmd.customkrl.toolstate.tooldata;
            }

            // The same lookup for the previous command, with an explicit fallback to default tool
            // data.
            if (prevcmd.cmdtype == PRC_CommandType.KRL)
            {
                prevtooldata = prevcmd.customkrl.toolstate.tooldata;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.SPL | prevcmd.cmdtype == PRC_CommandType.CIR)
            {
                prevtooldata = prevcmd.SPLCIRmove.toolstate.tooldata;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.LIN | prevcmd.cmdtype == PRC_CommandType.PTP)
            {
                prevtooldata = prevcmd.LINPTPMove.toolstate.tooldata;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.AXIS)
            {
                prevtooldata = prevcmd.PTPAxisMove.toolstate.tooldata;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.WAIT)
            {
                prevtooldata = prevcmd.customkrl.toolstate.tooldata;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.WAITFOR)
            {
                prevtooldata = prevcmd.customkrl.toolstate.tooldata;
            }
            else
            {
                prevtooldata = new PRC_ToolData();
            }

            // A previous ROBOTEAM command takes the current tool data, so the comparison below
            // finds no difference and emits no tool change.
            if (prevcmd.cmdtype == PRC_CommandType.ROBOTEAM)
            {
                prevtooldata = currenttooldata;
            }

            // Only the ids are compared; other tool data fields do not trigger a change. For
            // example, previous id 2 and current id 5 yield the single line "T5 M6".
            if (currenttooldata.toolid != prevtooldata.toolid)
            {
                toolchangecode.Add("T" + currenttooldata.toolid.ToString() + " M6");
            }
            return toolchangecode;
        }


        /// <summary>
        /// Converts a PRC_Plane into LANDALIA-readable XYZABC cartesian coordinates.
        /// </summary>
        public static PRC_CartesianVals PRC_FloatPLNtoXYZABC(Geometry.Plane plnin, bool useXAxis)
        {
            // With useXAxis false the plane is rebuilt from its origin, Z axis and Y axis in that
            // argument order, so the orientation is computed from a plane whose first axis is the
            // original Z.
            Geometry.Plane pln_temp = plnin;
            if (useXAxis == false)
            {
                pln_temp = new Geometry.Plane(pln_temp.Origin, pln_temp.ZAxis, pln_temp.YAxis);
            }

            PRC_CartesianVals cartvals = new PRC_CartesianVals();
            cartvals.x_val = pln_temp.OriginX;
            cartvals.y_val = pln_temp.OriginY;
            cartvals.z_val = pln_temp.OriginZ;
            // Axis components are rounded to 8 decimals before unitising, which lets nearly
            // axis-aligned values reach exactly 0 or ±1 and hit the singular branches below.
            int roundnum = 8;
            Geometry.Vector3d xvec = new Geometry.Vector3d(Math.Round(pln_temp.XAxis.X, roundnum), Math.Round(pln_temp.XAxis.Y, roundnum), Math.Round(pln_temp.XAxis.Z, roundnum));
            Geometry.Vector3d yvec = new Geometry.Vector3d(Math.Round(pln_temp.YAxis.X, roundnum), Math.Round(pln_temp.YAxis.Y, roundnum), Math.Round(pln_temp.YAxis.Z, roundnum));
            xvec = xvec.Unitize();
            yvec = yvec.Unitize();

            // The Z axis is recomputed as the cross product of the unitised X and Y rather than
            // taken from the plane.
            Geometry.Vector3d zvec = Geometry.Vector3d.CrossProduct(xvec, yvec);

            zvec = zvec.Unitize();

            double zyr = zvec.Y;
            double zzr = zvec.Z;
            double yzr = yvec.Z;

            double xyr = xvec.Y;
            double xxr = xvec.X;
            double xzr = xvec.Z;
            double yxr = zvec.X;

            // 57.29577951308232 equals 180/π and turns the radian result of Math.Acos into
            // degrees. A and C divide by sqrt(1 - zz²), which is zero when the Z axis is vertical;
            // the division then gives NaN or infinity, Math.Acos yields NaN, and the later
            // branches replace it.
            cartvals.a_val = (-270 + (57.29577951308232 * Math.Acos(zyr * -1 / Math.Sqrt(1 - Math.Pow(zzr, 2)))));
            // B depends only on the Z component of the Z axis: zz = 1 gives 90, zz = 0 gives 0, zz
            // = -1 gives -90.
            cartvals.b_val = 90 - (57.29577951308232 * Math.Acos(zzr));
            cartvals.c_val = 90 - (57.29577951308232 * Math.Acos(yzr / Math.Sqrt(1 - Math.Pow(zzr, 2))));

            // The raw arguments of the A and C arccosines are kept so NaN results can later be
            // resolved by the sign and size of the argument.
            double sincval = yzr / Math.Sqrt(1 - Math.Pow(zzr, 2));
            double sinaval = zyr * -1 / Math.Sqrt(1 - Math.Pow(zzr, 2));

            // Arccosine only returns 0 to 180 degrees, so these sign tests on the Z axis X
            // component and the X axis Z component mirror A and C into the other half circle.
            if (yxr <= 0)
                cartvals.a_val = -180 - cartvals.a_val;
            if (xzr < 0)
                cartvals.c_val = 180 - cartvals.c_val;
            // When the Z axis is exactly vertical, A and C cannot be separated, so C is taken from
            // the X axis direction with atan2 and A is left to the NaN handling. Traced for the
            // world XY plane: zz = 1, A and C start as NaN, C becomes atan2(0, 1) = 0, then A
            // falls to 0 below, giving A 0, B 90, C 0.
            if (zzr == 1 | zzr == -1)
            {
                if (zzr > 0)
                {
                    cartvals.c_val = 57.29577951308232 * Math.Atan2(-xyr, xxr);
                }
                else if (zzr < 0)
                {
                    cartvals.c_val = -57.29577951308232 * Math.Atan2(xyr, -xxr);
                }
            }

            // Both angles NaN means neither arccosine argument was usable; arguments at or beyond
            // ±1 are clamped to ±90, while a NaN argument fails every comparison and leaves the
            // angle for the next checks.
            if (Double.IsNaN(cartvals.c_val) & Double.IsNaN(cartvals.a_val))
            {
                if (sinaval >= 1)
                    cartvals.a_val = 90;
                else if (sinaval <= -1)
                    cartvals.a_val = -90;

                if (sincval >= 1)
                    cartvals.c_val = 90;
                else if (sincval <= -1)
                    cartvals.c_val = -90;
            }

            // Any A still NaN is settled here, with 0 when its argument is NaN or inside (-1, 1).
            if (Double.IsNaN(cartvals.a_val))
            {
                if (sinaval >= 1)
                    cartvals.a_val = 90;
                else if (sinaval <= -1)
                    cartvals.a_val = -90;
                else
                    cartvals.a_val = 0;
            }

            // Unlike A, a NaN C whose argument is below 1 or is itself NaN becomes -90.
            if (Double.IsNaN(cartvals.c_val))
            {
                if (sincval >= 1)
                    cartvals.c_val = 90;
                else
                    cartvals.c_val = -90;
            }

            // Folds mirrored results back into range: for example A = -200 becomes 160 and C = 190
            // becomes -170.
            if (cartvals.a_val < -180)
                cartvals.a_val = cartvals.a_val + 360;
            if (cartvals.c_val > 180)
                cartvals.c_val = cartvals.c_val - 360;

            // index_val is always 0 here.
            cartvals.index_val = 0;
            return cartvals;
        }

        /// <summary>
        /// Converts a Plane into LANDALIA-readable XYZABC cartesian coordinates.
        /// </summary>
        public static PRC_CartesianVals PRC_PLNtoXYZABC(Geometry.Plane plnin, bool useXAxis)
        {
            Geometry.Plane pln_temp = plnin;
            // Same axis substitution as in PRC_FloatPLNtoXYZABC.
            if (useXAxis == false)
            {
                pln_temp = new Geometry.Plane(pln_temp.Origin, pln_temp.ZAxis, pln_temp.YAxis);
            }

            double xxr, xyr, xzr, yxr, yyr, yzr, zxr, zyr, zzr;
            xxr = pln_temp.XAxis.X;
            xyr = pln_temp.XAxis.Y;
            xzr = pln_temp.XAxis.Z;
            yxr = pln_temp.YAxis.X;
            yyr = pln_temp.YAxis.Y;
            yzr = pln_temp.YAxis.Z;
            zxr = pln_temp.ZAxis.X;
            zyr = pln_temp.ZAxis.Y;
            zzr = pln_temp.ZAxis.Z;

            //Normalize Xaxis
            double mag = Math.Sqrt(xxr * xxr + xyr * xyr + xzr * xzr);
            // Each axis is scaled to unit length by multiplying with the reciprocal of its length;
            // a zero-length axis would give an infinite reciprocal and NaN components.
            double invmag = 1.0f / mag;
            xxr *= invmag;
            xyr *= invmag;
            xzr *= invmag;

            //Normalize Yaxis
            mag = Math.Sqrt(yxr * yxr + yyr * yyr + yzr * yzr);
            invmag = 1.0f / mag;
            yxr *= invmag;
            yyr *= invmag;
            yzr *= invmag;

            //calc Zaxis
            zxr = xyr * yzr - xzr * yyr;
            // Cross product of the normalised X and Y, replacing the Z axis read from the plane
            // above, then normalised in turn.
            zyr = xzr * yxr - xxr * yzr;
            zzr = xxr * yyr - xyr * yxr;

            //Normalize Zaxis
            mag = Math.Sqrt(zxr * zxr + zyr * zyr + zzr * zzr);
            invmag = 1.0f / mag;
            zxr *= invmag;
            zyr *= invmag;
            zzr *= invmag;

            PRC_CartesianVals cartvals = new PRC_CartesianVals();
            cartvals.x_val = pln_temp.OriginX;
            cartvals.y_val = pln_temp.OriginY;
            cartvals.z_val = pln_temp.OriginZ;



            // Rounding runs after normalisation and only on the components the angle formulas and
            // sign tests read; yyr and yxr are not read after this point.
            zyr = AuxMethods.PRC_RoundVectors(zyr);
            zzr = AuxMethods.PRC_RoundVectors(zzr);
            yzr = AuxMethods.PRC_RoundVectors(yzr);
            xyr = AuxMethods.PRC_RoundVectors(xyr);
            xxr = AuxMethods.PRC_RoundVectors(xxr);
            xzr = AuxMethods.PRC_RoundVectors(xzr);
            zxr = AuxMethods.PRC_RoundVectors(zxr);

            // Same A, B and C formulas as in PRC_FloatPLNtoXYZABC, including the degree conversion
            // and the NaN produced by a vertical Z axis.
            cartvals.a_val = (-270 + (57.29577951308232 * Math.Acos(zyr * -1 / Math.Sqrt(1 - Math.Pow(zzr, 2)))));
            cartvals.b_val = 90 - (57.29577951308232 * Math.Acos(zzr));
            cartvals.c_val = 90 - (57.29577951308232 * Math.Acos(yzr / Math.Sqrt(1 - Math.Pow(zzr, 2))));

            double sincval2 = yzr / Math.Sqrt(1 - Math.Pow(zzr, 2));
            double sinaval2 = zyr * -1 / Math.Sqrt(1 - Math.Pow(zzr, 2));
            // A nonzero zy over a zero denominator gives ±infinity; turning it into NaN sends A to
            // 0 in the NaN handling below, where PRC_FloatPLNtoXYZABC would clamp it to ±90.
            if (Double.IsInfinity(sinaval2))
                sinaval2 = Double.NaN;

            if (Double.IsInfinity(cartvals.a_val))
                cartvals.a_val = Double.NaN;
            // The mirroring tests read the Z axis X component and the X axis Z component, matching
            // the other converter.
            if (zxr <= 0)
                cartvals.a_val = -180 - cartvals.a_val;
            if (xzr < 0)
                cartvals.c_val = 180 - cartvals.c_val;
            if (zzr == 1 | zzr == -1)
            {
                if (zzr > 0)
                {
                    cartvals.c_val = 57.29577951308232 * Math.Atan2(-xyr, xxr);
                }
                else if (zzr < 0)
                {
                    cartvals.c_val = -57.29577951308232 * Math.Atan2(xyr, -xxr);
                }
            }

            // The NaN resolution, the vertical case above and the wrap-around below follow
            // PRC_FloatPLNtoXYZABC step for step, using the arguments computed here.
            if (Double.IsNaN(cartvals.c_val) & Double.IsNaN(cartvals.a_val))
            {
                if (sinaval2 >= 1)
                    cartvals.a_val = 90;
                else if (sinaval2 <= -1)
                    cartvals.a_val = -90;

                if (sincval2 >= 1)
                    cartvals.c_val = 90;
                else if (sincval2 <= -1)
                    cartvals.c_val = -90;
            }

            if (Double.IsNaN(cartvals.a_val))
            {
                if (sinaval2 >= 1)
                    cartvals.a_val = 90;
                else if (sinaval2 <= -1)
                    cartvals.a_val = -90;
                else
                    cartvals.a_val = 0;
            }


            if (Double.IsNaN(cartvals.c_val))
            {
                if (sincval2 >= 1)
                    cartvals.c_val = 90;
                else
                    cartvals.c_val = -90;
            }


            if (cartvals.a_val < -180)
                cartvals.a_val = cartvals.a_val + 360;
            if (cartvals.c_val > 180)
                cartvals.c_val = cartvals.c_val - 360;


            cartvals.index_val = 0;
            return cartvals;
        }
        /// <summary>
        /// Converts a KUKAprcLIN to a CamRob command string
        /// </summary>
        public static string PRC_CMDtoCAMRobString(PRC_CommandData lincmd, int index, PRC_RobotData robot)
        {
            string cmdstring = "";
            // cd1 to cd5 are fixed "0.0" fields placed in the record around the speed.
            string cd1 = "0.0", cd2 = "0.0", cd3 = "0.0", cd4 = "0.0", cd5 = "0.0";
            // Axis values are converted before the type check, so lincmd.LINPTPMove is read for
            // every command type.
            PRC_AxVals axvals = AuxMethods.PRC_AxvalVirtualtoReal(lincmd.LINPTPMove.axisvals, robot);
            // Only LIN commands produce a record; every other type returns an empty string.
            if (lincmd.cmdtype == PRC_CommandType.LIN)
            {
                // The record has 29 semicolon-separated fields with invariant-culture decimal
                // points: index, X, Y, Z, A, B, C with two decimals, cd1, speed with three
                // decimals, cd2 to cd5, the external axis values e01 to e04 passed through
                // PRC_NaNtoZero, then I/O strings for channels 1 to 8 and -1 to -4. An index of 3
                // is written as "3.00".
                cmdstring = index.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ";" + lincmd.LINPTPMove.cartesianvals.x_val.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ";" + lincmd.LINPTPMove.cartesianvals.y_val.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ";" + lincmd.LINPTPMove.cartesianvals.z_val.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ";" + lincmd.LINPTPMove.cartesianvals.a_val.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ";" + lincmd.LINPTPMove.cartesianvals.b_val.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ";" + lincmd.LINPTPMove.cartesianvals.c_val.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ";" + cd1 + ";" + lincmd.LINPTPMove.speed.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + ";" + cd2 + ";" + cd3 + ";" + cd4 + ";" + cd5 + ";" + AuxMethods.PRC_NaNtoZero(axvals.e01_val).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ";" + AuxMethods.PRC_NaNtoZero(axvals.e02_val).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ";" + AuxMethods.PRC_NaNtoZero(axvals.e03_val).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ";" + AuxMethods.PRC_NaNtoZero(axvals.e04_val).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ";" + AuxMethods.PRC_CAMRobIOtoString(1, lincmd.LINPTPMove.iostate.iodata) + ";" + AuxMethods.PRC_CAMRobIOtoString(2, lincmd.LINPTPMove.iostate.iodata) + ";" + AuxMethods.PRC_CAMRobIOtoString(3, lincmd.LINPTPMove.iostate.iodata) + ";" + AuxMethods.PRC_CAMRobIOtoString(4, lincmd.LINPTPMove.iostate.iodata) + ";" + AuxMethods.PRC_CAMRobIOtoString(5, lincmd.LINPTPMove.iostate.iodata) + ";" + AuxMethods.PRC_CAMRobIOtoString(6, lincmd.LINPTPMove.iostate.iodata) + ";" + AuxMethods.PRC_CAMRobIOtoString(7, lincmd.LINPTPMove.iostate.iodata) + ";" + AuxMethods.PRC_CAMRobIOtoString(8, lincmd.LINPTPMove.iostate.iodata) + ";" + AuxMethods.PRC_CAMRobIOtoString(-1, lincmd.LINPTPMove.iostate.iodata) + ";" + AuxMethods.PRC_CAMRobIOtoString(-2, lincmd.LINPTPMove.iostate.iodata) + ";" + AuxMethods.PRC_CAMRobIOtoString(-3, lincmd.LINPTPMove.iostate.iodata) + ";" + AuxMethods.PRC_CAMRobIOtoString(-4, lincmd.LINPTPMove.iostate.iodata);
            }
            return cmdstring;
        }

        /// <summary>
        /// Turns a PRC_RobotData into C# source code for a robot definition
        /// </summary>
        public static string PRC_RobotToVSCode(PRC_RobotData robot, string filename)
        {
            // Used to wrap the robot name in a string literal in the emitted code.
            string quote = "\"";
            // The emitted method builds its axis limits and velocities from the first six axis
            // values of the robot, each written with "F0" in the current culture and so rounded to
            // a whole number, followed by five zeros. Lengths and offsets are rounded the same
            // way, so 1.6 becomes "2". filename names both the generated PRC_ method and the
            // Resources entry its meshes are deserialised from, and the hash is drawn when the
            // emitted code runs, not here.
            return "using LorvaLin.Geometry;\r\nusing LorvaLin.PRC_Classes;\r\nusing LorvaLin.PRC_Static;\r\nusing JallaRia.Properties;\r\nusing System.Collections.Generic;\r\n\r\nnamespace JallaRia\r\n{\r\n    public partial class PRC_Robots\r\n    {\r\n        public static PRC_RobotData PRC_" + filename + "()\r\n        {\r\n            PRC_AxVals maxaxvals = new PRC_AxVals(" + robot.robotgeo.max_axlimit.a01_val.ToString("F0") + ", " + robot.robotgeo.max_axlimit.a02_val.ToString("F0") + ", " + robot.robotgeo.max_axlimit.a03_val.ToString("F0") + ", " + robot.robotgeo.max_axlimit.a04_val.ToString("F0") + ", " + robot.robotgeo.max_axlimit.a05_val.ToString("F0") + ", " + robot.robotgeo.max_axlimit.a06_val.ToString("F0") + ", 0, 0, 0, 0, 0);\r\n            PRC_AxVals minaxvals = new PRC_AxVals(" + robot.robotgeo.min_axlimit.a01_val.ToString("F0") + ", " + robot.robotgeo.min_axlimit.a02_val.ToString("F0") + ", " + robot.robotgeo.min_axlimit.a03_val.ToString("F0") + ", " + robot.robotgeo.min_axlimit.a04_val.ToString("F0") + ", " + robot.robotgeo.min_axlimit.a05_val.ToString("F0") + ", " + robot.robotgeo.min_axlimit.a06_val.ToString("F0") + ", 0, 0, 0, 0, 0);\r\n            PRC_AxVals axvel = new PRC_AxVals(" + robot.robotgeo.axvel.a01_val.ToString("F0") + ", " + robot.robotgeo.axvel.a02_val.ToString("F0") + ", " + robot.robotgeo.axvel.a03_val.ToString("F0") + ", " + robot.robotgeo.axvel.a04_val.ToString("F0") + ", " + robot.robotgeo.axvel.a05_val.ToString("F0") + ", " + robot.robotgeo.axvel.a06_val.ToString("F0") + ", 0, 0, 0, 0, 0);\r\n            int hash = GenerateHash.Next(32767);\r\n            List<PRC_MeshCollection> meshdata = new List<PRC_MeshCollection>();\r\n            meshdata = LorvaLin.PRC_Methods.AuxMethods.PRC_DeserializeMeshCollectionList(Resources." + filename + ");\r\n            PRC_RobotGeo robotgeo = new PRC_RobotGeo(meshdata, " + robot.robotgeo.a01length.ToString("F0") + ", " + robot.robotgeo.a01offset.ToString("F0") + ", " + robot.robotgeo.a02length.ToString("F0") + ", " + robot.robotgeo.a03length.ToString("F0") + ", " + robot.robotgeo.a03offset.ToString("F0") + ", " + robot.robotgeo.a04length.ToString("F0") + ", minaxvals, maxaxvals, axvel, null);\r\n            return new PRC_RobotData(null, 6, robotgeo, " + quote + robot.robotname + quote + ", new List<PRC_ExtAxData>(), Plane.WorldXY, hash); \r\n        }\r\n    }\r\n}";
        }
    }
}
