/*
 * Runs a simplified forward kinematic for a six-axis robot over every command in parallel, turning
 * each command's joint values, tool data and external-axis values into a world-space tool plane.
 * Approximate axis lines are built from the robot's axis lengths and offsets in a home pose, then
 * rotated joint by joint so each later axis follows the earlier ones. The tool plane is then
 * placed through the robot root and through either the base plane or the external-axis frame. A
 * status string and cartesian XYZABC values are derived, and a new command carrying these results
 * is added to a concurrent bag, in no guaranteed order. The method returns the PRC_RobotVisual
 * created at its start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorvaLin;
using LorvaLin.Geometry;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using LorvaLin.PRC_Classes;
using System.CodeDom;

namespace LorvaLin.PRC_Methods
{
    public partial class KinematicMethods
    {

        /// <summary>
        /// Expects cmds to hold commands whose PTPAxisMove has axis values and tool data, and robot
        /// to hold kinematic lengths, offsets, root plane and external axes.
        /// </summary>
        public static PRC_RobotVisual PRC_BuildRobotVisual(PRC_RobotData robot,List<PRC_CommandData> cmds )
        {
            PRC_RobotVisual robovis = new PRC_RobotVisual();

            ConcurrentBag<PRC_RobotVisual> unsorted_robovis = new ConcurrentBag<PRC_RobotVisual>();
            ConcurrentBag<PRC_CommandData> unsorted_cmddata = new ConcurrentBag<PRC_CommandData>();

            // Lengths and offsets are read once outside the loop; every iteration builds the same
            // home-pose geometry from them.
            double a01length = robot.kinematic.axis_lengths.Axis01;
            double a01offset = robot.kinematic.axis_offsets.Axis01;

            double a02length = robot.kinematic.axis_lengths.Axis02;

            double a03offset = robot.kinematic.axis_offsets.Axis03;
            double a03length = robot.kinematic.axis_lengths.Axis03;

            double a04length = robot.kinematic.axis_lengths.Axis04;

            // set up plane for external axis movement
            Plane basepln = Plane.WorldXY;


            // Each iteration handles one command on its own, building its own planes and lines, so
            // results are gathered through a concurrent bag and not by index.
            Parallel.For(0,cmds.Count, delegate (int i)
            {
                // must be cloned from kinematic root pln
                Plane robotroot = AuxMethods.PRC_ClonePLN(robot.robroot);

                // trans keeps the first rotary external axis's rotation so later rotary axes can
                // ride on it; xformExAxis stays null when no rotary axis is processed, which picks
                // the base-plane branch at the end.
                Transform trans = null, xformExAxis = null;

                // External axis values are matched to external axes by index: axis 0 takes e01
                // through axis 3 takes e04.
                double e01_val = cmds[i].PTPAxisMove.axisvals.e01_val;
                double e02_val = cmds[i].PTPAxisMove.axisvals.e02_val;
                double e03_val = cmds[i].PTPAxisMove.axisvals.e03_val;
                double e04_val = cmds[i].PTPAxisMove.axisvals.e04_val;

                Line a01, a02, a03, a04, a05, a06;

                // build up all necessary planes from axis lengths and offsets and visualize as approximation
                a01 = new Line(new Point3d(0, 0, 0), new Point3d(0, 0, a01length));
                // In the home pose the arm rises along Z to axis 2, then reaches along +X; axes 2,
                // 3 and 5 turn about the -Y direction, and axes 4 and 6 point along +X.
                a02 = new Line(new Point3d(a01offset * -1, 0, a01length), new Point3d(a01offset * -1, -1, a01length));
                a03 = new Line(new Point3d(a01offset * -1, 0, a01length + a02length), new Point3d(a01offset * -1, -1, a01length + a02length));
                a04 = new Line(new Point3d(a01offset * -1 + a03length, 0, a01length + a02length - a03offset), new Point3d(a01offset * -1 + a03length + a04length, 0, a01length + a02length - a03offset));
                a05 = new Line(new Point3d(a01offset * -1 + a03length, 0, a01length + a02length - a03offset), new Point3d(a01offset * -1 + a03length, -1, a01length + a02length - a03offset));
                a06 = new Line(new Point3d(a01offset * -1 + a03length + a04length, 0, a01length + a02length - a03offset), new Point3d(a01offset * -1 + a03length + a04length + 1, 0, a01length + a02length - a03offset));


                // Degrees become radians, with signs and offsets matched to the home pose; for
                // example a02_val 0 gives (0+90)·π/180·-1 = -π/2, and a03_val 0 gives +π/2, while
                // axis 4 keeps its sign.
                double a01_angle = cmds[i].PTPAxisMove.axisvals.a01_val * Math.PI / 180 * -1;
                double a02_angle = (cmds[i].PTPAxisMove.axisvals.a02_val + 90) * Math.PI / 180 * -1;
                double a03_angle = (cmds[i].PTPAxisMove.axisvals.a03_val - 90) * Math.PI / 180 * -1;
                double a04_angle = cmds[i].PTPAxisMove.axisvals.a04_val * Math.PI / 180 ;
                double a05_angle = cmds[i].PTPAxisMove.axisvals.a05_val * Math.PI / 180 * -1;
                double a06_angle = cmds[i].PTPAxisMove.axisvals.a06_val * Math.PI / 180 * -1;

                double a01_tcp_x = cmds[i].PTPAxisMove.toolstate.tooldata.toolvals.x_val;
                double a01_tcp_y = cmds[i].PTPAxisMove.toolstate.tooldata.toolvals.y_val;
                double a01_tcp_z = cmds[i].PTPAxisMove.toolstate.tooldata.toolvals.z_val;
                double a01_tcp_a = cmds[i].PTPAxisMove.toolstate.tooldata.toolvals.a_val;
                double a01_tcp_b = cmds[i].PTPAxisMove.toolstate.tooldata.toolvals.b_val;
                double a01_tcp_c = cmds[i].PTPAxisMove.toolstate.tooldata.toolvals.c_val;

                // The array lets each joint rotation be applied to all lines after it in one loop.
                Line[] m = new Line[6];
                m[0] = a01;
                m[1] = a02;
                m[2] = a03;
                m[3] = a04;
                m[4] = a05;
                m[5] = a06;

                // calculate tool
                double a_rad = (Math.PI * a01_tcp_a) / 180;
                double b_rad = (Math.PI * a01_tcp_b) / 180;
                double c_rad = (Math.PI * a01_tcp_c) / 180;

                Plane neutral_pln = Plane.WorldXY;


                #region tool handling
                // Flange point plus tool offset in the home pose: tool z runs along +X, tool y
                // along Y, and tool x is subtracted from height.
                Point3d tcp_a06 = new Point3d((a01offset * -1 + a03length + a01_tcp_z + a04length), a01_tcp_y, a01length + a02length + (a03offset * -1 - a01_tcp_x));

                // The X axis (0,0,-1) crossed with the Y axis (0,1,0) gives a normal of (1,0,0),
                // so the plane's Z points out of the flange along +X.
                Plane tcp_pln = new Plane(tcp_a06, new Vector3d(0, 0, -1), new Vector3d(0, 1, 0));

                if (!cmds[i].additionaldata.IsToolAxisX())
                {
                    tcp_pln = new Plane(tcp_a06, new Vector3d(0, 0, -1), new Vector3d(0, 1, 0));
                }

                // tool based
                Transform ta1 = Transform.Rotation(a_rad, tcp_pln.ZAxis, tcp_pln.Origin);
                tcp_pln.Transform(ta1);
                Transform ta2 = Transform.Rotation(b_rad, tcp_pln.YAxis, tcp_pln.Origin);
                tcp_pln.Transform(ta2);
                Transform ta3 = Transform.Rotation(c_rad, tcp_pln.XAxis, tcp_pln.Origin);
                tcp_pln.Transform(ta3);

                // external tool: the flange plane is moved by the kinematic
                if (cmds[i].PTPAxisMove.toolstate.tooldata.isExternal == true)
                {
                    // For an external tool the plane sits on the bare flange point with no tool
                    // offset or rotation.
                    tcp_pln = new Plane(new Point3d(a01offset * -1 + a03length + a04length, 0, a01length + a02length + a03offset * -1), new Vector3d(0, 0, -1), new Vector3d(0, 1, 0));
                    basepln = Plane.WorldXY;
                }

                #endregion


                #region kinematic movements
                // Wrist centre, rotated only by axes 1 to 3 and later passed to the status
                // calculation.
                Point3d wrist_pt = new Point3d(a01offset * -1 + a03length, 0, a01length + a02length + a03offset * -1);

                Transform move01 = Transform.Rotation(a01_angle, new Vector3d(a01.To.X - a01.From.X, a01.To.Y - a01.From.Y, a01.To.Z - a01.From.Z), a01.From);
                for (int c = 1; c <= 5; c++)
                {
                    m[c].Transform(move01);
                }
                tcp_pln.Transform(move01);
                // The neutral plane gets only this first rotation, so it carries the base rotation
                // alone into the status calculation.
                neutral_pln.Transform(move01);
                wrist_pt = wrist_pt.Transform(move01);

                // The axis direction is taken from the already rotated line, so axis 2 turns about
                // where axis 1 has put it; the same pattern holds for every later joint.
                Transform move02 = Transform.Rotation(a02_angle, new Vector3d(m[1].To.X - m[1].From.X, m[1].To.Y - m[1].From.Y, m[1].To.Z - m[1].From.Z), m[1].From);
                for (int c = 2; c <= 5; c++)
                {
                    m[c].Transform(move02);
                }
                wrist_pt = wrist_pt.Transform(move02);
                tcp_pln.Transform(move02);

                Transform move03 = Transform.Rotation(a03_angle, new Vector3d(m[2].To.X - m[2].From.X, m[2].To.Y - m[2].From.Y, m[2].To.Z - m[2].From.Z), m[2].From);
                for (int c = 3; c <= 5; c++)
                {
                    m[c].Transform(move03);
                }
                wrist_pt = wrist_pt.Transform(move03);
                tcp_pln.Transform(move03);

                // The direction here runs From minus To, the reverse of the other joints.
                Transform move04 = Transform.Rotation(a04_angle, new Vector3d(m[3].From.X - m[3].To.X, m[3].From.Y - m[3].To.Y, m[3].From.Z - m[3].To.Z), m[3].From);
                for (int c = 4; c <= 5; c++)
                {
                    m[c].Transform(move04);
                }
                tcp_pln.Transform(move04);

                Transform move05 = Transform.Rotation(a05_angle, new Vector3d(m[4].To.X - m[4].From.X, m[4].To.Y - m[4].From.Y, m[4].To.Z - m[4].From.Z), m[4].From);
                for (int c = 5; c <= 5; c++)
                {
                    m[c].Transform(move05);
                }
                tcp_pln.Transform(move05);


                // Axis 6 moves no other line, so only the tool plane is rotated.
                Transform move06 = Transform.Rotation(a06_angle, new Vector3d(m[5].To.X - m[5].From.X, m[5].To.Y - m[5].From.Y, m[5].To.Z - m[5].From.Z), m[5].From);
                tcp_pln.Transform(move06);

                #endregion

                // The rebuilt plane has X = -Z and Y = Y, so its new normal equals the old X axis.
                if (cmds[i].additionaldata.IsToolAxisX())
                {
                    Plane clonepln = AuxMethods.PRC_ClonePLN(tcp_pln);
                    tcp_pln = new Plane(clonepln.Origin, clonepln.ZAxis.Reverse(), clonepln.YAxis);
                }

                // external axes
                if (robot.externalaxes.Count > 0)
                {
                    // Indices of rotary axes (type 1); the first one found is handled differently
                    // from later ones. Any rotary axis reached below is in this list, so
                    // rotaryAxes[0] exists there.
                    List<int> rotaryAxes = new List<int>();

                    for (int a = 0; a < robot.externalaxes.Count; a++)
                    {
                        if (robot.externalaxes[a].type == 1) rotaryAxes.Add(a);
                    }

                    for (int ax = 0; ax < robot.externalaxes.Count; ax++)
                    {
                        // linear axis: move the robot root along the axis direction
                        if (robot.externalaxes[ax].type == 0)
                        {
                            double linVal = 0;
                            if (ax == 0) linVal = e01_val;
                            if (ax == 1) linVal = e02_val;
                            if (ax == 2) linVal = e03_val;
                            if (ax == 3) linVal = e04_val;

                            // A linear axis (type 0) shifts the robot root along its direction
                            // normal by the axis value; for example a normal (1,0,0) and value 500
                            // move the root 500 along X.
                            Vector3d dir = robot.externalaxes[ax].axisdir.Normal;
                            Transform shift = Transform.Translation(new Vector3d(dir.X * linVal, dir.Y * linVal, dir.Z * linVal));
                            robotroot.Transform(shift);
                        }

                        // rotary axis
                        if (robot.externalaxes[ax].type == 1)
                        {
                            double curVal = 0;
                            if (ax == 0) curVal = e01_val;
                            if (ax == 1) curVal = e02_val;
                            if (ax == 2) curVal = e03_val;
                            if (ax == 3) curVal = e04_val;

                            // Rotary values arrive in degrees and are converted to radians.
                            curVal = Math.PI * curVal / 180;

                            if (ax == rotaryAxes[0])
                            {
                                Plane rootPln = AuxMethods.PRC_ClonePLN(robot.externalaxes[ax].rootpln);
                                Plane basePln = AuxMethods.PRC_ClonePLN(basepln);

                                // The base plane and the axis plane are placed by mapping world XY
                                // onto the axis root plane.
                                Transform xformAxis = Transform.PlaneToPlane(Plane.WorldXY, rootPln);
                                basePln.Transform(xformAxis);

                                Plane axis = AuxMethods.PRC_ClonePLN(robot.externalaxes[ax].axisdir);
                                axis.Transform(xformAxis);


                                // adjust axis chain to report external axis translations and rotations 

                                Transform axisChain = Transform.Rotation(curVal * 1.0, axis.Normal, axis.Origin);
                                // Saved so any later rotary axis is first carried along by this
                                // rotation.
                                trans = axisChain;

                                // apply to base pln
                                basePln.Transform(axisChain);

                                //transfrom from local zero axis to localized pln attribute to world xy
                                xformExAxis = Transform.ChangeBasis(Plane.WorldXY, basePln);
                            }
                            else
                            {
                                // adjust kinematic to report base pln and pln translations and rotations 
                                // to external axis pln values

                                Plane rootPln = AuxMethods.PRC_ClonePLN(robot.externalaxes[ax].rootpln);
                                Plane testpln = AuxMethods.PRC_ClonePLN(basepln);
                                Transform xformAxis = Transform.PlaneToPlane(Plane.WorldXY, rootPln);

                                testpln.Transform(xformAxis);

                                Plane testaxis = AuxMethods.PRC_ClonePLN(robot.externalaxes[ax].axisdir);
                                testaxis.Transform(xformAxis);
                                // The second axis is first moved by the first axis's rotation,
                                // then turns about its own carried-along normal.
                                testaxis.Transform(trans);

                                testpln.Transform(trans);

                                Transform trns2 = Transform.Rotation(curVal *1 , testaxis.Normal, testaxis.Origin);
                            
                                testpln.Transform(trns2);

                                xformExAxis = Transform.ChangeBasis(Plane.WorldXY, testpln);
                            }
                        }
                    }


                }


                // apply robot root and external axis pln to tcp pln
                Transform xformBase = Transform.PlaneToPlane(basepln, Plane.WorldXY);
                // The tool plane is computed relative to world XY, so mapping world XY onto the
                // root plane places it at the robot root.
                Transform xformRoot = Transform.PlaneToPlane(Plane.WorldXY, robotroot);

                Plane out_pln = AuxMethods.PRC_ClonePLN(tcp_pln);
                out_pln.Transform(xformRoot);

                // Without a processed rotary axis the base plane is mapped back to world XY;
                // otherwise the external-axis frame is used.
                if (xformExAxis == null)
                {
                    out_pln.Transform(xformBase);
                }
                else
                {
                    out_pln.Transform(xformExAxis);
                }

                string status = PRC_GetStatusfromAxis( robot, cmds[i].PTPAxisMove.axisvals, wrist_pt,neutral_pln);
                // XYZABC is taken from out_pln before it is rebuilt on the next line.
                PRC_CartesianVals xyzabc = CodeGenMethods.PRC_PLNtoXYZABC(out_pln, cmds[i].additionaldata.IsToolAxisX());               

                // The rebuilt plane has X = old Z and Y = old Y, so its normal becomes the reverse
                // of the old X.
                out_pln = new Plane(out_pln.Origin, out_pln.ZAxis, out_pln.YAxis);

                PRC_PTPAxismove ptpaxisnew = new PRC_PTPAxismove(out_pln, status, cmds[i].PTPAxisMove.interpolation, cmds[i].PTPAxisMove.speed, xyzabc, cmds[i].PTPAxisMove.axisvals, cmds[i].PTPAxisMove.iostate, cmds[i].PTPAxisMove.toolstate);
                // The new command keeps the source id, hash, additional data and timestamp, so it
                // can be matched back to its input after unordered collection.
                PRC_CommandData cmd = new PRC_CommandData(ptpaxisnew, cmds[i].cmdid);
                cmd.hash = cmds[i].hash;
                cmd.additionaldata = cmds[i].additionaldata;
                cmd.timestamp = cmds[i].timestamp;

                unsorted_cmddata.Add(cmd);
            });


            return robovis;

        }
    }
}
