/*
 * Builds the stick-figure view of a six-axis arm and its external axes for one command, and
 * appends it to a list the caller owns. The command's tool, joint angles and external-axis values
 * are read from whichever move block matches its type. The joint rotations are then applied one
 * after another along the chain to frames, axis lines, polylines and the tool plane. Everything is
 * then carried into the cell by the robot base, root and external-axis mappings. Linear and
 * rotational external axes each add a pair of planes after the joint and tool frames. The arm
 * dimensions come from the class members a01length, a01offset, a02length, a03length, a03offset and
 * a04length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_MathSharpDX;
using Newtonsoft.Json;


namespace LorvaLin.PRC_Methods
{
    public partial class KinematicMethods
    {
        /// <summary>
        /// Reads only cmds[i], so i must be a valid index into cmds. Each call adds one
        /// PRC_RobotVisual tagged with i to unsorted_robovis. A command whose type is none of AXIS,
        /// LIN, PTP, CIR or SPL keeps the defaults: a new PRC_ToolData, tool state -1, and zero
        /// joint and external-axis values.
        /// </summary>
        public void StackMethod_Step02_build_unsorted_robovis(int i, List<Polyline> unsorted_polylines, PRC_Command[] cmds, PRC_Robot robot, List<PRC_RobotVisual> unsorted_robovis )
        {
            // These defaults remain when no command-type branch matches. A toolstate of -1 means
            // no state was supplied, and it is tested before SetToolState at the end.
            PRC_ToolData currenttool = new PRC_ToolData();
            Plane toolplane = new Plane();
            int toolstate = -1;
            bool isoutofrange = false;

            // An index_val of exactly 1 flags the command as out of range. For non-AXIS commands
            // this later swaps the computed tool plane for the programmed one.
            if (cmds[i].isoutofrange.index_val == 1)
            {
                isoutofrange = true;
            }

            #region tool of the command

            // CIR and SPL moves use only entry 0 of their tool plane array, matching the
            // axis-value entry 0 read further down.
            if (cmds[i].cmdtype == PRC_CommandType.AXIS)
            {
                currenttool = cmds[i].PTPAxisMove.toolstate.tooldata;
                toolstate = cmds[i].PTPAxisMove.toolstate.toolstate;
                toolplane = AuxMethods.PRC_ClonePLN(cmds[i].PTPAxisMove.pln_tool);
            }
            else if (cmds[i].cmdtype == PRC_CommandType.LIN | cmds[i].cmdtype == PRC_CommandType.PTP)
            {
                currenttool = cmds[i].LINPTPMove.toolstate.tooldata;
                toolstate = cmds[i].LINPTPMove.toolstate.toolstate;
                toolplane = AuxMethods.PRC_ClonePLN(cmds[i].LINPTPMove.pln_tool);
            }
            else if (cmds[i].cmdtype == PRC_CommandType.CIR | cmds[i].cmdtype == PRC_CommandType.SPL)
            {
                currenttool = cmds[i].SPLCIRmove.toolstate.tooldata;
                toolstate = cmds[i].SPLCIRmove.toolstate.toolstate;
                toolplane = AuxMethods.PRC_ClonePLN(cmds[i].SPLCIRmove.pln_tool[0]);
            }

            #endregion

            #region robot polylines

            // Four polylines are built in the robot's own frame, all in the XZ plane at y = 0
            // before rotation. Their order (base, upper arm, forearm, wrist to tool tip) matters,
            // because each joint rotation below moves only the polylines from a given index on.
            List<Polyline> polylines = new List<Polyline>();

            Point3d[] KRpoints = new Point3d[3];
            KRpoints[0] = new Point3d( 0, 0, 0);
            KRpoints[1] = new Point3d( 0, 0, a01length);
            // The shoulder offset is drawn along negative X. With a01offset 25 and a01length 400,
            // this point is (-25, 0, 400).
            KRpoints[2] = new Point3d(a01offset * -1, 0, a01length);
            polylines.Add(new Polyline(KRpoints));

            Point3d[] KRpoints2 = new Point3d[2];
            KRpoints2[0] = new Point3d(a01offset * -1, 0, a01length);
            KRpoints2[1] = new Point3d(a01offset * -1, 0, a01length + a02length);
            polylines.Add(new Polyline(KRpoints2));

            Point3d[] KRpoints4 = new Point3d[3];
            KRpoints4[0] = new Point3d(a01offset * -1, 0, a01length + a02length);
            // a03offset is subtracted from Z, so a positive value drops the forearm below the
            // elbow height.
            KRpoints4[1] = new Point3d(a01offset * -1, 0, a01length + a02length + a03offset * -1);
            KRpoints4[2] = new Point3d(a01offset * -1 + a03length, 0, a01length + a02length + a03offset * -1);
            polylines.Add(new Polyline(KRpoints4));

            Point3d[] KRpoints3 = new Point3d[3];
            KRpoints3[0] = new Point3d(a01offset * -1 + a03length, 0, a01length + a02length + a03offset * -1);
            KRpoints3[1] = new Point3d(a01offset * -1 + a03length + a04length, 0, a01length + a02length + a03offset * -1);
            // The tool tip maps tool values onto the flange: tool z extends along X, tool y along
            // Y, and tool x along negative Z. A tool with z 200 and x, y 0 puts the tip 200 past
            // the flange along X. This is the same point as tcp_origin further down.
            KRpoints3[2] = new Point3d(a01offset * -1 + a03length + currenttool.toolvals.z_val + a04length, currenttool.toolvals.y_val, a01length + a02length + a03offset * -1 - currenttool.toolvals.x_val);
            polylines.Add(new Polyline(KRpoints3));

            #endregion

            #region external axis values

            // Each external axis contributes two planes to one of these lists. rob_planeA starts
            // at world XY and only type 1 rotational axes rotate it.
            List<Plane> planes_rotaxes = new List<Plane>();
            List<Plane> planes_railaxes = new List<Plane>();
            Plane rob_planeA = Plane.WorldXY;

            double extval1 = 0;
            double extval2 = 0;
            double extval3 = 0;
            double extval4 = 0;

            // The four external values are picked later by external axis index 0 to 3. An axis at
            // index 4 or higher therefore gets the value 0.
            if (cmds[i].cmdtype == PRC_CommandType.AXIS)
            {
                extval1 = cmds[i].PTPAxisMove.axisvals.e01_val;
                extval2 = cmds[i].PTPAxisMove.axisvals.e02_val;
                extval3 = cmds[i].PTPAxisMove.axisvals.e03_val;
                extval4 = cmds[i].PTPAxisMove.axisvals.e04_val;
            }
            else if (cmds[i].cmdtype == PRC_CommandType.LIN | cmds[i].cmdtype == PRC_CommandType.PTP)
            {
                extval1 = cmds[i].LINPTPMove.axisvals.e01_val;
                extval2 = cmds[i].LINPTPMove.axisvals.e02_val;
                extval3 = cmds[i].LINPTPMove.axisvals.e03_val;
                extval4 = cmds[i].LINPTPMove.axisvals.e04_val;
            }
            else if (cmds[i].cmdtype == PRC_CommandType.CIR | cmds[i].cmdtype == PRC_CommandType.SPL)
            {
                extval1 = cmds[i].SPLCIRmove.axisvals[0].e01_val;
                extval2 = cmds[i].SPLCIRmove.axisvals[0].e02_val;
                extval3 = cmds[i].SPLCIRmove.axisvals[0].e03_val;
                extval4 = cmds[i].SPLCIRmove.axisvals[0].e04_val;
            }

            #endregion

            #region external axes

            // robotbase_origpln keeps the base as given, because robotbase_pln may be replaced by
            // a rotary root plane below. xform_extaxpln_2_robbase stays the identity unless a type
            // 1 axis exists.
            Plane robotbase_pln = AuxMethods.PRC_CartToPLN(robot.robotbase);
            Plane robroot_pln = AuxMethods.PRC_ClonePLN(robot.robroot);
            Plane robotbase_origpln = AuxMethods.PRC_ClonePLN(robotbase_pln);
            Transform xform_extaxpln_2_robbase = Transform.PlaneToPlane(Plane.WorldXY, Plane.WorldXY);

            if (robot.externalaxes.Count > 0)
            {
                List<int> rail_indices = new List<int>();
                List<int> rotaxis_indices = new List<int>();

                // sort external axes into linear and rotational axes
                for (int extax = 0; extax < robot.externalaxes.Count; extax++)
                {
                    // Types 1 and 2 are both rotational and share rotaxis_indices, so
                    // rotaxis_indices[0] is the first rotational axis of either type. A type 1
                    // axis also makes its root plane the robot base and sets the
                    // original-base-to-world mapping; if there are several type 1 axes, the last
                    // one wins.
                    if (robot.externalaxes[extax].type == 1)
                    {
                        robotbase_pln = AuxMethods.PRC_ClonePLN(robot.externalaxes[extax].rootpln);
                        rotaxis_indices.Add(extax);
                        xform_extaxpln_2_robbase = Transform.PlaneToPlane(robotbase_origpln, Plane.WorldXY);
                    }
                    else if (robot.externalaxes[extax].type == 2)
                    {
                        rotaxis_indices.Add(extax);
                    }
                    else
                    {
                        rail_indices.Add(extax);
                    }
                }

                // linear axes
                for (int extax = 0; extax < robot.externalaxes.Count; extax++)
                {
                    // Each type 0 axis shifts robroot_pln by its value along its direction normal,
                    // so the root ends at the sum of all rail shifts. Example: normal (1, 0, 0)
                    // and value 500 give a translation of (500, 0, 0).
                    if (robot.externalaxes[extax].type == 0)
                    {
                        double shift2center = 0;
                        if (extax == 0)
                            shift2center = extval1;
                        else if (extax == 1)
                            shift2center = extval2;
                        else if (extax == 2)
                            shift2center = extval3;
                        else if (extax == 3)
                            shift2center = extval4;

                        Vector3d raildir = robot.externalaxes[extax].axisdir.Normal;
                        Transform xform_rail = Transform.Translation(new Vector3d(raildir.X * shift2center, raildir.Y * shift2center, raildir.Z * shift2center));
                        robroot_pln.Transform(xform_rail);

                        Plane rail_movedpln = Plane.WorldXY;
                        Plane rail_basepln = Plane.WorldXY;

                        // The branch depends on position among the rails. An index not above
                        // rail_indices[0] is the first rail, one above rail_indices[1] is the
                        // third, and anything else is the second. Every branch appends two planes,
                        // base then moved, so rail k's pair sits at planes_railaxes[2k] and
                        // [2k+1].
                        if (!(extax > rail_indices[0]))
                        {
                            // first linear axis
                            rail_movedpln.Transform(xform_rail);
                            planes_railaxes.Add(AuxMethods.PRC_ClonePLN(rail_basepln));
                            planes_railaxes.Add(AuxMethods.PRC_ClonePLN(rail_movedpln));
                        }
                        else if (extax > rail_indices[1])
                        {
                            // third linear axis
                            if (robot.externalaxes[extax].railisstatic)
                            {
                                Plane railpln2 = AuxMethods.PRC_ClonePLN(planes_railaxes[2]);
                                Plane railpln3 = AuxMethods.PRC_ClonePLN(planes_railaxes[3]);
                                railpln2.Transform(xform_rail);
                                railpln3.Transform(xform_rail);
                                planes_railaxes[2] = railpln2;
                                planes_railaxes[3] = railpln3;
                                rail_movedpln.Transform(xform_rail);
                                planes_railaxes.Add(AuxMethods.PRC_ClonePLN(rail_basepln));
                                planes_railaxes.Add(AuxMethods.PRC_ClonePLN(rail_movedpln));
                            }
                            else
                            {
                                // A moving third rail starts both its planes from the second
                                // rail's moved plane at index 3, so it inherits the second shift.
                                Plane railpln = AuxMethods.PRC_ClonePLN(planes_railaxes[3]);
                                Plane railpln_moved = AuxMethods.PRC_ClonePLN(planes_railaxes[3]);
                                railpln_moved.Transform(xform_rail);
                                planes_railaxes.Add(railpln);
                                planes_railaxes.Add(railpln_moved);
                            }
                        }
                        else
                        {
                            // second linear axis
                            if (!robot.externalaxes[extax].railisstatic)
                            {
                                Plane railpln = AuxMethods.PRC_ClonePLN(planes_railaxes[1]);
                                Plane railpln_moved = AuxMethods.PRC_ClonePLN(planes_railaxes[1]);
                                railpln_moved.Transform(xform_rail);
                                planes_railaxes.Add(railpln);
                                planes_railaxes.Add(railpln_moved);
                            }
                            else
                            {
                                // A static second rail instead shifts the first rail's two planes
                                // by its own amount and adds its own pair from world origin.
                                Plane railpln0 = AuxMethods.PRC_ClonePLN(planes_railaxes[0]);
                                Plane railpln1 = AuxMethods.PRC_ClonePLN(planes_railaxes[1]);
                                railpln0.Transform(xform_rail);
                                railpln1.Transform(xform_rail);
                                planes_railaxes[0] = railpln0;
                                planes_railaxes[1] = railpln1;
                                rail_movedpln.Transform(xform_rail);
                                planes_railaxes.Add(AuxMethods.PRC_ClonePLN(rail_basepln));
                                planes_railaxes.Add(AuxMethods.PRC_ClonePLN(rail_movedpln));
                            }
                        }
                    }
                }

                // rotational axes
                Plane rotaxis_refpln = Plane.WorldXY;
                // rotaxis_refpln is set by the first rotational axis to its frame after rotation,
                // and later rotational axes are placed on it.
                for (int extax = 0; extax < robot.externalaxes.Count; extax++)
                {
                    if (robot.externalaxes[extax].type == 1)
                    {
                        double val = 0;
                        if (extax == 0)
                            val = extval1;
                        else if (extax == 1)
                            val = extval2;
                        else if (extax == 2)
                            val = extval3;
                        else if (extax == 3)
                            val = extval4;

                        // Degrees to radians: 90 becomes about 1.5708.
                        val = Math.PI * val / 180;
                        Transform xform_base2world = Transform.PlaneToPlane(robotbase_origpln, Plane.WorldXY);
                        Plane rotpln = Plane.WorldXY;

                        // The first rotational axis turns world XY about its axisdir normal and
                        // origin in the axis' own coordinates, then maps the result from the
                        // original base to world. rotpln_static gets only that mapping, giving a
                        // plane that does not turn.
                        if (extax == rotaxis_indices[0])
                        {
                            Plane rotpln_static = Plane.WorldXY;
                            Transform xform_rax = Transform.Rotation(val, robot.externalaxes[extax].axisdir.Normal, robot.externalaxes[extax].axisdir.Origin);
                            rotpln.Transform(xform_rax);
                            rotpln.Transform(xform_base2world);
                            rotpln_static.Transform(xform_base2world);

                            // The rotation is rebuilt with the axis already in world coordinates,
                            // so it can be applied to rob_planeA and to the reference plane.
                            Plane rotaxpln = AuxMethods.PRC_ClonePLN(robot.externalaxes[extax].axisdir);
                            rotaxpln.Transform(xform_base2world);
                            Transform xform_rax_base = Transform.Rotation(val, rotaxpln.Normal, rotaxpln.Origin);
                            rob_planeA.Transform(xform_rax_base);

                            Plane refpln = Plane.WorldXY;
                            refpln.Transform(xform_base2world);
                            refpln.Transform(xform_rax_base);
                            rotaxis_refpln = refpln;

                            // The moving plane goes first and the static plane second. Later
                            // rotational axes read this static plane back from index 1.
                            planes_rotaxes.Add(rotpln);
                            planes_rotaxes.Add(rotpln_static);
                        }
                        else
                        {
                            // A later type 1 axis reuses the first axis' static plane and maps its
                            // own axis plane onto rotaxis_refpln. Its rotation therefore runs
                            // about that reference plane's normal at its origin, and rob_planeA
                            // accumulates it as well.
                            Plane rotpln_static = AuxMethods.PRC_ClonePLN(planes_rotaxes[1]);
                            Plane rotaxpln = AuxMethods.PRC_ClonePLN(robot.externalaxes[extax].axisdir);
                            Transform xform_ref = Transform.PlaneToPlane(rotaxpln, rotaxis_refpln);
                            rotaxpln.Transform(xform_ref);
                            Transform xform_rax = Transform.Rotation(val, rotaxpln.Normal, rotaxpln.Origin);
                            rob_planeA.Transform(xform_rax);

                            rotpln.Transform(xform_ref);
                            rotpln.Transform(xform_rax);
                            planes_rotaxes.Add(rotpln);
                            planes_rotaxes.Add(rotpln_static);
                        }
                    }
                    else if (robot.externalaxes[extax].type == 2)
                    {
                        // A type 2 axis follows the same steps as type 1, with two differences:
                        // rob_planeA is never rotated by it, and both of its planes are finally
                        // carried from world XY onto its rootpln.
                        double val = 0;
                        if (extax == 0)
                            val = extval1;
                        else if (extax == 1)
                            val = extval2;
                        else if (extax == 2)
                            val = extval3;
                        else if (extax == 3)
                            val = extval4;

                        val = Math.PI * val / 180;
                        Transform xform_base2world = Transform.PlaneToPlane(robotbase_origpln, Plane.WorldXY);
                        Plane rotpln = Plane.WorldXY;
                        Plane rotpln_static = Plane.WorldXY;

                        if (extax == rotaxis_indices[0])
                        {
                            Transform xform_rax = Transform.Rotation(val, robot.externalaxes[extax].axisdir.Normal, robot.externalaxes[extax].axisdir.Origin);
                            rotpln.Transform(xform_rax);
                            rotpln.Transform(xform_base2world);
                            rotpln_static.Transform(xform_base2world);

                            Plane rotaxpln = AuxMethods.PRC_ClonePLN(robot.externalaxes[extax].axisdir);
                            rotaxpln.Transform(xform_base2world);
                            Transform xform_rax_base = Transform.Rotation(val, rotaxpln.Normal, rotaxpln.Origin);

                            Plane refpln = Plane.WorldXY;
                            refpln.Transform(xform_base2world);
                            refpln.Transform(xform_rax_base);
                            rotaxis_refpln = refpln;

                            Transform xform_root = Transform.PlaneToPlane(Plane.WorldXY, AuxMethods.PRC_ClonePLN(robot.externalaxes[extax].rootpln));
                            rotpln.Transform(xform_root);
                            rotpln_static.Transform(xform_root);
                        }
                        else
                        {
                            // Later type 2 axes start their static plane from index 1, the first
                            // rotational axis' static plane, before the root mapping is applied.
                            rotpln_static = planes_rotaxes[1];
                            Plane rotaxpln = AuxMethods.PRC_ClonePLN(robot.externalaxes[extax].axisdir);
                            Transform xform_ref = Transform.PlaneToPlane(rotaxpln, rotaxis_refpln);
                            rotaxpln.Transform(xform_ref);
                            Transform xform_rax = Transform.Rotation(val, rotaxpln.Normal, rotaxpln.Origin);
                            Transform xform_root = Transform.PlaneToPlane(Plane.WorldXY, AuxMethods.PRC_ClonePLN(robot.externalaxes[extax].rootpln));

                            rotpln.Transform(xform_ref);
                            rotpln.Transform(xform_rax);
                            rotpln.Transform(xform_root);
                            rotpln_static.Transform(xform_root);
                        }

                        // Both planes are added here for either case, keeping two entries per type
                        // 2 axis.
                        planes_rotaxes.Add(rotpln);
                        planes_rotaxes.Add(rotpln_static);
                    }
                }
            }

            #endregion

            #region calculate axis values

            double a01val = 0;
            double a02val = 0;
            double a03val = 0;
            double a04val = 0;
            double a05val = 0;
            double a06val = 0;
            double tool_x = 0;
            double tool_y = 0;
            double tool_z = 0;
            double tool_a = 0;
            double tool_b = 0;
            double tool_c = 0;
            PRC_AxVals axvals = new PRC_AxVals();

            // Joint angles become radians under this model's signs and zero offsets. A1, A2, A3,
            // A5 and A6 are negated, and A2 is first shifted by +90 and A3 by -90. Example: A2 =
            // -90 and A3 = 90 both give 0 rad, so that pose leaves the arm exactly as drawn above.
            if (cmds[i].cmdtype == PRC_CommandType.AXIS)
            {
                a01val = cmds[i].PTPAxisMove.axisvals.a01_val * Math.PI / 180 * -1;
                a02val = (cmds[i].PTPAxisMove.axisvals.a02_val + 90) * Math.PI / 180 * -1;
                a03val = (cmds[i].PTPAxisMove.axisvals.a03_val - 90) * Math.PI / 180 * -1;
                a04val = (cmds[i].PTPAxisMove.axisvals.a04_val) * Math.PI / 180;
                a05val = (cmds[i].PTPAxisMove.axisvals.a05_val) * Math.PI / 180 * -1;
                a06val = (cmds[i].PTPAxisMove.axisvals.a06_val) * Math.PI / 180 * -1;
                // axvals keeps the command's unconverted axis values for the visual.
                axvals = new PRC_AxVals(cmds[i].PTPAxisMove.axisvals);
            }
            else if (cmds[i].cmdtype == PRC_CommandType.LIN | cmds[i].cmdtype == PRC_CommandType.PTP)
            {
                a01val = cmds[i].LINPTPMove.axisvals.a01_val * Math.PI / 180 * -1;
                a02val = (cmds[i].LINPTPMove.axisvals.a02_val + 90) * Math.PI / 180 * -1;
                a03val = (cmds[i].LINPTPMove.axisvals.a03_val - 90) * Math.PI / 180 * -1;
                a04val = (cmds[i].LINPTPMove.axisvals.a04_val) * Math.PI / 180;
                a05val = (cmds[i].LINPTPMove.axisvals.a05_val) * Math.PI / 180 * -1;
                a06val = (cmds[i].LINPTPMove.axisvals.a06_val) * Math.PI / 180 * -1;
                axvals = new PRC_AxVals(cmds[i].LINPTPMove.axisvals);
            }
            else if (cmds[i].cmdtype == PRC_CommandType.CIR | cmds[i].cmdtype == PRC_CommandType.SPL)
            {
                a01val = cmds[i].SPLCIRmove.axisvals[0].a01_val * Math.PI / 180 * -1;
                a02val = (cmds[i].SPLCIRmove.axisvals[0].a02_val + 90) * Math.PI / 180 * -1;
                a03val = (cmds[i].SPLCIRmove.axisvals[0].a03_val - 90) * Math.PI / 180 * -1;
                a04val = (cmds[i].SPLCIRmove.axisvals[0].a04_val) * Math.PI / 180;
                a05val = (cmds[i].SPLCIRmove.axisvals[0].a05_val) * Math.PI / 180 * -1;
                a06val = (cmds[i].SPLCIRmove.axisvals[0].a06_val) * Math.PI / 180 * -1;
                axvals = new PRC_AxVals(cmds[i].SPLCIRmove.axisvals[0]);
            }

            // Tool values come from currenttool, so a command type that matched no branch above
            // uses the fields of the default PRC_ToolData.
            tool_x = currenttool.toolvals.x_val;
            tool_y = currenttool.toolvals.y_val;
            tool_z = currenttool.toolvals.z_val;
            tool_a = currenttool.toolvals.a_val;
            tool_b = currenttool.toolvals.b_val;
            tool_c = currenttool.toolvals.c_val;

            // rotation axes of the robot
            Line[] axislines = new Line[6];
            // These are the six joint axes in the unrotated pose: A1 vertical through the origin;
            // A2, A3 and A5 along negative Y; A4 from wrist to flange along X; A6 along X at the
            // flange. From is the pivot for each rotation, and only the direction of each line is
            // used.
            axislines[0] = new Line(new Point3d(0, 0, 0), new Point3d(0, 0, a01length));
            axislines[1] = new Line(new Point3d(a01offset * -1, 0, a01length), new Point3d(a01offset * -1, -1, a01length));
            axislines[2] = new Line(new Point3d(a01offset * -1, 0, a01length + a02length), new Point3d(a01offset * -1, -1, a01length + a02length));
            axislines[3] = new Line(new Point3d(a01offset * -1 + a03length, 0, a01length + a02length - a03offset), new Point3d(a01offset * -1 + a03length + a04length, 0, a01length + a02length - a03offset));
            axislines[4] = new Line(new Point3d(a01offset * -1 + a03length, 0, a01length + a02length - a03offset), new Point3d(a01offset * -1 + a03length, -1, a01length + a02length - a03offset));
            axislines[5] = new Line(new Point3d(a01offset * -1 + a03length + a04length, 0, a01length + a02length - a03offset), new Point3d(a01offset * -1 + a03length + a04length + 1, 0, a01length + a02length - a03offset));

            // One frame per joint, all starting at world XY. Frame k receives the rotations of
            // joints 1 to k+1, so it ends up following the link that joint moves.
            List<Plane> planelist = new List<Plane>();
            for (int x = 0; x < 6; x++)
            {
                planelist.Add(Plane.WorldXY);
            }

            // tool center point at the flange
            double tool_a_rad = Math.PI * tool_a / 180;
            // The TCP plane starts at the tool tip with X pointing down (0, 0, -1) and Y along +Y.
            // It then turns by A about its Z, B about the new Y, and C about the new X, each step
            // using the axes as they are after the previous one.
            double tool_b_rad = Math.PI * tool_b / 180;
            double tool_c_rad = Math.PI * tool_c / 180;
            Point3d tcp_origin = new Point3d(a01offset * -1 + a03length + tool_z + a04length, tool_y, a01length + a02length + a03offset * -1 - tool_x);
            Plane planetemp = new Plane(tcp_origin, new Vector3d(0, 0, -1), new Vector3d(0, 1, 0));
            Transform xform_tool_a = Transform.Rotation(tool_a_rad, planetemp.ZAxis, planetemp.Origin);
            planetemp.Transform(xform_tool_a);
            Transform xform_tool_b = Transform.Rotation(tool_b_rad, planetemp.YAxis, planetemp.Origin);
            planetemp.Transform(xform_tool_b);
            Transform xform_tool_c = Transform.Rotation(tool_c_rad, planetemp.XAxis, planetemp.Origin);
            planetemp.Transform(xform_tool_c);

            bool toolisexternal = currenttool.isExternal;
            // An external tool places the plane at the bare flange and resets robotbase_pln to
            // world XY, discarding any type 1 root plane set earlier.
            if (toolisexternal)
            {
                planetemp = new Plane(new Point3d(a01offset * -1 + a03length + a04length, 0, a01length + a02length + a03offset * -1), new Vector3d(0, 0, -1), new Vector3d(0, 1, 0));
                robotbase_pln = Plane.WorldXY;
            }

            #endregion

            #region apply individual rotation to robot axes

            // Axis 1
            Transform tr_axis1 = Transform.Rotation(a01val, new Vector3d(axislines[0].To.X - axislines[0].From.X, axislines[0].To.Y - axislines[0].From.Y, axislines[0].To.Z - axislines[0].From.Z), axislines[0].From);
            // Joint 1 moves everything: all axis lines, all frames, all four polylines and the TCP
            // plane. Each later joint moves only what lies beyond it, around axis lines already
            // moved by the earlier joints, so the order A1 to A6 must be kept.
            for (int x = 0; x <= 5; x++)
            {
                axislines[x].Transform(tr_axis1);
                Plane tmppln = planelist[x];
                tmppln.Transform(tr_axis1);
                planelist[x] = tmppln;
            }
            for (int x = 0; x <= 3; x++)
                polylines[x].Transform(tr_axis1);
            planetemp.Transform(tr_axis1);

            // Axis 2
            Transform tr_axis2 = Transform.Rotation(a02val, new Vector3d(axislines[1].To.X - axislines[1].From.X, axislines[1].To.Y - axislines[1].From.Y, axislines[1].To.Z - axislines[1].From.Z), axislines[1].From);
            for (int x = 1; x <= 5; x++)
            {
                axislines[x].Transform(tr_axis2);
                Plane tmppln = planelist[x];
                tmppln.Transform(tr_axis2);
                planelist[x] = tmppln;
            }
            for (int x = 1; x <= 3; x++)
                polylines[x].Transform(tr_axis2);
            planetemp.Transform(tr_axis2);

            // Axis 3
            Transform tr_axis3 = Transform.Rotation(a03val, new Vector3d(axislines[2].To.X - axislines[2].From.X, axislines[2].To.Y - axislines[2].From.Y, axislines[2].To.Z - axislines[2].From.Z), axislines[2].From);
            for (int x = 2; x <= 5; x++)
            {
                axislines[x].Transform(tr_axis3);
                Plane tmppln = planelist[x];
                tmppln.Transform(tr_axis3);
                planelist[x] = tmppln;
            }
            for (int x = 2; x <= 3; x++)
                polylines[x].Transform(tr_axis3);
            planetemp.Transform(tr_axis3);

            // Axis 4
            Transform tr_axis4 = Transform.Rotation(a04val, new Vector3d(axislines[3].From.X - axislines[3].To.X, axislines[3].From.Y - axislines[3].To.Y, axislines[3].From.Z - axislines[3].To.Z), axislines[3].From);
            for (int x = 4; x <= 5; x++)
                axislines[x].Transform(tr_axis4);
            for (int x = 3; x <= 5; x++)
            {
                Plane tmppln = planelist[x];
                tmppln.Transform(tr_axis4);
                planelist[x] = tmppln;
            }
            polylines[3].Transform(tr_axis4);
            planetemp.Transform(tr_axis4);

            // Axis 5
            Transform tr_axis5 = Transform.Rotation(a05val, new Vector3d(axislines[4].To.X - axislines[4].From.X, axislines[4].To.Y - axislines[4].From.Y, axislines[4].To.Z - axislines[4].From.Z), axislines[4].From);
            // From A5 on, only the last polyline, the wrist frames and the TCP plane are affected.
            axislines[5].Transform(tr_axis5);
            for (int x = 4; x <= 5; x++)
            {
                Plane tmppln = planelist[x];
                tmppln.Transform(tr_axis5);
                planelist[x] = tmppln;
            }
            polylines[3].Transform(tr_axis5);
            planetemp.Transform(tr_axis5);

            // Axis 6
            Transform tr_axis6 = Transform.Rotation(a06val, new Vector3d(axislines[5].To.X - axislines[5].From.X, axislines[5].To.Y - axislines[5].From.Y, axislines[5].To.Z - axislines[5].From.Z), axislines[5].From);
            // Joint 6 moves only the flange frame, the last polyline and the TCP plane; no axis
            // line lies beyond it.
            Plane flangepln = planelist[5];
            flangepln.Transform(tr_axis6);
            planelist[5] = flangepln;
            polylines[3].Transform(tr_axis6);
            planetemp.Transform(tr_axis6);

            // When IsToolAxisX returns false, the plane is rebuilt with the reversed old Z as its
            // X and the old Y kept.
            if (!cmds[i].additionaldata.IsToolAxisX())
            {
                planetemp = new Plane(planetemp.Origin, planetemp.ZAxis.Reverse(), planetemp.YAxis);
            }

            #endregion

            #region place robot in cell

            // xform_robbase maps the base plane onto world, and xform_robroot maps world onto the
            // rail-shifted root. Arm geometry is transformed root, then base, then by the
            // external-axis mapping.
            Transform xform_robbase = Transform.PlaneToPlane(robotbase_pln, Plane.WorldXY);
            Transform xform_robroot = Transform.PlaneToPlane(Plane.WorldXY, robroot_pln);

            // out of range positions show the programmed tool plane
            if (isoutofrange && cmds[i].cmdtype != PRC_CommandType.AXIS)
            {
                // Replaces the computed tip with the programmed toolplane. tmpPln2 is moved the
                // way tmpPln would be moved onto toolplane, then through rob_planeA and the
                // inverse base, root and external-axis mappings, before the forward chain below is
                // applied to it like every other frame.
                Plane tmpPln = new Plane(new Point3d(0, 0, 0), new Vector3d(-1, 0, 0), new Vector3d(0, -1, 0));
                Plane tmpPln2 = new Plane(new Point3d(0, 0, 0), new Vector3d(0, 0, -1), new Vector3d(0, -1, 0));
                Transform xform_tmpPln2tmpPln = Transform.PlaneToPlane(tmpPln, toolplane);
                Transform xform_robroot_inv = Transform.PlaneToPlane(robroot_pln, Plane.WorldXY);
                Transform xform_rotbase = Transform.PlaneToPlane(Plane.WorldXY, rob_planeA);
                Transform xform_robbase_inv = Transform.PlaneToPlane(Plane.WorldXY, robotbase_pln);
                Transform xform_extax_inv = Transform.PlaneToPlane(new Plane(xform_extaxpln_2_robbase.tmatrix), Plane.WorldXY);
                tmpPln2.Transform(xform_tmpPln2tmpPln);
                tmpPln2.Transform(xform_rotbase);
                tmpPln2.Transform(xform_robbase_inv);
                tmpPln2.Transform(xform_robroot_inv);
                tmpPln2.Transform(xform_extax_inv);
                planetemp = tmpPln2;
            }

            // planelist gains the TCP plane at index 6. Inserting world XY at index 0 then puts
            // the joint frames at 1 to 6 and the TCP plane at 7. tcpplane is a separate plane
            // given the same three mappings.
            planelist.Add(AuxMethods.PRC_ClonePLN(planetemp));
            Plane tcpplane = AuxMethods.PRC_ClonePLN(planetemp);
            tcpplane.Transform(xform_robroot);
            tcpplane.Transform(xform_robbase);
            tcpplane.Transform(xform_extaxpln_2_robbase);
            planelist.Insert(0, Plane.WorldXY);

            // Rail planes receive only the base and external-axis mappings, not the root shift.
            // Rotational planes get no further transform here.
            for (int x = 0; x < planes_railaxes.Count; x++)
            {
                Plane tmppln = planes_railaxes[x];
                tmppln.Transform(xform_robbase);
                tmppln.Transform(xform_extaxpln_2_robbase);
                planes_railaxes[x] = tmppln;
            }

            for (int x = 0; x < planelist.Count; x++)
            {
                Plane tmppln = planelist[x];
                tmppln.Transform(xform_robroot);
                tmppln.Transform(xform_robbase);
                tmppln.Transform(xform_extaxpln_2_robbase);
                planelist[x] = tmppln;
            }

            // Polylines get the same three mappings as the frames, so the drawn arm stays aligned
            // with planelist.
            foreach (Polyline pline in polylines)
            {
                pline.Transform(xform_robroot);
                pline.Transform(xform_robbase);
                pline.Transform(xform_extaxpln_2_robbase);
            }

            // append the planes of the external axes in axis order
            int railindex = 0;
            // Pairs are taken in external axis order, two per axis. This lines up because both
            // plane lists were filled in axis order with two planes per axis. Example: a rail at
            // index 0 and a rotational axis at index 1 put the rail pair at planelist 8 and 9 and
            // the rotary pair at 10 and 11.
            int rotindex = 0;
            for (int extax = 0; extax < robot.externalaxes.Count; extax++)
            {
                if (robot.externalaxes[extax].type != 0)
                {
                    planelist.Add(planes_rotaxes[rotindex]);
                    rotindex++;
                    planelist.Add(planes_rotaxes[rotindex]);
                    rotindex++;
                }
                else
                {
                    planelist.Add(planes_railaxes[railindex]);
                    railindex++;
                    planelist.Add(planes_railaxes[railindex]);
                    railindex++;
                }
            }

            #endregion

            #region create visualization object

            // The visual receives a new empty color list, the index i, and the command's
            // additional data.
            PRC_RobotVisual robovis = new PRC_RobotVisual(i, planelist, polylines, new List<Color>(), tcpplane, rob_planeA, axvals, cmds[i].additionaldata);

            if (robot.robotgeo.robotcell != null)
            {
                // Each visual gets its own copy of the cell, so the mesh positions transformed
                // below stay independent of the robot's cell object.
                robovis.robotcell = robot.robotgeo.robotcell.SoftDuplicateMesh();

                // Cell mesh positions get the base and external-axis mappings but not the root
                // mapping, so rail shifts do not move the cell.
                for (int x = 0; x < robovis.robotcell.lowresmesh.Count; x++)
                {
                    Plane meshpln = robovis.robotcell.lowresmesh[x].position;
                    meshpln.Transform(xform_robbase);
                    meshpln.Transform(xform_extaxpln_2_robbase);
                    robovis.robotcell.lowresmesh[x].position = meshpln;
                }

                for (int x = 0; x < robovis.robotcell.highresmesh.Count; x++)
                {
                    Plane meshpln = robovis.robotcell.highresmesh[x].position;
                    meshpln.Transform(xform_robbase);
                    meshpln.Transform(xform_extaxpln_2_robbase);
                    robovis.robotcell.highresmesh[x].position = meshpln;
                }
            }

            // The tool state is written only when a move block supplied one; otherwise the
            // additional data is left as it came from the command.
            if (toolstate != -1)
            {
                robovis.additionaldata.SetToolState(toolstate);
            }

            #endregion

            // The visual is appended at the end, so list order follows call order; the command
            // index is carried inside the visual.
            unsorted_robovis.Add(robovis);
        }
    }
}
