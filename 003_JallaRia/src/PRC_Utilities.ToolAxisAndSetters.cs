/*
 * Static helpers that edit robot command lists and single commands. PRC_OffsetToolAxis expands
 * collectors one level to find the first and last motion commands. It then builds LIN moves
 * shifted along each one's tool Z axis, puts one before the input and one after it, and can also
 * change the first move's speed. PRC_ReduceToolpath thins a flat LIN list using polyline reduction
 * plus changes in speed and angle. The setter methods change the command they are given, update
 * its hash and return that same command.
 */
using System.Collections.Generic;
using System.Linq;
using LorvaLin;
using LorvaLin.PRC_Classes;
using LorvaLin.Geometry;
using LorvaLin.PRC_MathSharpDX;
using LorvaLin.PRC_Methods;
using LorvaLin.PRC_Static;
using Newtonsoft.Json.Linq;

namespace JallaRia
{
    public partial class PRC_Utilities
    {
        /// <summary>
        /// offsetspeed holds three speeds: index 0 for the added start move, index 1 as an override
        /// on the first existing motion, and index 2 for the added end move. A single value is
        /// copied into all three, so {200} becomes {200,200,200]. Note that this appends to the
        /// caller's own list. Any other count than one or three, such as {10,20}, falls back to
        /// {-1,-1,-1}.
        /// </summary>
        public static List<PRC_CommandData> PRC_OffsetToolAxis(List<PRC_CommandData> cmdsin, double toolaxval = 50, bool startbool = true, bool endbool = true, List<double> offsetspeed = null)
        {
            if (offsetspeed == null)
            {
                offsetspeed = new List<double>() { -1, -1, -1 };
            }
            else if (offsetspeed.Count == 1)
            {
                offsetspeed.Add(offsetspeed[0]);
                offsetspeed.Add(offsetspeed[0]);
            }
            if (offsetspeed.Count != 3)
            {
                offsetspeed = new List<double>() { -1, -1, -1 };
            }
            List<PRC_CommandData> returnlist = new List<PRC_CommandData>();
            List<PRC_CommandData> flatlist = new List<PRC_CommandData>();
            List<PRC_CommandData> outcmds = new List<PRC_CommandData>();

            // returnlist keeps the input commands as given, with collectors left intact. outcmds
            // expands each collector into its contained commands, one level deep, and is used only
            // to search for motion.
            for (int i = 0; i < cmdsin.Count; i++)
            {
                if (cmdsin[i].cmdtype == PRC_CommandType.COLLECTOR)
                {
                    outcmds.AddRange(cmdsin[i].CMDCollector.cmds);
                }
                else
                {
                    outcmds.Add(cmdsin[i]);
                }
                returnlist.Add(cmdsin[i]);
            }
            // Get flat arrays from input commands
            for (int j = 0; j < outcmds.Count; j++)
            {
                PRC_CommandData cmd = outcmds[j];
                // Only LIN, PTP, SPL and CIR count as motion. Any other command type is ignored
                // when choosing the first and last positions.
                if ((cmd.cmdtype == PRC_CommandType.LIN || cmd.cmdtype == PRC_CommandType.PTP || cmd.cmdtype == PRC_CommandType.SPL || cmd.cmdtype == PRC_CommandType.CIR))
                {
                    flatlist.Add(cmd);
                }
            }


            // Create offset on final holding position
            Plane holdPln = new Plane();
            PRC_AxVals holdAxes = new PRC_AxVals();
            PRC_IOState holdIO = new PRC_IOState();

            // With no motion commands, the hold plane, axes and IO state stay default-constructed,
            // and the end move is built from them.
            if (flatlist.Count > 0)
            {
                if (flatlist[flatlist.Count - 1].cmdtype == PRC_CommandType.PTP || flatlist[flatlist.Count - 1].cmdtype == PRC_CommandType.LIN)
                {
                    holdPln = flatlist[flatlist.Count - 1].LINPTPMove.pln_tool;
                    holdAxes = new PRC_AxVals(flatlist[flatlist.Count - 1].LINPTPMove.axisvals);
                    holdIO = flatlist[flatlist.Count - 1].LINPTPMove.iostate;
                }
                if (flatlist[flatlist.Count - 1].cmdtype == PRC_CommandType.CIR || flatlist[flatlist.Count - 1].cmdtype == PRC_CommandType.SPL)
                {
                    // A spline or circle ends at its last tool plane and its last axis value set,
                    // so both are read from the end of their lists.
                    holdPln = flatlist[flatlist.Count - 1].SPLCIRmove.pln_tool[flatlist[flatlist.Count - 1].SPLCIRmove.pln_tool.Count - 1];
                    holdAxes = new PRC_AxVals(flatlist[flatlist.Count - 1].SPLCIRmove.axisvals[flatlist[flatlist.Count - 1].SPLCIRmove.axisvals.Count - 1]);
                    holdIO = flatlist[flatlist.Count - 1].SPLCIRmove.iostate;
                }
            }

            // The offset is toolaxval along the unit Z axis of the final plane. For example, a
            // plane at z=100 with Z axis (0,0,2) is unitized to (0,0,1), scaled by 50, and gives
            // an end plane at z=150. A negative toolaxval moves against the Z axis.
            Vector3d transvec = holdPln.ZAxis;
            transvec = transvec.Unitize() * toolaxval;
            Transform holdmove = Transform.Translation(transvec);
            // The translation is applied to the copy returned by PRC_ClonePLN, not to holdPln
            // directly.
            Plane holdEndPln = AuxMethods.PRC_ClonePLN(holdPln);
            holdEndPln.Transform(holdmove);
            PRC_CartesianVals holdCartVals = CodeGenMethods.PRC_PLNtoXYZABC(holdEndPln, true);
            int newhash = GenerateHash.Next(32767);
            // The end move reuses the last motion's axis values and IO state and runs at
            // offsetspeed[2].
            PRC_LINPTPmove holdmoveObj = new PRC_LINPTPmove(true, holdEndPln, "", "", "", offsetspeed[2], holdCartVals, holdAxes, holdIO, null);

            // Get first valid axial and IO state for first movement
            Plane firPln = new Plane();
            PRC_AxVals firAxes = new PRC_AxVals();
            PRC_IOState firIO = new PRC_IOState();

            if (flatlist.Count > 0)
            {
                if (flatlist[0].cmdtype == PRC_CommandType.PTP || flatlist[0].cmdtype == PRC_CommandType.LIN)
                {
                    firPln = flatlist[0].LINPTPMove.pln_tool;
                    firAxes = new PRC_AxVals(flatlist[0].LINPTPMove.axisvals);
                    firIO = flatlist[0].LINPTPMove.iostate;
                }
                // For a spline or circle, the start uses its first tool plane and its first axis
                // value set.
                if (flatlist[0].cmdtype == PRC_CommandType.CIR || flatlist[0].cmdtype == PRC_CommandType.SPL)
                {
                    firPln = flatlist[0].SPLCIRmove.pln_tool[0];
                    firAxes = new PRC_AxVals(flatlist[0].SPLCIRmove.axisvals[0]);
                    firIO = flatlist[0].SPLCIRmove.iostate;
                }
            }

            // Create offset on first position

            Vector3d normalPlnTransvec = firPln.ZAxis;
            normalPlnTransvec = normalPlnTransvec.Unitize() * toolaxval;
            Transform normalPlnMove = Transform.Translation(normalPlnTransvec);
            Plane normalPlnHoldEndPln = AuxMethods.PRC_ClonePLN(firPln);
            normalPlnHoldEndPln.Transform(normalPlnMove);
            PRC_CartesianVals normalPlnHoldCartVals = CodeGenMethods.PRC_PLNtoXYZABC(normalPlnHoldEndPln, true);
            int normalPlnNewhash = GenerateHash.Next(32767);

            // The start move uses the first motion's axis values and IO state with offsetspeed[0].
            PRC_LINPTPmove normalPlnMoveObj = new PRC_LINPTPmove(true, normalPlnHoldEndPln, "", "", "", offsetspeed[0], normalPlnHoldCartVals, firAxes, firIO, null);

            if (offsetspeed[1] != -1 && flatlist.Count > 0)
            {
                // Only applies when a speed override was given, to the first move itself.
                PRC_CommandData cmd = flatlist[0];
                if (cmd.cmdtype == PRC_CommandType.LIN || cmd.cmdtype == PRC_CommandType.PTP)
                {
                    cmd.LINPTPMove.speed = offsetspeed[1];
                }
                // For circles and splines, only the first entry of the speed list is overwritten.
                if (cmd.cmdtype == PRC_CommandType.CIR || cmd.cmdtype == PRC_CommandType.SPL)
                {
                    cmd.SPLCIRmove.speed[0] = offsetspeed[1];
                }
            }

            if (endbool)
            {
                // The end move is appended after every input command, including any trailing
                // non-motion commands.
                returnlist.Add(new PRC_CommandData(PRC_CommandType.LIN, holdmoveObj, -1024));
            }

            if (startbool)
            {
                // Inserting at index 0 puts the start move ahead of every input command. The end
                // move is added separately, so each flag works on its own.
                returnlist.Insert(0, new PRC_CommandData(PRC_CommandType.LIN, normalPlnMoveObj, -1024));
            }

            return returnlist;
        }

        /// <summary>
        /// Rotates pln about its own Z axis at its origin so that its reversed X axis turns toward
        /// opoint. The angle is measured in pln, so only the part of the direction lying in the
        /// plane matters. The transformed parameter is returned.
        /// </summary>
        public static Plane PRC_OrientPlane(Plane pln, Point3d opoint)
        {
            Vector3d inNorm = Point3d.Subtract(opoint, pln.Origin);
            inNorm = inNorm.Unitize();

            Vector3d planeZ = pln.XAxis;
            planeZ = planeZ.Reverse();
            Transform mat = Transform.Rotation(Vector3d.VectorAngle(planeZ, inNorm, pln), pln.ZAxis, pln.Origin);
            pln.Transform(mat);
            return pln;
        }

        /// <summary>
        /// Expects a non-empty list in which every entry carries LINPTPMove data, because cmds[0]
        /// and each x.LINPTPMove are read directly. A command is kept if any of these holds: its
        /// speed differs from the tracked speed; a, b or c differs from its tracked value by more
        /// than angletolerance; its position matches a vertex of the reduced polyline; or
        /// carttolerance is zero or less.
        /// </summary>
        public static List<PRC_CommandData> PRC_ReduceToolpath(List<PRC_CommandData> cmds, double carttolerance, double angletolerance)
        {
            List<PRC_CommandData> ressort = new List<PRC_CommandData>();
            List<Point3d> pts = new List<Point3d>();
            foreach (PRC_CommandData x in cmds)
            {
                if (x.cmdtype == PRC_CommandType.LIN)
                {
                    // Only LIN commands feed the polyline, so other commands can match a vertex
                    // only by sharing a LIN position.
                    Point3d xptn = new Point3d(x.LINPTPMove.cartesianvals.x_val, x.LINPTPMove.cartesianvals.y_val, x.LINPTPMove.cartesianvals.z_val);
                    pts.Add(xptn);
                }
            }

            Polyline pln = new Polyline(pts);
            // ReduceSegments thins the polyline with carttolerance, and the vertices that remain
            // mark which positions to keep.
            pln.ReduceSegments(carttolerance);
            List<Point3d> toleranceptns = new List<Point3d>(pln);

            int addhit = 0;

            // The trackers start at the first command's values, so the first command is not kept
            // on speed or angle grounds.
            double a_p = cmds[0].LINPTPMove.cartesianvals.a_val;
            double b_p = cmds[0].LINPTPMove.cartesianvals.b_val;
            double c_p = cmds[0].LINPTPMove.cartesianvals.c_val;
            double speed_p = cmds[0].LINPTPMove.speed;

            foreach (PRC_CommandData x in cmds) // this should always be a FLAT command data list
            {
                addhit = 0;
                // Each tracker moves only when a change is detected. For example, with
                // angletolerance 5 and a tracked at 0, a=3 adds nothing, while a=6 counts as a
                // change and the tracker becomes 6.
                if (x.LINPTPMove.speed != speed_p)
                {
                    addhit += 1;
                    speed_p = x.LINPTPMove.speed;
                }

                if (angletolerance > 0)
                {
                    if (System.Math.Abs(x.LINPTPMove.cartesianvals.a_val - a_p) > angletolerance)
                    {
                        addhit += 1;
                        a_p = x.LINPTPMove.cartesianvals.a_val;
                    }
                    if (System.Math.Abs(x.LINPTPMove.cartesianvals.b_val - b_p) > angletolerance)
                    {
                        addhit += 1;
                        b_p = x.LINPTPMove.cartesianvals.b_val;
                    }
                    if (System.Math.Abs(x.LINPTPMove.cartesianvals.c_val - c_p) > angletolerance)
                    {
                        addhit += 1;
                        c_p = x.LINPTPMove.cartesianvals.c_val;
                    }
                }
                if (carttolerance > 0)
                {
                    Point3d xptn = new Point3d(x.LINPTPMove.cartesianvals.x_val, x.LINPTPMove.cartesianvals.y_val, x.LINPTPMove.cartesianvals.z_val);
                    // ClosestPoint returns an index into toleranceptns. The non-negative check
                    // guards the case where it does not return a valid index, as with an empty
                    // list.
                    int closeidx = xptn.ClosestPoint(toleranceptns);
                    if (closeidx >= 0 && xptn.DistanceTo(toleranceptns[closeidx]) < 0.0001) // 0.0001 is the value to be sure to always add start and end points of the cartesian remapped polyline
                    {
                        addhit += 1;
                    }
                }
                else
                {
                    // Without a position tolerance every position stays.
                    addhit += 1;
                }

                if (addhit > 0)
                {
                    ressort.Add(x);
                }

            }
            return ressort;
        }

        /// <summary>
        /// A null cmd is returned unchanged. Otherwise the hash is always replaced with a new
        /// random value, even for command types whose axes are not touched.
        /// </summary>
        public static PRC_CommandData PRC_SetExternalAxes(PRC_CommandData cmd, double e01, double e02, double e03, double e04)
        {
            if (cmd != null)
            {
                cmd.hash = GenerateHash.Next(32767);

                if (cmd.cmdtype == PRC_CommandType.AXIS)
                {
                    cmd.PTPAxisMove.axisvals.e01_val = e01;
                    cmd.PTPAxisMove.axisvals.e02_val = e02;
                    cmd.PTPAxisMove.axisvals.e03_val = e03;
                    cmd.PTPAxisMove.axisvals.e04_val = e04;
                }
                else if (cmd.cmdtype == PRC_CommandType.LIN || cmd.cmdtype == PRC_CommandType.PTP)
                {
                    cmd.LINPTPMove.axisvals.e01_val = e01;
                    cmd.LINPTPMove.axisvals.e02_val = e02;
                    cmd.LINPTPMove.axisvals.e03_val = e03;
                    cmd.LINPTPMove.axisvals.e04_val = e04;
                }
                else if (cmd.cmdtype == PRC_CommandType.CIR || cmd.cmdtype == PRC_CommandType.SPL)
                {
                    // Every axis value set along a circle or spline gets the same four external
                    // values.
                    for (int i = 0; i < cmd.SPLCIRmove.axisvals.Count; i++)
                    {
                        cmd.SPLCIRmove.axisvals[i].e01_val = e01;
                        cmd.SPLCIRmove.axisvals[i].e02_val = e02;
                        cmd.SPLCIRmove.axisvals[i].e03_val = e03;
                        cmd.SPLCIRmove.axisvals[i].e04_val = e04;
                    }
                }
            }

            return cmd;
        }

        /// <summary>
        /// value must not be null, because its hash code is taken. The value's hash is added to the
        /// existing hash, and int addition in the default unchecked context wraps on overflow.
        /// </summary>
        public static PRC_CommandData PRC_SetMetadata(PRC_CommandData cmd, string value, string key = "tag")
        {
            if (cmd.additionaldata == null)
            {
                cmd.additionaldata = new PRC_AdditionalData();
            }
            cmd.additionaldata.Add(key, value);
            int newhash = value.GetHashCode();
            cmd.hash = cmd.hash + newhash;
            return cmd;
        }

        // Utilities for SUNRISE only
        public static PRC_CommandData PRC_SunriseCompliance(PRC_CommandData cmd, Vector3d stiffness, Vector3d addforce)
        {
            if (cmd.additionaldata == null) {
                cmd.additionaldata = new PRC_AdditionalData();
            }
            // All six keys are first written as "0", so a zero vector still leaves explicit zero
            // entries.
            cmd.additionaldata.Add("sunrisestiffnessX", "0");
            cmd.additionaldata.Add("sunrisestiffnessY", "0");
            cmd.additionaldata.Add("sunrisestiffnessZ", "0");
            cmd.additionaldata.Add("sunriseaddforceX", "0");
            cmd.additionaldata.Add("sunriseaddforceY", "0");
            cmd.additionaldata.Add("sunriseaddforceZ", "0");
            // A vector is written whole if it is non-zero. For example, stiffness (0,0,500) gives
            // X "0", Y "0" and Z "500". Invariant culture keeps the decimal point as "." whatever
            // the machine's locale.
            if (stiffness != Vector3d.Zero)
            {
                cmd.additionaldata["sunrisestiffnessX"] = stiffness.X.ToString(System.Globalization.CultureInfo.InvariantCulture);
                cmd.additionaldata["sunrisestiffnessY"] = stiffness.Y.ToString(System.Globalization.CultureInfo.InvariantCulture);
                cmd.additionaldata["sunrisestiffnessZ"] = stiffness.Z.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            if (addforce != Vector3d.Zero)
            {
                cmd.additionaldata["sunriseaddforceX"] = addforce.X.ToString(System.Globalization.CultureInfo.InvariantCulture);
                cmd.additionaldata["sunriseaddforceY"] = addforce.Y.ToString(System.Globalization.CultureInfo.InvariantCulture);
                cmd.additionaldata["sunriseaddforceZ"] = addforce.Z.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            // Unlike PRC_SetMetadata, this replaces the hash with a fresh random value instead of
            // adding to it.
            int newhash = GenerateHash.Next(32767);
            cmd.hash = newhash;
            return cmd;
        }
    }
}
