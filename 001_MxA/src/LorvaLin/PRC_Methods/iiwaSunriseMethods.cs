/*
 * Converts commands between tool targets and joint values for a seven-joint arm whose extra joint
 * is e01, and moves poses stored in e02, e03 and e04 between frames. The inverse method finds the
 * wrist centre, solves the elbow from the triangle of the two arm links, turns the base to match
 * the wrist direction and reads the last three joints from the wrist and flange frames. Status
 * digits choose among mirrored solutions. The forward and drawing methods rotate a chain of axis
 * lines joint by joint. Per-command work runs in Parallel.For and collects into a ConcurrentBag,
 * while the relative-pose method walks the commands in order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;

namespace LorvaLin.PRC_Methods
{
    /// <summary>
    /// All members are static and keep no state between calls. Each result depends only on its own
    /// command and the robot data, except in PRC_iiwa_KMRGlobalToLocal, where it also depends on
    /// the previous LIN, PTP or AXIS command.
    /// </summary>
    public class iiwaSunriseMethods
    {
        /// <summary>
        /// Calculates the inverse kinematics for the given command data and robot data.
        /// </summary>
        /// <param name="cmds">The command data.</param>
        /// <param name="robot">The robot data.</param>
        /// <returns>A list of PRC_AxVals representing the axis values.</returns>
        public static List<PRC_AxVals> PRC_iiwa_InverseKinematic(List<PRC_CommandData> cmds, PRC_RobotData robot)
        {
            // Targets are first passed through KinematicMethods.PRC_ExternalToolTargets, and the
            // returned list replaces cmds for the rest of the method, so every index j below
            // refers to that list.
            cmds = KinematicMethods.PRC_ExternalToolTargets(cmds);
            // The bag receives results from the parallel loop in no fixed order; each entry
            // carries its index j so that the list can be sorted back at the end.
            ConcurrentBag<PRC_AxVals> PRC_AxisVals = new ConcurrentBag<PRC_AxVals>();

            // By their use below, a01length is the height subtracted from the wrist Z, a02length
            // and a03length are the two sides of the elbow triangle, and a04length is the distance
            // from the flange back to the wrist centre.
            double a01length = robot.robotgeo.a01length;

            double a01offset = robot.robotgeo.a01offset;
            double a02length = robot.robotgeo.a02length;
            double a03length = robot.robotgeo.a03length;
            double a03offset = robot.robotgeo.a03offset;
            double a04length = robot.robotgeo.a04length;

            a01offset *= -1;
            a03offset *= -1;

            Point3d A = new Point3d(0, 0, 0);

            int cmdcount = cmds.Count;

            // Each iteration handles one command and builds its own planes and transforms, so
            // iterations share only the robot data they read and the bag they add to.
            Parallel.For(0, cmdcount, j =>
            {
                #region BASEPLANE

                // The root plane is rebuilt from robroot's origin and axes inside the loop, so
                // each iteration works on its own plane.
                Plane rootpln = new Plane(robot.robroot.Origin, robot.robroot.XAxis, robot.robroot.YAxis);

                double base_a = robot.robotbase.a_val;
                double base_b = robot.robotbase.b_val;
                double base_c = robot.robotbase.c_val;
                double base_x = robot.robotbase.x_val;
                double base_y = robot.robotbase.y_val;
                double base_z = robot.robotbase.z_val;

                // Base angles arrive in degrees and are converted to radians for
                // Transform.Rotation.
                base_a = 3.1415926535897931 * base_a / 180;
                base_b = 3.1415926535897931 * base_b / 180;
                base_c = 3.1415926535897931 * base_c / 180;

                // The base plane starts at the base x, y, z with world-aligned axes.
                Plane basepln = new Plane(new Point3d(base_x, base_y, base_z), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));

                // The base plane is turned by a about its Z axis, then by b about the
                // already-turned Y axis, then by c about the resulting X axis. Each rotation uses
                // the axes left by the previous one, so swapping the steps gives a different
                // plane.
                Transform baserot01 = Transform.Rotation(base_a, basepln.ZAxis, basepln.Origin);
                basepln.Transform(baserot01);

                Transform baserot02 = Transform.Rotation(base_b, basepln.YAxis, basepln.Origin);
                basepln.Transform(baserot02);

                Transform baserot03 = Transform.Rotation(base_c, basepln.XAxis, basepln.Origin);
                basepln.Transform(baserot03);

                #endregion BASEPLANE

                // q, r, s, t, v and w become the six main joint values in degrees, in the order
                // they are handed to PRC_AxVals. They start at 0, so a status string that matches
                // neither branch below still yields numbers.
                double q = 0;
                double r = 0;
                double s = 0;
                double t = 0;
                double v = 0;
                double w = 0;

                #region FLANGECALC

                // This is the target plane that the tool tip must reach.
                Plane tcppln = cmds[j].LINPTPMove.pln_tool;

                double Px = cmds[j].LINPTPMove.toolstate.tooldata.toolvals.x_val;
                double Py = cmds[j].LINPTPMove.toolstate.tooldata.toolvals.y_val;
                double Pz = cmds[j].LINPTPMove.toolstate.tooldata.toolvals.z_val;

                // For the tool orientation, a is used about Z, b about Y and c about X, each
                // converted from degrees to radians.
                double Rz = 3.1415926535897931 * cmds[j].LINPTPMove.toolstate.tooldata.toolvals.a_val / 180;
                double Ry = 3.1415926535897931 * cmds[j].LINPTPMove.toolstate.tooldata.toolvals.b_val / 180;
                double Rx = 3.1415926535897931 * cmds[j].LINPTPMove.toolstate.tooldata.toolvals.c_val / 180;

                Point3d P = new Point3d(Px, Py, Pz);
                Plane toolpln;

                // The tool frame is built in flange coordinates at the tool offset P, using the
                // same Z-Y-X rotation order as the base. In this branch the plane is then rebuilt
                // with the turned Z axis in the X slot.
                if (cmds[j].additionaldata.IsToolAxisX())
                {
                    toolpln = new Plane(P, new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));

                    Transform rot01 = Transform.Rotation(Rz, toolpln.ZAxis, toolpln.Origin);
                    toolpln.Transform(rot01);

                    Transform rot02 = Transform.Rotation(Ry, toolpln.YAxis, toolpln.Origin);
                    toolpln.Transform(rot02);

                    Transform rot03 = Transform.Rotation(Rx, toolpln.XAxis, toolpln.Origin);
                    toolpln.Transform(rot03);

                    toolpln = new Plane(toolpln.Origin, toolpln.ZAxis, toolpln.YAxis);
                }
                else
                {
                    // This uses the same rotation sequence with the axes passed through RoundZero.
                    // The first rebuild puts the turned Z axis in the X slot, and the second
                    // reverses the resulting Z axis and uses it as X.
                    toolpln = new Plane(P, new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));

                    Transform rot01 = Transform.Rotation(Rz, toolpln.ZAxis.RoundZero(), toolpln.Origin);
                    toolpln.Transform(rot01);

                    Transform rot02 = Transform.Rotation(Ry, toolpln.YAxis.RoundZero(), toolpln.Origin);
                    toolpln.Transform(rot02);

                    Transform rot03 = Transform.Rotation(Rx, toolpln.XAxis.RoundZero(), toolpln.Origin);
                    toolpln.Transform(rot03);

                    toolpln = new Plane(toolpln.Origin, toolpln.ZAxis.RoundZero(), toolpln.YAxis.RoundZero());
                    toolpln = new Plane(toolpln.Origin, toolpln.ZAxis.Reverse(), toolpln.YAxis);
                }

                //wrist point relative to the tool tip
                Plane flangepln = new Plane(new Point3d(0, 0, a04length * -1), new Point3d(1, 0, a04length * -1), new Point3d(0, 1, a04length * -1));
                // The target orientation is placed at the tool offset origin, so the PlaneToPlane
                // that follows turns about P only.
                Plane tcppln_tool = new Plane(toolpln.Origin, tcppln.XAxis, tcppln.YAxis);
                // This rotation, followed by the translation below, carries toolpln onto tcppln.
                // The point a04length below the flange origin therefore ends where the wrist
                // centre has to be for the tool tip to meet the target.
                Transform tooltotcp = Transform.PlaneToPlane(toolpln, tcppln_tool);
                flangepln.Transform(tooltotcp);

                // The shift runs from the tool offset point to the target origin. It is applied
                // after the rotation so that the rotation pivot stays at P.
                Vector3d movetcp = new Vector3d(tcppln.OriginX - toolpln.OriginX, tcppln.OriginY - toolpln.OriginY, tcppln.OriginZ - toolpln.OriginZ);
                Transform movetotcp = Transform.Translation(movetcp);
                flangepln.Transform(movetotcp);

                //transform into robot system
                Transform worldtorobot = Transform.ChangeBasis(basepln, rootpln);
                // The extra joint value is not solved here. It is taken from the command and only
                // shapes the elbow geometry below.
                double e1 = cmds[j].LINPTPMove.axisvals.e01_val;

                flangepln.Transform(worldtorobot);
                // This is the wrist centre in robot coordinates; every triangle calculation below
                // uses it.
                Point3d wrist = flangepln.Origin;

                #endregion FLANGECALC

                // The status string's index 0 gives d1, index 1 gives d2 and index 2 gives d3. The
                // string needs at least three characters, each a digit; otherwise indexing or
                // Convert.ToInt32 throws inside the parallel loop.
                char[] statusbit = cmds[j].LINPTPMove.statusbit.ToCharArray();
                int d3 = Convert.ToInt32(statusbit[2].ToString());
                int d2 = Convert.ToInt32(statusbit[1].ToString());
                int d1 = Convert.ToInt32(statusbit[0].ToString());

                #region INVERSEKINEMATICS

                // This branch is taken when exactly one of d2 and d3 is 1, and the next branch
                // covers both equal. The two branches differ only in the sign applied to s and in
                // which r formula goes with positive z2.
                if ((d2 == 1 & d3 == 0) | (d2 == 0 & d3 == 1))
                {
                    // xNeu is the wrist's horizontal distance from the base Z axis, and wristdist
                    // is its distance from the point at height a01length on that axis.
                    double xNeu = Math.Sqrt(Math.Pow(wrist.X, 2) + Math.Pow(wrist.Y, 2));
                    double wristdist = Math.Sqrt(Math.Pow(wrist.Z - a01length, 2) + Math.Pow(xNeu, 2));

                    double d = a02length;
                    double c1 = a03length;

                    // sdc is half the perimeter of the triangle with sides a02length, a03length
                    // and wristdist, Asdc is its inradius, and beta1 is the angle opposite
                    // wristdist by the half-angle formula. For example, sides 400, 400 and 400
                    // give sdc = 600, Asdc ≈ 115.47, tan(beta1/2) = 115.47/200 and beta1 = 60°. An
                    // out-of-reach wrist makes the square root NaN, and exact full stretch gives
                    // 0/0; both lead to the fallback after the branches.
                    double sdc = (c1 + d + wristdist) / 2;
                    double Asdc = Math.Sqrt((sdc - c1) * (sdc - d) * (sdc - wristdist) / sdc);
                    double beta1 = 2 * Math.Atan(Asdc / (sdc - wristdist));
                    // For any non-zero a03length this is 0, so it does not change s.
                    double a = Math.Atan(0 / a03length);

                    // s is converted to degrees and negated in this branch. With beta1 = 60° the
                    // inner value is -30°, so s = (30 + 90) * -1 = -120.
                    s = beta1 + a - Math.PI / 2;
                    s = (s / Math.PI * 180 * -1 + 90) * -1;

                    // IK_x3 and IK_y3 split the forearm into parts along and across the upper arm.
                    // Both branches get the same IK_x3, because sin(s - 90) equals -cos(s) and so
                    // depends only on |s|. With s = ±120 and a03length = 400, IK_x3 = 200, IK_y3 ≈
                    // 346.4 and x2 = a02length - 200.
                    double s1 = s - 90;
                    double IK_x3 = a03length * Math.Sin(s1 / 180 * Math.PI);
                    double IK_y3 = Math.Sqrt(Math.Pow(a03length, 2) - Math.Pow(IK_x3, 2));
                    double x2 = a02length - IK_x3;
                    // z3 is the wrist height above the point at a01length.
                    double z3 = wrist.Z - a01length;

                    // An unset extra joint value (NaN) is treated as 0.
                    if (double.IsNaN(e1))
                    {
                        e1 = 0;
                    }

                    // z2 is the across-arm part after the extra joint turns the elbow plane by e1.
                    // With e1 = 0 it equals IK_y3, and w1 then equals wristdist by the law of
                    // cosines. m1 and m2 are asin results in degrees; a ratio above 1 in
                    // magnitude, which is possible when e1 shrinks w1 below |z3|, gives NaN.
                    double z2 = IK_y3 * Math.Sin((90 - e1) / 180 * Math.PI);
                    double w1 = Math.Sqrt(Math.Pow(z2, 2) + Math.Pow(x2, 2));
                    double m1 = Math.Asin(x2 / w1) * 180 / Math.PI;
                    double m2 = Math.Asin(z3 / w1) * 180 / Math.PI;

                    // Take e1 = 0, sides 400, 400 and 400, and the wrist straight above the
                    // shoulder (z3 = 400). Then m1 = 30° and m2 = 90°, so this branch gives r =
                    // -60, while the other branch's positive-z2 formula gives +60.
                    if (z2 > 0)
                    {
                        r = m1 - m2;
                    }
                    else
                    {
                        r = 180 - m1 - m2;
                    }
                }
                else if ((d2 == 0 & d3 == 0) | (d2 == 1 & d3 == 1))
                {
                    // This computes the same triangle as the first branch; only the sign of s and
                    // the assignment of the r formulas differ.
                    double xNeu = Math.Sqrt(Math.Pow(wrist.X, 2) + Math.Pow(wrist.Y, 2));
                    double wristdist = Math.Sqrt(Math.Pow(wrist.Z - a01length, 2) + Math.Pow(xNeu, 2));

                    double d = a02length;
                    double c1 = a03length;

                    double sdc = (c1 + d + wristdist) / 2;
                    double Asdc = Math.Sqrt((sdc - c1) * (sdc - d) * (sdc - wristdist) / sdc);
                    double beta1 = 2 * Math.Atan(Asdc / (sdc - wristdist));
                    double a = Math.Atan(0 / a03length);

                    s = beta1 + a - Math.PI / 2;
                    // s is not negated in this branch, so beta1 = 60° gives s = 120.
                    s = s / Math.PI * 180 * -1 + 90;

                    double s1 = s - 90;
                    double IK_x3 = a03length * Math.Sin(s1 / 180 * Math.PI);
                    double IK_y3 = Math.Sqrt(Math.Pow(a03length, 2) - Math.Pow(IK_x3, 2));
                    double x2 = a02length - IK_x3;
                    double z3 = wrist.Z - a01length;

                    if (double.IsNaN(e1))
                    {
                        e1 = 0;
                    }

                    double z2 = IK_y3 * Math.Sin((90 - e1) / 180 * Math.PI);
                    double w1 = Math.Sqrt(Math.Pow(z2, 2) + Math.Pow(x2, 2));
                    double m1 = Math.Asin(x2 / w1) * 180 / Math.PI;
                    double m2 = Math.Asin(z3 / w1) * 180 / Math.PI;

                    // The r formulas are swapped relative to the first branch.
                    if (z2 > 0)
                    {
                        r = 180 - m1 - m2;
                    }
                    else
                    {
                        r = m1 - m2;
                    }
                }

                // A NaN s, from a wrist out of reach or at full stretch, switches to a fixed r and
                // s = 0, so the forward pass below still works with finite angles.
                if (double.IsNaN(s))
                {
                    if (d3 == 1)
                    {
                        q += Math.PI;
                    }
                    r = -90.00000001;
                    s = 0;
                }

                // This check repeats the NaN test for the case where the digits match neither
                // branch and the earlier checks did not run.
                if (double.IsNaN(e1))
                {
                    e1 = 0;
                }

                #region FORWARDWRIST

                // The forward pass over the first joints starts with the arm straight up, with
                // wristpln at the top of the three links.
                Plane wristpln = new Plane(new Point3d(0, 0, a01length + a02length + a03length), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));

                Line[] lines = new Line[7];
                lines[0] = new Line(new Point3d(0, 0, 0), new Point3d(0, 0, a01length));

                lines[1] = new Line(new Point3d(0, 0, a01length), new Point3d(0, 1, a01length));

                lines[2] = new Line(new Point3d(0, 0, a01length), new Point3d(0, 0, a01length + 1));

                lines[3] = new Line(new Point3d(0, 0, a01length + a02length), new Point3d(0, -1, a01length + a02length));

                lines[4] = new Line(new Point3d(0, 0, a01length + a02length + a03length), new Point3d(0, 0, a01length + a02length + a03length + 1));

                lines[5] = new Line(new Point3d(0, 0, a01length + a02length + a03length), new Point3d(0, 1, a01length + a02length + a03length));

                lines[6] = new Line(new Point3d(0, 0, a01length + a02length + a03length), new Point3d(0, 0, a01length + a02length + a03length + 1));

                // The rotations run r, then e1, then s. The base rotation comes last because its
                // angle depends on where these three put the wrist.
                Transform A2_Rot = Transform.Rotation(r / 180 * Math.PI, new Vector3d(lines[1].To.X - lines[1].From.X, lines[1].To.Y - lines[1].From.Y, lines[1].To.Z - lines[1].From.Z), lines[1].From);
                wristpln.Transform(A2_Rot);
                for (int n = 1; n <= 6; n++)
                {
                    lines[n].Transform(A2_Rot);
                }

                Transform E1_Rot = Transform.Rotation(e1 / 180 * Math.PI, new Vector3d(lines[2].To.X - lines[2].From.X, lines[2].To.Y - lines[2].From.Y, lines[2].To.Z - lines[2].From.Z), lines[2].From);
                wristpln.Transform(E1_Rot);
                for (int n = 2; n <= 6; n++)
                {
                    lines[n].Transform(E1_Rot);
                }

                Transform A3_Rot = Transform.Rotation(s / 180 * Math.PI, new Vector3d(lines[3].To.X - lines[3].From.X, lines[3].To.Y - lines[3].From.Y, lines[3].To.Z - lines[3].From.Z), lines[3].From);
                wristpln.Transform(A3_Rot);
                for (int n = 3; n <= 6; n++)
                {
                    lines[n].Transform(A3_Rot);
                }

                // q is the target wrist azimuth minus the azimuth produced by the forward pass.
                // For example, a forward wrist at azimuth 0 and a target at (0, 100, z) give beta
                // = 90°, so q turns the arm by 90° about the base axis.
                Point3d wristpoint = wristpln.Origin;
                double alpha = Math.Atan2(wristpoint.Y, wristpoint.X);
                double beta = Math.Atan2(wrist.Y, wrist.X);
                q = beta - alpha;

                Transform A1_Rot = Transform.Rotation(q, new Vector3d(lines[0].To.X - lines[0].From.X, lines[0].To.Y - lines[0].From.Y, lines[0].To.Z - lines[0].From.Z), lines[0].From);
                wristpln.Transform(A1_Rot);
                for (int n = 0; n <= 6; n++)
                {
                    lines[n].Transform(A1_Rot);
                }

                #endregion FORWARDWRIST

                // q is converted to degrees and wrapped once into ±180. One step is enough because
                // beta and alpha each lie within ±180, so their difference stays within ±360; for
                // example, 170 - (-170) = 340 wraps to -20.
                q = q * 180 / Math.PI;
                if (q < -180)
                {
                    q += 360;
                }
                if (q > 180)
                {
                    q -= 360;
                }

                // When d3 is 1, the base is turned half a turn and r and s are negated. wristpln
                // was built from the unflipped values, and the status block below applies its own
                // changes to t, v and w when d3 is 1.
                if ((d2 == 0 & d3 == 1) | (d2 == 1 & d3 == 1))
                {
                    q -= 180;
                    r *= -1;
                    s *= -1;
                }

                #region WRISTANGLES

                // These are dot products of wrist-frame axes with flange-frame axes. angle6 is the
                // angle between the two Z axes (0 to 180°), angle5 is the direction of the flange
                // Z within the wrist XY plane, and angle7 is the direction of the wrist Z within
                // the flange XY plane.
                double xz = wristpln.XAxis * flangepln.ZAxis;
                double yz = wristpln.YAxis * flangepln.ZAxis;
                double zz = wristpln.ZAxis * flangepln.ZAxis;
                double zy = wristpln.ZAxis * flangepln.YAxis;
                double zx = wristpln.ZAxis * flangepln.XAxis;

                // Dividing by xylength leaves atan2 unchanged while xylength is positive. When the
                // two Z axes are parallel, xylength is 0 and angle5 and angle7 become NaN (0/0),
                // which the bounds block turns into 0.
                double xylength = Math.Sqrt(Math.Pow(xz, 2) + Math.Pow(yz, 2));
                double angle7 = Math.Atan2(zy / xylength, zx / xylength);
                double angle6 = Math.Atan2(Math.Sqrt(Math.Pow(xz, 2) + Math.Pow(yz, 2)), zz);
                double angle5 = Math.Atan2(yz / xylength, xz / xylength);

                // w is offset by -180 and mirrored, so angle7 = 30° gives w = -210, which the
                // bounds block wraps to 150.
                t = angle5 / Math.PI * 180;
                v = angle6 / Math.PI * 180;
                w = -180 + -1 * angle7 / Math.PI * 180;

                #endregion WRISTANGLES

                #region STATUS

                // With d3 = 1, d1 = 0 adds 180 to t, and d1 = 1 negates v and adds 180 to w. With
                // d3 = 0, d1 = 1 does all three, and d1 = 0 changes nothing.
                if (d1 == 0 & d2 == 1 & d3 == 1)
                {
                    t = 180 + t;
                }
                else if (d1 == 1 & d2 == 1 & d3 == 1)
                {
                    v *= -1;
                    w = 180 + w;
                }
                else if (d1 == 0 & d2 == 0 & d3 == 1)
                {
                    t = 180 + t;
                }
                else if (d1 == 1 & d2 == 0 & d3 == 1)
                {
                    v *= -1;
                    w = 180 + w;
                }
                else if (d1 == 1)
                {
                    t = 180 + t;
                    v *= -1;
                    w = 180 + w;
                }

                #endregion STATUS

                #region BOUNDS

                // Here t and w are each wrapped once into ±180. Before this step t lies in (0,
                // 360] at most and w in [-360, 180), so a single add or subtract suffices.
                if (t > 180)
                {
                    t = -360 + t;
                }
                if (t < -180)
                {
                    t = 360 + t;
                }

                if (w > 180)
                {
                    w = -360 + w;
                }
                if (w < -180)
                {
                    w = 360 + w;
                }

                // A NaN t, from parallel Z axes, becomes 0 and also applies the fixed r and s = 0;
                // with d3 = 1, q is turned by a further 180.
                if (double.IsNaN(t))
                {
                    if (d3 == 1)
                    {
                        q += 180;
                    }
                    r = -90.00000001;
                    s = 0;
                    t = 0;
                }

                // A NaN w gets the same handling as t, including the fixed r and s and the extra
                // 180 on q when d3 is 1.
                if (double.IsNaN(w))
                {
                    if (d3 == 1)
                    {
                        q += 180;
                    }
                    r = -90.00000001;
                    s = 0;
                    w = 0;
                }

                // A NaN q, which for example reaches here from a NaN r in the forward pass, is
                // reset to 0 along with the fixed r and s.
                if (double.IsNaN(q))
                {
                    r = -90.00000001;
                    s = 0;
                    q = 0;
                }

                #endregion BOUNDS

                // The extra joint and e02 to e04 values are passed through as stored, so a NaN
                // e01_val stays NaN in the result even though e1 was set to 0 for the geometry. j
                // is stored as the sort index.
                PRC_AxVals axvals = new PRC_AxVals(q, r, s, t, v, w, cmds[j].LINPTPMove.axisvals.e01_val, cmds[j].LINPTPMove.axisvals.e02_val, cmds[j].LINPTPMove.axisvals.e03_val, cmds[j].LINPTPMove.axisvals.e04_val, j);

                PRC_AxisVals.Add(axvals);
                #endregion
            });

            List<PRC_AxVals> axisvals = new List<PRC_AxVals>(PRC_AxisVals);

            // Sorting by index_val restores the input order lost in the bag.
            List<PRC_AxVals> sortedaxisvals = axisvals.OrderBy(o => o.index_val).ToList();

            return sortedaxisvals;
        }

        /// <summary>
        /// Performs forward kinematics for the given command data and robot data.
        /// </summary>
        /// <param name="commanddata">The command data.</param>
        /// <param name="robot">The robot data.</param>
        /// <returns>A list of PRC_CommandData representing the command data.</returns>
        public static List<PRC_CommandData> PRC_iiwa_ForwardKinematic(List<PRC_CommandData> commanddata, PRC_RobotData robot)
        {
            double a01length = robot.robotgeo.a01length;
            double a01offset = robot.robotgeo.a01offset;
            double a02length = robot.robotgeo.a02length;
            double a03length = robot.robotgeo.a03length;
            double a03offset = robot.robotgeo.a03offset;
            double a04length = robot.robotgeo.a04length;

            int cmdcount = commanddata.Count;

            Point3d A = new Point3d(0, 0, 0);

            ConcurrentBag<PRC_CommandData> unsorted_cmddata = new ConcurrentBag<PRC_CommandData>();

            // Each command is evaluated independently; the robot data is only read.
            Parallel.For(0, cmdcount, n =>
            {
                // Each iteration builds a base plane from the robot's base values and works on its
                // own copy of the root plane.
                Plane base_pln = AuxMethods.PRC_CartToPLN(robot.robotbase);
                Plane root_pln = AuxMethods.PRC_ClonePLN(robot.robroot);

                // This PlaneToPlane from WorldXY to itself is applied last to the result.
                Transform e2_trans = Transform.PlaneToPlane(Plane.WorldXY, Plane.WorldXY);

                // Axis values are converted from degrees to radians. e01 is the third rotation in
                // the chain, between a02 and a03, which matches the inverse method.
                double t1 = commanddata[n].PTPAxisMove.axisvals.a01_val * 3.1415926535897931 / 180;
                double t2 = commanddata[n].PTPAxisMove.axisvals.a02_val * 3.1415926535897931 / 180;
                double r = commanddata[n].PTPAxisMove.axisvals.e01_val * 3.1415926535897931 / 180;
                double t3 = commanddata[n].PTPAxisMove.axisvals.a03_val * 3.1415926535897931 / 180;
                double t4 = commanddata[n].PTPAxisMove.axisvals.a04_val * 3.1415926535897931 / 180;
                double t5 = commanddata[n].PTPAxisMove.axisvals.a05_val * 3.1415926535897931 / 180;
                double t6 = commanddata[n].PTPAxisMove.axisvals.a06_val * 3.1415926535897931 / 180;

                // A NaN extra joint value is treated as 0 so that the chain still gives finite
                // planes.
                if (double.IsNaN(r))
                {
                    r = 0;
                }

                double x = commanddata[n].PTPAxisMove.toolstate.tooldata.toolvals.x_val;
                double y = commanddata[n].PTPAxisMove.toolstate.tooldata.toolvals.y_val;
                double z = commanddata[n].PTPAxisMove.toolstate.tooldata.toolvals.z_val;
                double a = commanddata[n].PTPAxisMove.toolstate.tooldata.toolvals.a_val;
                double b = commanddata[n].PTPAxisMove.toolstate.tooldata.toolvals.b_val;
                double c = commanddata[n].PTPAxisMove.toolstate.tooldata.toolvals.c_val;

                Line[] lines = new Line[7];

                lines[0] = new Line(new Point3d(0, 0, 0), new Point3d(0, 0, a01length));

                lines[1] = new Line(new Point3d(0, 0, a01length), new Point3d(0, 1, a01length));

                lines[2] = new Line(new Point3d(0, 0, a01length), new Point3d(0, 0, a01length + 1));

                lines[3] = new Line(new Point3d(0, 0, a01length + a02length), new Point3d(0, -1, a01length + a02length));

                lines[4] = new Line(new Point3d(0, 0, a01length + a02length + a03length), new Point3d(0, 0, a01length + a02length + a03length + 1));

                lines[5] = new Line(new Point3d(0, 0, a01length + a02length + a03length), new Point3d(0, 1, a01length + a02length + a03length));

                lines[6] = new Line(new Point3d(0, 0, a01length + a02length + a03length + a04length), new Point3d(0, 0, a01length + a02length + a03length + a04length + 1));

                double a_rad = 3.1415926535897931 * a / 180;
                double b_rad = 3.1415926535897931 * b / 180;
                double c_rad = 3.1415926535897931 * c / 180;

                // In the straight pose, the tool tip sits at the tool offset's x and y, with z
                // added above the flange.
                Point3d tcp = new Point3d(x, y, a01length + a02length + a03length + a04length + z);
                Plane tcppln = new Plane(tcp, new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));

                // When the tool direction is not X, the starting plane takes (0, 0, -1) as its X
                // axis and keeps Y.
                if (!commanddata[n].additionaldata.IsToolAxisX())
                {
                    tcppln = new Plane(tcp, new Vector3d(0, 0, -1), new Vector3d(0, 1, 0));
                }

                // The tool orientation is applied as a about Z, then b about Y, then c about X,
                // the same order as in the inverse method.
                Transform transal1 = Transform.Rotation(a_rad, tcppln.ZAxis, tcppln.Origin);
                tcppln.Transform(transal1);

                Transform transbe2 = Transform.Rotation(b_rad, tcppln.YAxis, tcppln.Origin);
                tcppln.Transform(transbe2);

                Transform transga3 = Transform.Rotation(c_rad, tcppln.XAxis, tcppln.Origin);
                tcppln.Transform(transga3);

                // The wrist centre in the straight pose is turned only by joints a01, a02, e01 and
                // a03. The axes of the last three joints pass through it, so their rotations
                // cannot move it.
                Point3d wrist = new Point3d(0, 0, a01length + a02length + a03length);

                // Each joint rotation turns its own axis line and all later ones, as well as the
                // tool plane and the wrist, so later rotations use axes that have already moved.
                Transform transt1 = Transform.Rotation(t1, new Vector3d(lines[0].To.X - lines[0].From.X, lines[0].To.Y - lines[0].From.Y,
                                                      lines[0].To.Z - lines[0].From.Z), lines[0].From);
                for (int i = 0; i <= 6; i++)
                {
                    lines[i].Transform(transt1);
                }

                tcppln.Transform(transt1);
                // a1pln is WorldXY turned by the first joint only; together with the wrist point
                // it goes to the status calculation.
                Plane a1pln = Plane.WorldXY;
                a1pln.Transform(transt1);

                wrist = wrist.Transform(transt1);
                Transform transt2 = Transform.Rotation(t2, new Vector3d(lines[1].To.X - lines[1].From.X, lines[1].To.Y - lines[1].From.Y,
                                                      lines[1].To.Z - lines[1].From.Z), lines[1].From);
                for (int i = 1; i <= 6; i++)
                {
                    lines[i].Transform(transt2);
                }

                wrist = wrist.Transform(transt2);
                tcppln.Transform(transt2);
                Transform transr = Transform.Rotation(r, new Vector3d(lines[2].To.X - lines[2].From.X, lines[2].To.Y - lines[2].From.Y,
                                                      lines[2].To.Z - lines[2].From.Z), lines[2].From);
                for (int i = 2; i <= 6; i++)
                {
                    lines[i].Transform(transr);
                }

                wrist = wrist.Transform(transr);
                tcppln.Transform(transr);
                Transform transt3 = Transform.Rotation(t3, new Vector3d(lines[3].To.X - lines[3].From.X, lines[3].To.Y - lines[3].From.Y,
                                                      lines[3].To.Z - lines[3].From.Z), lines[3].From);
                for (int i = 3; i <= 6; i++)
                {
                    lines[i].Transform(transt3);
                }

                wrist = wrist.Transform(transt3);
                tcppln.Transform(transt3);
                Transform transt4 = Transform.Rotation(t4, new Vector3d(lines[4].To.X - lines[4].From.X, lines[4].To.Y - lines[4].From.Y,
                                                      lines[4].To.Z - lines[4].From.Z), lines[4].From);
                for (int i = 4; i <= 6; i++)
                {
                    lines[i].Transform(transt4);
                }

                tcppln.Transform(transt4);
                Transform transt5 = Transform.Rotation(t5, new Vector3d(lines[5].To.X - lines[5].From.X, lines[5].To.Y - lines[5].From.Y,
                                                      lines[5].To.Z - lines[5].From.Z), lines[5].From);
                for (int i = 5; i <= 6; i++)
                {
                    lines[i].Transform(transt5);
                }

                tcppln.Transform(transt5);
                Transform transt6 = Transform.Rotation(t6, new Vector3d(lines[6].To.X - lines[6].From.X, lines[6].To.Y - lines[6].From.Y,
                                                      lines[6].To.Z - lines[6].From.Z), lines[6].From);
                tcppln.Transform(transt6);

                // For a non-X tool direction, the plane is rebuilt with the reversed Z axis as X,
                // keeping Y.
                if (!commanddata[n].additionaldata.IsToolAxisX())
                {
                    tcppln = new Plane(tcppln.Origin, tcppln.ZAxis.Reverse(), tcppln.YAxis);
                }

                // The result is moved from robot to world coordinates by applying worldtoroot
                // first, then basetoworld, then e2_trans.
                Transform basetoworld = Transform.PlaneToPlane(base_pln, Plane.WorldXY);
                Transform worldtoroot = Transform.PlaneToPlane(Plane.WorldXY, root_pln);

                Plane newanpln = AuxMethods.PRC_ClonePLN(tcppln);
                newanpln.Transform(worldtoroot);
                newanpln.Transform(basetoworld);
                newanpln.Transform(e2_trans);

                // The status string is derived from the input axis values, the turned wrist point
                // and the first-joint frame.
                string statusbit = KinematicMethods.PRC_GetStatusfromAxis(robot, commanddata[n].PTPAxisMove.axisvals, wrist, a1pln);

                // The Cartesian values are taken before the rebuild below, so they describe the
                // plane as computed. The stored plane then has the old Z axis in its X slot.
                PRC_CartesianVals cartesianvals = CodeGenMethods.PRC_PLNtoXYZABC(newanpln, commanddata[n].additionaldata.IsToolAxisX());

                newanpln = new Plane(newanpln.Origin, newanpln.ZAxis, newanpln.YAxis);

                // The new axis move keeps the input's interpolation, speed, axis values, IO state
                // and tool state, and adds the computed plane, status and Cartesian values.
                PRC_PTPAxismove o_cmds = new PRC_PTPAxismove(newanpln, statusbit, commanddata[n].PTPAxisMove.interpolation,
                                                          commanddata[n].PTPAxisMove.speed, cartesianvals,
                                                          commanddata[n].PTPAxisMove.axisvals,
                                                          commanddata[n].PTPAxisMove.iostate,
                                                          commanddata[n].PTPAxisMove.toolstate);

                PRC_CommandData cmd = new PRC_CommandData(o_cmds, commanddata[n].cmdid);

                // Hash, additional data and timestamp are carried over from the input command.
                cmd.hash = commanddata[n].hash;
                cmd.additionaldata = commanddata[n].additionaldata;
                cmd.timestamp = commanddata[n].timestamp;

                unsorted_cmddata.Add(cmd);
            });

            // The list follows the bag's enumeration order and is not sorted here, so a caller
            // that needs the input order can match on cmdid.
            List<PRC_CommandData> cmddata = new List<PRC_CommandData>(unsorted_cmddata);

            return cmddata;
        }


        /// <summary>
        /// This rewrites, in place, the tool planes and Cartesian values of each LIN, PTP, SPL and
        /// CIR command whose e02, e03 and e04 are all set, expressing them in a frame built from
        /// those three values. Other commands, and those with any NaN among the three, are left
        /// unchanged. robot.externalaxes needs at least four entries whenever such a command
        /// exists, because entry 3 supplies the pivot.
        /// </summary>
        public static void PRC_iiwa_KMRGlobaltoRobot(ref List<PRC_CommandData> cmds, PRC_RobotData robot)
        {
            Transform transform;
            int j = 0;

            ///<summary>
            ///convert global pln to robot pln
            ///</summary>
            while (j < cmds.Count)
            {
                #region Variables
                // LIN and PTP moves use the single pose in LINPTPMove.
                if (cmds[j].cmdtype == PRC_CommandType.LIN | cmds[j].cmdtype == PRC_CommandType.PTP)
                {
                    // A NaN in any of e02, e03 or e04 means there is no pose, and the command is
                    // skipped.
                    if ((double.IsNaN(cmds[j].LINPTPMove.axisvals.e02_val) | double.IsNaN(cmds[j].LINPTPMove.axisvals.e03_val) | double.IsNaN(cmds[j].LINPTPMove.axisvals.e04_val)))
                    {

                    }
                    else
                    {
                        // The frame is WorldXY turned by e04 degrees about a vertical axis through
                        // the pivot of external axis 3, then shifted by (-e03, e02, 0) along world
                        // axes. The rotation comes first, so the shift is not turned. For example,
                        // e02 = 100, e03 = 50 and e04 = 0 put the origin at (-50, 100, 0).
                        Plane PLNXYZ = Plane.WorldXY;


                        /// <summary>
                        /// Transform For PreMove
                        /// </summary>
                        Transform Transform1 = Transform.Rotation(iiwaSunriseCodeGenMethods.PRC_iiwa_DegToRad(cmds[j].LINPTPMove.axisvals.e04_val), new Vector3d(0, 0, 1), robot.externalaxes[3].axisdir.Origin);
                        PLNXYZ.Transform(Transform1);
                        Transform Transform2 = Transform.Translation(cmds[j].LINPTPMove.axisvals.e03_val * -1, cmds[j].LINPTPMove.axisvals.e02_val, 0);
                        PLNXYZ.Transform(Transform2);

                        /// <summary>
                        /// Using For Transformation From PLN To PLN
                        /// </summary>
                        transform = Transform.PlaneToPlane(PLNXYZ, Plane.WorldXY);
                        // PlaneToPlane from that frame to WorldXY expresses the tool plane in the
                        // frame's coordinates; with the frame above, a plane at (0, 100, z) moves
                        // to (50, 0, z). The Cartesian values are then recomputed so that they
                        // match the moved plane.
                        cmds[j].LINPTPMove.pln_tool.Transform(transform);
                        cmds[j].LINPTPMove.cartesianvals = CodeGenMethods.PRC_PLNtoXYZABC(cmds[j].LINPTPMove.pln_tool, cmds[j].additionaldata.IsToolAxisX());
                    }
                }
                #endregion Variables

                #region SplineAndCirc
                if (cmds[j].cmdtype == PRC_CommandType.SPL | cmds[j].cmdtype == PRC_CommandType.CIR)
                {
                    // Spline and circle moves take the pose from their first axis-value entry only
                    // and apply the same mapping to every sub-target.
                    if ((double.IsNaN(cmds[j].SPLCIRmove.axisvals[0].e02_val) | double.IsNaN(cmds[j].SPLCIRmove.axisvals[0].e03_val) | double.IsNaN(cmds[j].SPLCIRmove.axisvals[0].e04_val)))
                    {

                    }
                    else
                    {
                        // The frame is built as in the LIN/PTP case: a rotation by e04 about the
                        // pivot of external axis 3, then a shift by (-e03, e02, 0).
                        Plane PLNXYZ = Plane.WorldXY;

                        /// <summary>
                        /// Move end point config into global coords
                        /// </summary>
                        Transform Transform1 = Transform.Rotation(iiwaSunriseCodeGenMethods.PRC_iiwa_DegToRad(cmds[j].SPLCIRmove.axisvals[0].e04_val), new Vector3d(0, 0, 1), robot.externalaxes[3].axisdir.Origin);
                        PLNXYZ.Transform(Transform1);
                        Transform Transform2 = Transform.Translation(cmds[j].SPLCIRmove.axisvals[0].e03_val * -1, cmds[j].SPLCIRmove.axisvals[0].e02_val, 0);
                        PLNXYZ.Transform(Transform2);

                        /// <summary>
                        /// Move Plane into new xytheta coord and adjust sub movement into new coords
                        /// </summary>
                        transform = Transform.PlaneToPlane(PLNXYZ, Plane.WorldXY);

                        int a = 0;
                        // The loop runs to the cartesianvals count but also indexes pln_tool, so
                        // pln_tool needs at least as many entries.
                        while (a < cmds[j].SPLCIRmove.cartesianvals.Count)
                        {
                            cmds[j].SPLCIRmove.pln_tool[a].Transform(transform);
                            // Each sub-target's Cartesian values are recomputed after its plane
                            // has moved.
                            cmds[j].SPLCIRmove.cartesianvals[a] = CodeGenMethods.PRC_PLNtoXYZABC(cmds[j].SPLCIRmove.pln_tool[a], cmds[j].additionaldata.IsToolAxisX());
                            a++;
                        }
                    }

                }
                #endregion SplineAndCirc
                j++;
            }
        }
        /// <summary>
        /// Converts XYTheta coordinates to a plane.
        /// </summary>
        /// <param name="x">The x-coordinate.</param>
        /// <param name="y">The y-coordinate.</param>
        /// <param name="theta">The theta angle in degrees.</param>
        /// <returns>A plane representing the XYTheta coordinates.</returns>
        public static Plane PRC_iiwa_XYThetaToPlane(double x, double y, double theta)
        {
            // theta is given in degrees. The two-argument Rotation overload centred at
            // Point3d.Origin turns the unit X and Y vectors, which then span a plane placed at (x,
            // y, 0).
            Transform Thetotrans = Transform.Rotation(iiwaSunriseCodeGenMethods.PRC_iiwa_DegToRad(theta), LorvaLin.Geometry.Point3d.Origin);
            Vector3d XVector = new Vector3d(1, 0, 0);
            Vector3d YVector = new Vector3d(0, 1, 0);
            XVector = XVector.Transform(Thetotrans);
            YVector = YVector.Transform(Thetotrans);
            Plane XYThetaPlane = new Plane(new Point3d(x, y, 0), XVector, YVector);
            return XYThetaPlane;
        }
        /// <summary>
        /// Calculates the relative XY and theta values between two planes.
        /// </summary>
        /// <param name="prevpln">The previous plane.</param>
        /// <param name="currpln">The current plane.</param>
        /// <returns>A list of XY and theta values.</returns>
        public static List<double> PRC_iiwa_RelativeXYTheta(Plane prevpln, Plane currpln)
        {
            // Mapping prevpln onto WorldXY expresses currpln in prevpln's coordinates. For
            // example, prevpln at (100, 0, 0) and currpln at (150, 50, 0), both unturned, give x =
            // 50, y = 50 and theta = 0.
            Transform ForwardTrans = Transform.PlaneToPlane(prevpln, Plane.WorldXY);
            currpln.Transform(ForwardTrans);
            // Theta is the heading of the mapped X axis, in radians within ±π; the Z of the origin
            // is dropped.
            double Theta = Math.Atan2(currpln.XAxis.Y, currpln.XAxis.X);
            double[] a = {currpln.Origin.X, currpln.Origin.Y, Theta };
            List<double> XYTheta = new List<double>(a);
            return XYTheta;
        }
        /// <summary>
        /// Converts KMR global coordinates to local coordinates.
        /// </summary>
        /// <param name="cmds">The list of PRC_CommandData objects containing the global coordinates.</param>
        public static void PRC_iiwa_KMRGlobalToLocal(List<PRC_CommandData> cmds)
        {
            // prevpln starts at WorldXY, so the first pose keeps its absolute x and y, with its
            // heading re-derived from the plane.
            Plane prevpln = Plane.WorldXY;
            int j = 0;

            ///<summary>
            ///convert global pln to relative(last) pln
            ///</summary>
            while (j < cmds.Count)
            {
                #region Variables
                // The (e02, e03, e04) of each LIN, PTP or AXIS command are overwritten with x, y
                // and heading relative to the previous such command, and here e02 and e03 are used
                // directly as x and y. Other command types are skipped and do not update prevpln.
                if (cmds[j].cmdtype == PRC_CommandType.LIN | cmds[j].cmdtype == PRC_CommandType.PTP)
                {
                    Plane PLNXYZ = PRC_iiwa_XYThetaToPlane(cmds[j].LINPTPMove.axisvals.e02_val, cmds[j].LINPTPMove.axisvals.e03_val, cmds[j].LINPTPMove.axisvals.e04_val);
                    //Calc XYZ/THETA Relative To Prev, OverWrite KMR Command in Commands
                    List<double> XYThetaMove = PRC_iiwa_RelativeXYTheta(prevpln, PLNXYZ); // Calculated Relative XY/Theta
                    // For example, absolute poses (100, 0, 0) and then (150, 50, 0) become (100,
                    // 0, 0) and (50, 50, 0).
                    cmds[j].LINPTPMove.axisvals.e02_val = XYThetaMove[0];
                    cmds[j].LINPTPMove.axisvals.e03_val = XYThetaMove[1];
                    cmds[j].LINPTPMove.axisvals.e04_val = iiwaSunriseCodeGenMethods.PRC_iiwa_RadToDeg(XYThetaMove[2]); //Radians To Degrees

                    // prevpln keeps the absolute plane, not the relative values, so each step is
                    // measured from the previous absolute pose, and the list must be processed in
                    // order.
                    prevpln = PLNXYZ;
                }
                #endregion Variables

                #region Axis
                else if (cmds[j].cmdtype == PRC_CommandType.AXIS)
                {
                    // AXIS commands go through PTPAxisMove and are otherwise handled the same way.
                    Plane PLNXYZ = PRC_iiwa_XYThetaToPlane(cmds[j].PTPAxisMove.axisvals.e02_val, cmds[j].PTPAxisMove.axisvals.e03_val, cmds[j].PTPAxisMove.axisvals.e04_val);
                    //Calc XYZ/THETA Relative To Prev, OverWrite KMR Command in Commands
                    List<double> XYThetaMove = PRC_iiwa_RelativeXYTheta(prevpln, PLNXYZ); // Calculated Relative XY/Theta
                    cmds[j].PTPAxisMove.axisvals.e02_val = XYThetaMove[0];
                    cmds[j].PTPAxisMove.axisvals.e03_val = XYThetaMove[1];
                    cmds[j].PTPAxisMove.axisvals.e04_val = iiwaSunriseCodeGenMethods.PRC_iiwa_RadToDeg(XYThetaMove[2]);
                    prevpln = PLNXYZ;
                }
                #endregion Axis
                j++;
            }
        }
        /// <summary>
        /// Calculates the transformations for a list of command objects and a robot object.
        /// </summary>
        /// <param name="cmds">The list of command objects.</param>
        /// <param name="robot">The robot object.</param>
        /// <returns>A list of robot visualization objects.</returns>
        public static List<PRC_RobotVisual> PRC_iiwa_CalculateTransformations(List<PRC_CommandData> cmds, PRC_RobotData robot)
        {
            double a01length = robot.robotgeo.a01length;
            double a01offset = robot.robotgeo.a01offset;
            double a02length = robot.robotgeo.a02length;
            double a03length = robot.robotgeo.a03length;
            double a03offset = robot.robotgeo.a03offset;
            double a04length = robot.robotgeo.a04length;

            a01offset *= -1;
            a03offset *= -1;

            int cmdcount = cmds.Count;

            Point3d A = new Point3d(0, 0, 0);

            ConcurrentBag<PRC_RobotVisual> unsorted_robovis = new ConcurrentBag<PRC_RobotVisual>();

            // Each command yields one visual object; iterations only read the shared robot data.
            Parallel.For(0, cmdcount, i =>
            {
                #region Variables
                // toolstate stays -1 for command types without tool data, which prevents
                // SetToolState from being called below; tooldata then stays a new PRC_ToolData.
                int toolstate = -1;
                PRC_ToolData tooldata = new PRC_ToolData();

                if (cmds[i].cmdtype == PRC_CommandType.AXIS)
                {
                    tooldata = cmds[i].PTPAxisMove.toolstate.tooldata;
                    toolstate = cmds[i].PTPAxisMove.toolstate.toolstate;
                }
                else if (cmds[i].cmdtype == PRC_CommandType.LIN | cmds[i].cmdtype == PRC_CommandType.PTP)
                {
                    tooldata = cmds[i].LINPTPMove.toolstate.tooldata;
                    toolstate = cmds[i].LINPTPMove.toolstate.toolstate;
                }
                else if (cmds[i].cmdtype == PRC_CommandType.CIR | cmds[i].cmdtype == PRC_CommandType.SPL)
                {
                    tooldata = cmds[i].SPLCIRmove.toolstate.tooldata;
                    toolstate = cmds[i].SPLCIRmove.toolstate.toolstate;
                }

                // The four drawing segments run from base to a01length, on to a02length, on to the
                // wrist, and from the wrist to the tool tip, which ends at the tool offset above
                // the flange.
                List<Polyline> polylines_ = new List<Polyline>();
                Point3d[] points01 = new Point3d[2];
                points01[0] = new Point3d(0.0f, 0.0f, 0.0f);
                points01[1] = new Point3d(0.0, 0.0, a01length);

                polylines_.Add(new Polyline(points01));

                Point3d[] points2 = new Point3d[2];
                points2[0] = new Point3d(0.0, 0.0, a01length);
                points2[1] = new Point3d(0.0, 0.0, a01length + a02length);
                polylines_.Add(new Polyline(points2));

                Point3d[] points3 = new Point3d[2];

                points3[0] = new Point3d(0.0, 0.0, a01length + a02length);
                points3[1] = new Point3d(0.0, 0.0, a01length + a02length + a03length);
                polylines_.Add(new Polyline(points3));

                Point3d[] points4 = new Point3d[2];

                points4[0] = new Point3d(0.0, 0.0, a01length + a02length + a03length);
                points4[1] = new Point3d(tooldata.toolvals.x_val, tooldata.toolvals.y_val, a01length + a02length + a03length + a04length + tooldata.toolvals.z_val);
                polylines_.Add(new Polyline(points4));

                // The extra joint and e02 to e04 values come from whichever move type is present,
                // and stay 0 for other types.
                double e01 = 0;
                double e02 = 0;
                double e03 = 0;
                double e04 = 0;

                if (cmds[i].cmdtype == PRC_CommandType.AXIS)
                {
                    e01 = cmds[i].PTPAxisMove.axisvals.e01_val;
                    e02 = cmds[i].PTPAxisMove.axisvals.e02_val;
                    e03 = cmds[i].PTPAxisMove.axisvals.e03_val;
                    e04 = cmds[i].PTPAxisMove.axisvals.e04_val;
                }
                else if (cmds[i].cmdtype == PRC_CommandType.LIN | cmds[i].cmdtype == PRC_CommandType.PTP)
                {
                    e01 = cmds[i].LINPTPMove.axisvals.e01_val;
                    e02 = cmds[i].LINPTPMove.axisvals.e02_val;
                    e03 = cmds[i].LINPTPMove.axisvals.e03_val;
                    e04 = cmds[i].LINPTPMove.axisvals.e04_val;
                }
                else if (cmds[i].cmdtype == PRC_CommandType.CIR | cmds[i].cmdtype == PRC_CommandType.SPL)
                {
                    e01 = cmds[i].SPLCIRmove.axisvals[0].e01_val;
                    e02 = cmds[i].SPLCIRmove.axisvals[0].e02_val;
                    e03 = cmds[i].SPLCIRmove.axisvals[0].e03_val;
                    e04 = cmds[i].SPLCIRmove.axisvals[0].e04_val;
                }
                #endregion

                #region ExternalAxes
                // Each iteration works on its own copies of the base and root planes, and root_pln
                // may be moved below.
                Plane base_pln = AuxMethods.PRC_CartToPLN(robot.robotbase);

                Plane root_pln = AuxMethods.PRC_ClonePLN(robot.robroot);

                // This identity mapping is applied last, as in the forward method.
                Transform to_wcs = Transform.PlaneToPlane(Plane.WorldXY, Plane.WorldXY);

                // With more than three external axes, the root plane is carried by the same e04
                // rotation about the pivot of external axis 3 and the same (-e03, e02, 0) shift
                // used in PRC_iiwa_KMRGlobaltoRobot. Here the mapping runs from WorldXY onto that
                // frame, the opposite direction.
                if (robot.externalaxes.Count > 3)
                {
                    Plane wpl = Plane.WorldXY;
                    Transform NeweTransform = Transform.Rotation(iiwaSunriseCodeGenMethods.PRC_iiwa_DegToRad(e04), new Vector3d(0, 0, 1), robot.externalaxes[3].axisdir.Origin);
                    wpl.Transform(NeweTransform);
                    Transform mov = Transform.Translation(new Vector3d(e03 * -1, e02, 0.0));
                    wpl.Transform(mov);

                    Transform wcs_pl1 = Transform.PlaneToPlane(Plane.WorldXY, wpl);
                    root_pln.Transform(wcs_pl1);
                }
                #endregion

                #region AxisValues
                // The axis values default to 0, and axvalues to a new PRC_AxVals, for command
                // types without axis data.
                double a01 = 0;
                double a02 = 0;
                double a03 = 0;
                double a04 = 0;
                double a05 = 0;
                double a06 = 0;
                double q01 = e01 * 3.1415926535897931 / 180;
                PRC_AxVals axvalues = new PRC_AxVals();

                // A NaN extra joint value is treated as 0.
                if (double.IsNaN(q01))
                {
                    q01 = 0;
                }

                if (cmds[i].cmdtype == PRC_CommandType.AXIS)
                {
                    a01 = cmds[i].PTPAxisMove.axisvals.a01_val * 3.1415926535897931 / 180;
                    a02 = cmds[i].PTPAxisMove.axisvals.a02_val * 3.1415926535897931 / 180;
                    a03 = cmds[i].PTPAxisMove.axisvals.a03_val * 3.1415926535897931 / 180;
                    a04 = cmds[i].PTPAxisMove.axisvals.a04_val * 3.1415926535897931 / 180;
                    a05 = cmds[i].PTPAxisMove.axisvals.a05_val * 3.1415926535897931 / 180;
                    a06 = cmds[i].PTPAxisMove.axisvals.a06_val * 3.1415926535897931 / 180;

                    axvalues = new PRC_AxVals(cmds[i].PTPAxisMove.axisvals);
                }
                else if (cmds[i].cmdtype == PRC_CommandType.LIN | cmds[i].cmdtype == PRC_CommandType.PTP)
                {
                    a01 = cmds[i].LINPTPMove.axisvals.a01_val * 3.1415926535897931 / 180;
                    a02 = cmds[i].LINPTPMove.axisvals.a02_val * 3.1415926535897931 / 180;
                    a03 = cmds[i].LINPTPMove.axisvals.a03_val * 3.1415926535897931 / 180;
                    a04 = cmds[i].LINPTPMove.axisvals.a04_val * 3.1415926535897931 / 180;
                    a05 = cmds[i].LINPTPMove.axisvals.a05_val * 3.1415926535897931 / 180;
                    a06 = cmds[i].LINPTPMove.axisvals.a06_val * 3.1415926535897931 / 180;

                    axvalues = new PRC_AxVals(cmds[i].LINPTPMove.axisvals);
                }
                else if (cmds[i].cmdtype == PRC_CommandType.CIR | cmds[i].cmdtype == PRC_CommandType.SPL)
                {
                    a01 = cmds[i].SPLCIRmove.axisvals[0].a01_val * 3.1415926535897931 / 180;
                    a02 = cmds[i].SPLCIRmove.axisvals[0].a02_val * 3.1415926535897931 / 180;
                    a03 = cmds[i].SPLCIRmove.axisvals[0].a03_val * 3.1415926535897931 / 180;
                    a04 = cmds[i].SPLCIRmove.axisvals[0].a04_val * 3.1415926535897931 / 180;
                    a05 = cmds[i].SPLCIRmove.axisvals[0].a05_val * 3.1415926535897931 / 180;
                    a06 = cmds[i].SPLCIRmove.axisvals[0].a06_val * 3.1415926535897931 / 180;

                    axvalues = new PRC_AxVals(cmds[i].SPLCIRmove.axisvals[0]);
                }
                #endregion

                double Px = tooldata.toolvals.x_val;
                double Py = tooldata.toolvals.y_val;
                double Pz = tooldata.toolvals.z_val;
                double Ra = tooldata.toolvals.a_val;
                double Rb = tooldata.toolvals.b_val;
                double Rc = tooldata.toolvals.c_val;

                Line[] lines = new Line[7];

                lines[0] = new Line(new Point3d(0, 0, 0), new Point3d(0, 0, a01length));
                lines[1] = new Line(new Point3d(0, 0, a01length), new Point3d(0, 1, a01length));
                lines[2] = new Line(new Point3d(0, 0, a01length), new Point3d(0, 0, a01length + 1));
                lines[3] = new Line(new Point3d(0, 0, a01length + a02length), new Point3d(0, -1, a01length + a02length));
                lines[4] = new Line(new Point3d(0, 0, a01length + a02length + a03length), new Point3d(0, 0, a01length + a02length + a03length + 1));
                lines[5] = new Line(new Point3d(0, 0, a01length + a02length + a03length), new Point3d(0, 1, a01length + a02length + a03length));
                //Sideway Flange to Axis 5
                lines[6] = new Line(new Point3d(0, 0, a01length + a02length + a03length + a04length), new Point3d(0, 0, a01length + a02length + a03length + a04length + 1));

                // There are seven frames, one per joint in the chain; frame n receives the
                // rotation of joint n and of every joint before it.
                List<Plane> planes_ = new List<Plane>();
                planes_.Add(Plane.WorldXY);
                planes_.Add(Plane.WorldXY);
                planes_.Add(Plane.WorldXY);
                planes_.Add(Plane.WorldXY);
                planes_.Add(Plane.WorldXY);
                planes_.Add(Plane.WorldXY);
                planes_.Add(Plane.WorldXY);

                double Rz = 3.1415926535897931 * Ra / 180;
                double Ry = 3.1415926535897931 * Rb / 180;
                double Rx = 3.1415926535897931 * Rc / 180;

                // flangepln starts at the tool tip rather than at the flange, and is turned by a
                // about Z, b about Y and c about X.
                Point3d P = new Point3d(Px, Py, a01length + a02length + a03length + a04length + Pz);

                Plane flangepln = new Plane(P, new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));

                Transform rot1 = Transform.Rotation(Rz, flangepln.ZAxis, flangepln.Origin);
                flangepln.Transform(rot1);

                Transform rot2 = Transform.Rotation(Ry, flangepln.YAxis, flangepln.Origin);
                flangepln.Transform(rot2);

                Transform rot3 = Transform.Rotation(Rx, flangepln.XAxis, flangepln.Origin);
                flangepln.Transform(rot3);

                #region AxisTransformations
                // Joints are applied in chain order a01, a02, e01, a03, a04, a05, a06. Each
                // rotation turns the later axis lines, the frames from its index on, the segments
                // it carries and the tool-tip frame. Each frame is read out of the list, turned
                // and written back.
                Transform K_1 = Transform.Rotation(a01, new Vector3d(lines[0].To.X - lines[0].From.X, lines[0].To.Y - lines[0].From.Y, lines[0].To.Z - lines[0].From.Z), lines[0].From);
                for (int n = 0; n <= 6; n++)
                {
                    lines[n].Transform(K_1);
                    Plane pln = planes_[n];
                    pln.Transform(K_1);
                    planes_[n] = pln;
                }
                for (int n = 0; n <= 3; n++)
                {
                    polylines_[n].Transform(K_1);
                }
                flangepln.Transform(K_1);

                Transform K_2 = Transform.Rotation(a02, new Vector3d(lines[1].To.X - lines[1].From.X, lines[1].To.Y - lines[1].From.Y, lines[1].To.Z - lines[1].From.Z), lines[1].From);
                for (int n = 1; n <= 6; n++)
                {
                    lines[n].Transform(K_2);
                    Plane pln = planes_[n];
                    pln.Transform(K_2);
                    planes_[n] = pln;
                }
                for (int n = 1; n <= 3; n++)
                {
                    polylines_[n].Transform(K_2);
                }
                flangepln.Transform(K_2);

                Transform K_3 = Transform.Rotation(q01, new Vector3d(lines[2].To.X - lines[2].From.X, lines[2].To.Y - lines[2].From.Y, lines[2].To.Z - lines[2].From.Z), lines[2].From);
                for (int n = 2; n <= 6; n++)
                {
                    lines[n].Transform(K_3);
                    Plane pln = planes_[n];
                    pln.Transform(K_3);
                    planes_[n] = pln;
                }
                // e01 turns segments 1 to 3. Segment 1 lies along the e01 axis, so that rotation
                // leaves it in place.
                for (int n = 1; n <= 3; n++)
                {
                    polylines_[n].Transform(K_3);
                }
                flangepln.Transform(K_3);

                Transform K_4 = Transform.Rotation(a03, new Vector3d(lines[3].To.X - lines[3].From.X, lines[3].To.Y - lines[3].From.Y, lines[3].To.Z - lines[3].From.Z), lines[3].From);
                for (int n = 3; n <= 6; n++)
                {
                    lines[n].Transform(K_4);
                    Plane pln = planes_[n];
                    pln.Transform(K_4);
                    planes_[n] = pln;
                }
                for (int n = 2; n <= 3; n++)
                {
                    polylines_[n].Transform(K_4);
                }
                flangepln.Transform(K_4);

                Transform K_5 = Transform.Rotation(a04, new Vector3d(lines[4].To.X - lines[4].From.X, lines[4].To.Y - lines[4].From.Y, lines[4].To.Z - lines[4].From.Z), lines[4].From);
                for (int n = 4; n <= 6; n++)
                {
                    Plane pln = planes_[n];
                    pln.Transform(K_5);
                    planes_[n] = pln;
                }
                for (int n = 5; n <= 6; n++)
                {
                    lines[n].Transform(K_5);
                }
                polylines_[3].Transform(K_5);
                flangepln.Transform(K_5);

                Transform K_6 = Transform.Rotation(a05, new Vector3d(lines[5].To.X - lines[5].From.X, lines[5].To.Y - lines[5].From.Y, lines[5].To.Z - lines[5].From.Z), lines[5].From);
                // From a05 on, only the last segment, the later frames and the tool-tip frame
                // move.
                lines[6].Transform(K_6);
                for (int n = 5; n <= 6; n++)
                {
                    Plane pln = planes_[n];
                    pln.Transform(K_6);
                    planes_[n] = pln;
                }
                polylines_[3].Transform(K_6);
                flangepln.Transform(K_6);

                // a06 turns only the last frame, the last segment and the tool-tip frame.
                Transform K_7 = Transform.Rotation(a06, new Vector3d(lines[6].To.X - lines[6].From.X, lines[6].To.Y - lines[6].From.Y, lines[6].To.Z - lines[6].From.Z), lines[6].From);
                Plane a7pln = planes_[6];
                a7pln.Transform(K_7);
                planes_[6] = a7pln;
                polylines_[3].Transform(K_7);
                flangepln.Transform(K_7);

                // For a non-X tool direction, the reversed Z axis becomes X and Y is kept.
                if (!cmds[i].additionaldata.IsToolAxisX())
                {
                    flangepln = new Plane(flangepln.Origin, flangepln.ZAxis.Reverse(), flangepln.YAxis);
                }
                #endregion

                #region WorldTransformation
                Transform basetoworld = Transform.PlaneToPlane(base_pln, Plane.WorldXY);
                Transform worldtoroot = Transform.PlaneToPlane(Plane.WorldXY, root_pln);

                // The tool-tip frame is appended as the eighth plane before the world mapping.
                planes_.Add(AuxMethods.PRC_ClonePLN(flangepln));

                // A separate world-space copy is made for the visual's flange field, mapped
                // through root, then base, then identity, as in the forward method.
                Plane flangepln_world = AuxMethods.PRC_ClonePLN(flangepln);
                flangepln_world.Transform(worldtoroot);
                flangepln_world.Transform(basetoworld);
                flangepln_world.Transform(to_wcs);

                // WorldXY is inserted at the front, so the list holds WorldXY, the seven joint
                // frames and then the tool-tip frame, and every entry is mapped into world
                // coordinates.
                planes_.Insert(0, Plane.WorldXY);

                for (int n = 0; n < planes_.Count; n++)
                {
                    Plane pln = planes_[n];
                    pln.Transform(worldtoroot);
                    pln.Transform(basetoworld);
                    pln.Transform(to_wcs);
                    planes_[n] = pln;
                }

                // The segments are mapped into world coordinates in the same way as the frames.
                foreach (Polyline polyline in polylines_)
                {
                    polyline.Transform(worldtoroot);
                    polyline.Transform(basetoworld);
                    polyline.Transform(to_wcs);
                }
                #endregion

                // The frame of the e01 joint, now at index 3, is cloned and moved to the end.
                // Indices 3 to 6 then hold the frames of a03 to a06, index 7 the tool tip, 8 the
                // e01 frame and 9 a WorldXY entry.
                Plane a4pln = AuxMethods.PRC_ClonePLN(planes_[3]);

                planes_.RemoveAt(3);
                planes_.Add(a4pln);
                planes_.Add(Plane.WorldXY);
                // For an external tool, index 7 is replaced by the plane from
                // KinematicMethods.PRC_ExternalToolPlane.
                if (tooldata.isExternal) planes_[7] = KinematicMethods.PRC_ExternalToolPlane(cmds[i].additionaldata);

                // With more than three external axes, six more WorldXY entries bring the list to
                // 16.
                if (robot.externalaxes.Count > 3)
                {
                    planes_.Add(Plane.WorldXY);
                    planes_.Add(Plane.WorldXY);
                    planes_.Add(Plane.WorldXY);

                    planes_.Add(Plane.WorldXY);

                    planes_.Add(Plane.WorldXY);
                    planes_.Add(Plane.WorldXY);
                }

                // Colours are left empty, and root_pln carries any pose shift applied above.
                PRC_RobotVisual robovis = new PRC_RobotVisual(i, planes_, polylines_, new List<Color>(), flangepln_world, root_pln, axvalues, cmds[i].additionaldata);

                // Only commands that supplied tool data pass their tool state on.
                if (toolstate != -1)
                {
                    robovis.additionaldata.SetToolState(toolstate);
                }

                unsorted_robovis.Add(robovis);
            });

            // Sorting by cmdid gives a fixed order after the unordered bag.
            List<PRC_RobotVisual> robovis_ = new List<PRC_RobotVisual>(unsorted_robovis).OrderBy(o => o.cmdid).ToList();

            return robovis_;

        }

        /// <summary>
        /// Calculates the flange distance based on the flange type.
        /// </summary>
        /// <param name="flangetype">The flange type.</param>
        /// <returns>The flange distance in millimeters.</returns>
        public static double PRC_iiwa_FlangeDist(string flangetype)
        {
            // This looks up a flange type string and returns its distance in millimetres. Three
            // types give 70.5 and the base flange gives 0, while every other value, including null
            // and any unlisted string, gives 45.
            double flangeDist;
            if (flangetype == "iiwa_mfpneu" || flangetype == "iiwa_mfiopneu" ||
                    flangetype == "iiwa_mfel" || flangetype == "iiwa_mfioel")
            {
                flangeDist = 45;
            }
            else if (flangetype == "iiwa_mftouchpneu" || flangetype == "iiwa_mfelinside" || flangetype == "iiwa_mftouchel")
            {
                flangeDist = 70.5;
            }
            else if (flangetype == "iiwa_mfpneuinside")
            {
                flangeDist = 45;
            }
            else if (flangetype == "iiwa_baseflange")
            {
                flangeDist = 0;
            }
            else
            {
                flangeDist = 45;
            }
            return flangeDist;
        }
    }
}
